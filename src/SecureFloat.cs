/*
 * Holds a float as two serialized doubles: a random offset in [-1000, 1000] and the value minus
 * that offset. The stored field therefore differs from the plain number, while getValue restores
 * it by adding the two back. Arithmetic operators unwrap both operands, compute on plain floats
 * and wrap the result in a new instance with a fresh offset. Comparisons unwrap and compare the
 * plain values.
 */
using UnityEngine;

[System.Serializable]
public class SecureFloat
{
	[SerializeField]
	private double offset;
	[SerializeField]
	private double m_value;

	public SecureFloat(float value)
	{
		offset = Random.Range(-1000f, 1000f);
		// For example, value 10 with offset 250.5 stores -240.5, and getValue adds 250.5 back to
		// give 10. The sum is computed in double and cast to float.
		m_value = value - offset;
	}

	public float getValue
	{
		get {return (float)(m_value + offset);}
	}

	public void Dispose()
	{
		// After Dispose both fields are zero, so getValue returns 0.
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
		// Two nulls compare equal and null never equals an instance; otherwise the plain float
		// values are compared.
		return ReferenceEquals(i1, null) || ReferenceEquals(i2, null) ? ReferenceEquals(i1, i2) : i1.getValue == i2.getValue;
	} 
	public static bool operator != (SecureFloat i1, SecureFloat i2)
	{
		return ReferenceEquals(i1, null) || ReferenceEquals(i2, null) ? !ReferenceEquals(i1, i2) : i1.getValue != i2.getValue;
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
