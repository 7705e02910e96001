namespace Sql2Cs
{
	// A column value of a static data record: reads and writes as its T.
	public struct Variant<T>
	{
		T m_value;

		public Variant(T value)
		{
			m_value = value;
		}

		public T Value
		{
			get { return m_value; }
			set { m_value = value; }
		}

		public static implicit operator T(Variant<T> v)
		{
			return v.m_value;
		}

		public static implicit operator Variant<T>(T value)
		{
			return new Variant<T>(value);
		}

		public override string ToString()
		{
			return m_value == null ? string.Empty : m_value.ToString();
		}
	}
}
