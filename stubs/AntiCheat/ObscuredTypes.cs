// Stands in for CodeStage.AntiCheat.ObscuredTypes (Anti-Cheat Toolkit's memory-obfuscated ObscuredInt,
// ObscuredLong and ObscuredString). Hiding values in memory is no part of the game's logic: each holds its plain value.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		readonly int m_Value;

		ObscuredInt(int value) { m_Value = value; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		/// <summary>
		/// Reading gives the stored value as is; the toolkit's ObscuredInt decodes it and, while
		/// ObscuredCheatingDetector runs, reports a mismatch with its hidden copy as cheating.
		/// </summary>
		public static implicit operator int(ObscuredInt value) { return value.m_Value; }
		public static ObscuredInt operator ++(ObscuredInt v) { return new ObscuredInt(v.m_Value + 1); }
		public static ObscuredInt operator --(ObscuredInt v) { return new ObscuredInt(v.m_Value - 1); }

		public override bool Equals(object o) { return o is ObscuredInt && ((ObscuredInt)o).m_Value == m_Value; }
		public override int GetHashCode() { return m_Value.GetHashCode(); }
		public override string ToString() { return m_Value.ToString(); }
	}

	public struct ObscuredLong
	{
		readonly long m_Value;

		ObscuredLong(long value) { m_Value = value; }

		public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
		public static implicit operator long(ObscuredLong value) { return value.m_Value; }

		public override bool Equals(object o) { return o is ObscuredLong && ((ObscuredLong)o).m_Value == m_Value; }
		public override int GetHashCode() { return m_Value.GetHashCode(); }
		public override string ToString() { return m_Value.ToString(); }
	}

	// A class, as in the asset: a field never set is null.
	public sealed class ObscuredString
	{
		readonly string m_Value;

		ObscuredString(string value) { m_Value = value; }

		public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
		public static implicit operator string(ObscuredString value) { return value == null ? null : value.m_Value; }

		public override bool Equals(object o) { return o is ObscuredString && ((ObscuredString)o).m_Value == m_Value; }
		public override int GetHashCode() { return m_Value.GetHashCode(); }
		public override string ToString() { return m_Value; }
	}
}
