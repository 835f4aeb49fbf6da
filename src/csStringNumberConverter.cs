using System;
using System.Globalization;

/// <summary>
/// BigInteger helpers for HP bars and damage bonuses.
/// </summary>
public static class csStringNumberConverter
{
	/// <summary>
	/// _a / _b as a float, rounded to _digits decimal places when _digits is above 0; 0 when _b is
	/// 0.
	/// </summary>
	public static float GetDevideBigInteger(BigInteger _a, BigInteger _b, int _digits = 0)
	{
		if (_b == 0)
		{
			return 0f;
		}
		double ratio = double.Parse(_a.ToString(), CultureInfo.InvariantCulture) / double.Parse(_b.ToString(), CultureInfo.InvariantCulture);
		if (_digits > 0)
		{
			ratio = Math.Round(ratio, _digits);
		}
		return (float)ratio;
	}

	/// <summary>
	/// Raises _value by _percent percent: 1000 with 10 gives 1100 (the boss damage bonus of
	/// account_skill_02).
	/// </summary>
	public static BigInteger MultiplyBigIntegerPercent(BigInteger _value, BigInteger _percent)
	{
		return _value + _value * _percent / 100;
	}
}
