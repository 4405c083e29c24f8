// Stand-in for CodeStage.AntiCheat.ObscuredTypes (an asset-store anti-cheat library). Each type here holds its
// plain value and converts both ways; it hides nothing.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredBool
	{
		bool value;
		public static implicit operator ObscuredBool(bool v) { return new ObscuredBool { value = v }; }
		public static implicit operator bool(ObscuredBool v) { return v.value; }
		public override string ToString() { return value.ToString(); }
	}

	public struct ObscuredInt
	{
		int value;
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt { value = v }; }
		public static implicit operator int(ObscuredInt v) { return v.value; }
		public static implicit operator ObscuredFloat(ObscuredInt v) { return v.value; }
		public override string ToString() { return value.ToString(); }
	}

	public struct ObscuredFloat
	{
		float value;
		public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat { value = v }; }
		public static implicit operator float(ObscuredFloat v) { return v.value; }
		public string ToString(string format) { return value.ToString(format, System.Globalization.CultureInfo.InvariantCulture); }
		/// <summary>
		/// This formats with the invariant culture, so 0.5 prints as "0.5" under any locale; the
		/// library's ObscuredFloat formats as float.ToString does, in the current culture.
		/// </summary>
		public override string ToString() { return value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
	}

	public sealed class ObscuredString
	{
		readonly string value;
		ObscuredString(string v) { value = v; }
		public static implicit operator ObscuredString(string v) { return v == null ? null : new ObscuredString(v); }
		public static implicit operator string(ObscuredString v) { return ReferenceEquals(v, null) ? null : v.value; }
		public static bool operator ==(ObscuredString a, ObscuredString b) { return (string)a == (string)b; }
		public static bool operator !=(ObscuredString a, ObscuredString b) { return !(a == b); }
		public override bool Equals(object other) { return other is ObscuredString s && s.value == value; }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value; }
	}

	public struct ObscuredVector2
	{
		Vector2 value;
		public static implicit operator ObscuredVector2(Vector2 v) { return new ObscuredVector2 { value = v }; }
		public static implicit operator Vector2(ObscuredVector2 v) { return v.value; }
	}

	public struct ObscuredVector3
	{
		Vector3 value;
		public static implicit operator ObscuredVector3(Vector3 v) { return new ObscuredVector3 { value = v }; }
		public static implicit operator Vector3(ObscuredVector3 v) { return v.value; }
	}
}
