using System;

namespace CFMediaPlayerManagedDLL
{
	public class CFMediaPlayerNormalizationManaged
	{
		/// <summary>
		/// A zero scale returns 0 instead of infinity or NaN. Example: 30 with scale 120 gives
		/// 0.25.
		/// </summary>
		public static double Normalize(double value, double scale)
		{
			double ret;
			if(scale != 0.0)
				ret = value / scale;
			else
				ret = 0.0;
			return ret;
		}

		/// <summary>
		/// Maps an index into 0..1 over discreteScale slots, so the last index maps to 1. Example:
		/// index 4 of 5 gives 4/4 = 1.0. A scale of 0 or 1 returns 0.
		/// </summary>
		public static double NormalizeToIndex(double value, System.UInt32 discreteScale)
		{
			double ret;
			if(discreteScale > 1)
				ret = value / ((double)discreteScale - 1.0);
			else
				ret = 0.0;
			return ret;
		}

		public static double Denormalize(double normalizedValue, double scale)
		{
			return normalizedValue * scale;
		}

		/// <summary>
		/// Rounds half up to the nearest index. Example: 0.5 with scale 11 gives 10*0.5+0.5 = 5.
		/// Negative results clamp to 0; values above 1 are not clamped.
		/// </summary>
		public static System.UInt32 DenormalizeToIndex(double normalizedValue, System.UInt32 discreteScale)
		{
			System.UInt32 ret;
			if(discreteScale > 0)
			{
				double interval = ((double)discreteScale - 1.0)*normalizedValue;
				if(interval >= 0.0)
					ret = (System.UInt32)(interval + 0.5);
				else
					ret = 0;
			}
			else
				ret = 0;
			return ret;
		}

		/// <summary>
		/// Rounds half away from zero, so negatives stay symmetric. Example: -0.25 with scale 5
		/// gives -1.0-0.5, truncated to -1.
		/// </summary>
		public static System.Int32 DenormalizeToSignedIndex(double normalizedValue, System.UInt32 discreteScale)
		{
			System.Int32 ret;
			if(discreteScale > 0)
			{
				double interval = ((double)discreteScale - 1.0)*normalizedValue;
				if(interval >= 0.0)
					ret = (System.Int32)(interval + 0.5);
				else
					ret = (System.Int32)(interval - 0.5);
			}
			else
				ret = 0;
			return ret;
		}

		/// <summary>
		/// Maps t in 0..1 onto [normedIn, normedOut]. Example: in 0.2, out 0.6, t 0.5 gives 0.4.
		/// </summary>
		public static double RenormalizeToFullRange(double normedIn, double normedOut, double normValNormedToSubRange)
		{
			return (normedOut - normedIn)*normValNormedToSubRange + normedIn;
		}

		/// <summary>
		/// The inverse of RenormalizeToFullRange; equal normedIn and normedOut divide by zero and
		/// give infinity or NaN.
		/// </summary>
		public static double RenormalizeToSubRange(double normedIn, double normedOut, double normValNormedToFullRange)
		{
			return (normValNormedToFullRange - normedIn)/(normedOut - normedIn);
		}

		/// <summary>
		/// Takes the power-th root of value/scale. Example: 25 with scale 100 and power 2 gives
		/// 0.5. A zero value or scale returns 0; a power of 0 gives an infinite exponent.
		/// </summary>
		public static double NormalizeUsingPowerCurve(double value, double scale, int power)
		{
			double ret;
			if(scale != 0.0 && value != 0.0)
				ret = Math.Pow(value / scale, 1.0 / (double)power);
			else
				ret = 0.0;
			return ret;
		}

		/// <summary>
		/// The inverse of NormalizeUsingPowerCurve. Example: 0.5 with power 2 and scale 100 gives
		/// 25.
		/// </summary>
		public static double DenormalizeUsingPowerCurve(double normalizedValue, double scale, int power)
		{
			double ret;
			if(normalizedValue != 0.0)
				ret = Module1.IntegerPower(normalizedValue, power) * scale;
			else
				ret = 0.0;
			return ret;
		}
	}

}
