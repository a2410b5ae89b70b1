using UnityEngine;

[System.Serializable]
public class SecureFloat
{
	[SerializeField]
	private float offset;
	[SerializeField]
	private float m_value;

	public SecureFloat(float value)
	{
		offset = Random.Range(-1000f, 1000f);
		m_value = value - offset;
	}

	public float getValue
	{
		get {return m_value + offset;}
	}

	public void Dispose()
	{
		offset = 0;
		m_value = 0;
	}

	public override string ToString()
	{
		return getValue.ToString();
	}

	public static SecureFloat operator + (SecureFloat i1, SecureFloat i2)
	{
		return new SecureFloat(i1.getValue + i2.getValue);
	}
	public static SecureFloat operator - (SecureFloat i1, SecureFloat i2)
	{
		return new SecureFloat(i1.getValue - i2.getValue);
	}
	public static SecureFloat operator * (SecureFloat i1, SecureFloat i2)
	{
		return new SecureFloat(i1.getValue * i2.getValue);
	}
	public static SecureFloat operator / (SecureFloat i1, SecureFloat i2)
	{
		return new SecureFloat(i1.getValue / i2.getValue);
	}
	public static bool operator > (SecureFloat i1, SecureFloat i2)
	{
		return i1.getValue > i2.getValue;
	}
	public static bool operator == (SecureFloat i1, SecureFloat i2)
	{
		return i1.getValue == i2.getValue;
	} 
	public static bool operator != (SecureFloat i1, SecureFloat i2)
	{
		return i1.getValue != i2.getValue;
	}
	public static bool operator >= (SecureFloat i1, SecureFloat i2)
	{
		return i1.getValue >= i2.getValue;
	}
	public static bool operator < (SecureFloat i1, SecureFloat i2)
	{
		return i1.getValue < i2.getValue;
	}
	public static bool operator <= (SecureFloat i1, SecureFloat i2)
	{
		return i1.getValue <= i2.getValue;
	} 
	public static SecureFloat operator ++ (SecureFloat i1)
	{
		return new SecureFloat(i1.getValue + 1);
	} 
	public static SecureFloat operator -- (SecureFloat i1)
	{
		return new SecureFloat(i1.getValue - 1);
	}
}
