/*
 * Holds an int as a random offset and the value minus that offset; getValue adds them back
 * together. Arithmetic and the ++ and -- operators unwrap the operands, compute on plain ints and
 * return a new instance with a fresh offset. Comparisons work on the unwrapped values.
 */
using UnityEngine;

[System.Serializable]
public class SecureInt
{	

	[SerializeField]
	private int offset;

	[SerializeField]
	private int m_value;

	public SecureInt(int value)
	{
		// Int Random.Range excludes the upper bound, so offset falls in -1000..999. For example,
		// value 7 with offset -3 stores 10, and getValue returns 10 + -3 = 7.
		offset = Random.Range(-1000, 1000);
		m_value = value - offset;
	}

	public int getValue 
	{
		get { return m_value + offset;}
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

	public static SecureInt operator + (SecureInt i1, SecureInt i2)
	{
		return new SecureInt(i1.getValue + i2.getValue);
	}
	public static SecureInt operator - (SecureInt i1, SecureInt i2)
	{
		return new SecureInt(i1.getValue - i2.getValue);
	}
	public static SecureInt operator * (SecureInt i1, SecureInt i2)
	{
		return new SecureInt(i1.getValue * i2.getValue);
	}
	public static SecureInt operator / (SecureInt i1, SecureInt i2)
	{
		// Integer division truncates toward zero, and a zero divisor throws DivideByZeroException.
		return new SecureInt(i1.getValue / i2.getValue);
	}
	public static bool operator > (SecureInt i1, SecureInt i2)
	{
		return i1.getValue > i2.getValue;
	}
	public static bool operator < (SecureInt i1, SecureInt i2)
	{
		return i1.getValue < i2.getValue;
	}
	public static bool operator >= (SecureInt i1, SecureInt i2)
	{
		return i1.getValue >= i2.getValue;
	}
	public static bool operator <= (SecureInt i1, SecureInt i2)
	{
		return i1.getValue <= i2.getValue;
	}
	public static bool operator == (SecureInt i1, SecureInt i2)
	{
		// Two nulls compare equal and null never equals an instance; otherwise the unwrapped ints
		// are compared.
		return ReferenceEquals(i1, null) || ReferenceEquals(i2, null) ? ReferenceEquals(i1, i2) : i1.getValue == i2.getValue;
	}
	public static bool operator != (SecureInt i1, SecureInt i2)
	{
		return ReferenceEquals(i1, null) || ReferenceEquals(i2, null) ? !ReferenceEquals(i1, i2) : i1.getValue != i2.getValue;
	}
	public static SecureInt operator ++ (SecureInt i1)
	{
		// Returns a new instance rather than changing the operand, so other references to the old
		// instance keep the old value.
		return new SecureInt(i1.getValue + 1);
	}
	public static SecureInt operator -- (SecureInt i1)
	{
		return new SecureInt(i1.getValue - 1);
	}
}
