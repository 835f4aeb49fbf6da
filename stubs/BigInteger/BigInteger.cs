// Stand-in for the global-namespace BigInteger class the game used (ctors from long and from decimal text), wrapping System.Numerics.BigInteger.
using System;
using System.Globalization;

/// <summary>
/// An arbitrary-size integer. It is global so that it wins over System.Numerics.BigInteger in the
/// files that import that namespace. The default value is 0.
/// </summary>
public struct BigInteger : IEquatable<BigInteger>
{
    readonly System.Numerics.BigInteger value;

    BigInteger(System.Numerics.BigInteger v) { value = v; }

    public BigInteger(long v) { value = v; }

    /// <summary>Decimal text with an optional sign; other text throws FormatException.</summary>
    public BigInteger(string s) : this(s, 10) { }

    public BigInteger(string s, int radix)
    {
        if (radix != 10) throw new NotSupportedException("BigInteger: only radix 10 is supported");
        value = System.Numerics.BigInteger.Parse(s.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
    }

    public static implicit operator BigInteger(long v) { return new BigInteger(v); }

    public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
    public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
    public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
    public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }

    public static bool operator ==(BigInteger a, BigInteger b) { return a.value == b.value; }
    public static bool operator !=(BigInteger a, BigInteger b) { return a.value != b.value; }
    public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
    public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }
    public static bool operator <=(BigInteger a, BigInteger b) { return a.value <= b.value; }
    public static bool operator >=(BigInteger a, BigInteger b) { return a.value >= b.value; }

    public bool Equals(BigInteger other) { return value == other.value; }
    public override bool Equals(object obj) { return obj is BigInteger && Equals((BigInteger)obj); }
    public override int GetHashCode() { return value.GetHashCode(); }

    /// <summary>Decimal digits, with a leading '-' when negative.</summary>
    public override string ToString() { return value.ToString(CultureInfo.InvariantCulture); }
}
