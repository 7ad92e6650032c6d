using System;

internal unsafe partial class Module1
{
    internal static CFMediaPlayerError.Type ImportFrame(std.ContainerBase* fileNameArg, uint frameIndex, uint width, uint height, CFMediaPlayerEnums.ColorSpace cSpc, CFMediaPlayerEnums.BitDepth bd, CFMediaPlayerImage* img)
    {
        return ImportImage(fileNameArg, frameIndex, width, height, cSpc, bd, img);
    }

    internal static CFMediaPlayerError.Type ImportFrameWithUserData(std.ContainerBase* fileNameArg, uint frameIndex, uint width, uint height, CFMediaPlayerEnums.ColorSpace cSpc, CFMediaPlayerEnums.BitDepth bd, CFMediaPlayerImporterUserData* userData, CFMediaPlayerImage* img)
    {
        return ImportImageWithUserData(fileNameArg, frameIndex, width, height, cSpc, bd, userData, img);
    }

    internal static CFMediaPlayerError.Type RenderPlayListFrame(CFMediaPlayerPlayList* pl, uint frameIndex, CFMediaPlayerEnums.ColorSpace cSpc, CFMediaPlayerEnums.BitDepth bd, CFMediaPlayerEnums.RenderRequirements renderType, CFMediaPlayerImage* img)
    {
        return RenderPlayListFrame2(pl, frameIndex, cSpc, bd, renderType, img);
    }

    internal static CFMediaPlayerError.Type RenderPlayListAtLocation(CFMediaPlayerPlayList* pl, double requestedNormalizedLocation, CFMediaPlayerEnums.ColorSpace cSpc, CFMediaPlayerEnums.BitDepth bd, CFMediaPlayerEnums.RenderRequirements renderType, CFMediaPlayerImage* img)
    {
        return RenderPlayListTime(pl, requestedNormalizedLocation, cSpc, bd, renderType, img);
    }

    internal static double Power(double _X, int _Y)
    {
        return Module1.IntegerPower(_X, _Y);
    }

    /// <summary>
    /// Long version of Pow function
    /// </summary>
    /// <param name="_X">Base</param>
    /// <param name="_Y">Power</param>
    internal static double IntegerPower(double _X, int _Y)
    {
        uint _Ux;
        double _Answer;

        // Negating int.MinValue overflows back to itself, but the unchecked cast to uint still
        // yields 2147483648, so the magnitude is right for every int exponent.
        _Ux = _Y < 0 ? (uint)(-_Y) : (uint)_Y;
        _Answer = 1.0;

        // Square-and-multiply: each pass consumes one bit of the exponent, so the loop runs about
        // log2(|_Y|) times. Example: 3^5, bits 101, gives 3 * 81 = 243.
        for (;;)
        {
            if ((_Ux & 1) != 0)
                _Answer *= _X;
            // Breaking before squaring skips one needless multiply, which could otherwise overflow
            // to infinity after the answer is already complete.
            if ((_Ux >>= 1) == 0)
                break;
            _X *= _X;
        }
        // A negative exponent inverts the positive result, so 2^-3 = 1/8. With _X of zero this
        // divides by zero and gives infinity, not an exception.
        return (_Y < 0 ? 1.0 / _Answer : _Answer);
    }

    /// <summary>
    /// Rounds a double to an int
    /// </summary>
    /// <param name="value">Double to round</param>
    internal static Int32 RoundToInt(double value)
    {
        // Halves round away from zero: 2.5 gives 3 and -2.5 gives -3, because the cast truncates
        // toward zero after the 0.5 shift.
        if (value >= 0.0)
            return (Int32)(value + 0.5);
        else
            return (Int32)(value - 0.5);
    }

    /// <summary>
    /// Rounds a double to a uint
    /// </summary>
    /// <param name="value">Double to round</param>
    internal static uint RoundToUInt(double value)
    {
        // Negative input clamps to zero, since a uint cannot hold it.
        if (value >= 0.0)
            return (uint)(value + 0.5);
        else
            return 0;
    }

    /// <summary>
    /// Calculates the normalized value of a number based upon a scale
    /// </summary>
    /// <param name="value">Number to normalize</param>
    /// <param name="scale">scale to use</param>
    internal static double DivideByScale(double value, double scale)
    {
        if (scale != 0)
            return value / scale;
        else
            return 0;
    }

    internal static double NormalizeByDiscreteScale(double value, uint discreteScale)
    {
        // N discrete steps span N - 1 intervals, so with 5 steps, index 4 maps to 1.0. A scale of
        // 0 or 1 has no interval and yields 0.
        if (discreteScale > 1)
            return value / ((double)discreteScale - 1.0);
        else
            return 0;
    }

    /// <summary>
    /// Calculates the non-normalized value of a normalized number based upon a scale
    /// </summary>
    /// <param name="normalizedValue">Normalized Number to un-normalize</param>
    /// <param name="scale">scale to use</param>
    internal static double ScaleNormalizedValue(double normalizedValue, double scale)
    {
        return normalizedValue * scale;
    }

    internal static uint DenormalizeToUInt(double normalizedValue, uint discreteScale)
    {
        // This is the inverse of NormalizeByDiscreteScale: 0.5 with 5 steps gives 2. A scale of 1
        // still multiplies by 0 and returns 0.
        if (discreteScale > 0)
            return Module1.RoundToUInt(((double)discreteScale - 1.0) * normalizedValue);
        else
            return 0;
    }

    internal static Int32 DenormalizeToInt(double normalizedValue, uint discreteScale)
    {
        if (discreteScale > 0)
            return Module1.RoundToInt(((double)discreteScale - 1.0) * normalizedValue);
        else
            return 0;
    }

    /// <summary>
    /// converts a normalized value to a normalized value in another range based upon in, out values
    /// </summary>
    /// <param name="normedIn">minimum range to normalize to</param>
    /// <param name="normedOut">maximum range to normalize to</param>
    /// <param name="normValNormedToSubRange">normalized value normalized to an in-out range</param>
    internal static double InterpolateSubRange(double normedIn, double normedOut, double normValNormedToSubRange)
    {
        // With in 0.2 and out 0.6, a sub-range value of 0.5 maps to 0.4.
        return ((normedOut - normedIn) * normValNormedToSubRange) + normedIn;
    }

    /// <summary>
    /// converts a normalized value normalized to a sub range to a normalized value
    /// </summary>
    /// <param name="normedIn">minimum range to normalize to</param>
    /// <param name="normedOut">maximum range to normalize to</param>
    /// <param name="normValNormedToFullRange">normalized value normalized to an in-out range</param>
    internal static double NormalizeToSubRange(double normedIn, double normedOut, double normValNormedToFullRange)
    {
        // This is the inverse of InterpolateSubRange. Equal normedIn and normedOut divide by zero
        // and give infinity or NaN, not an exception.
        return (normValNormedToFullRange - normedIn) / (normedOut - normedIn);
    }

    /// <summary>
    /// Calculates the normalized power value of a number based upon a scale
    /// </summary>
    /// <param name="value">Number to normalize</param>
    /// <param name="scale">scale to use</param>
    /// <param name="power">Power to normalize with</param>
    internal static double RootOfNormalizedValue(double value, double scale, int power)
    {
        // A zero value short-circuits to 0. Math.Pow of a negative ratio with an even root would
        // give NaN, and a power of 0 gives an infinite exponent.
        if (value != 0 && scale != 0)
        {
            double temp = value / scale;
            temp = Math.Pow(temp, (1.0 / (double)power) );

            return (double)temp;
        }
        else
            return 0;
    }
    
    /// <summary>
    /// Calculates the non-normalized value of a normalized power number based upon a scale
    /// </summary>
    /// <param name="normalizedValue">Normalized Number to un-normalize</param>
    /// <param name="scale">scale to use</param>
    internal static double PowerScaledValue(double normalizedValue, double scale, int power)
    {
        // This is the inverse of RootOfNormalizedValue for the same power: a root of 0.5 with
        // power 2 and scale 100 gives 25.
        if (normalizedValue != 0)
        {
            double temp = Module1.IntegerPower(normalizedValue, power);
            return temp * scale;
        }
        else
            return 0;
    }

    internal static double GetSecondsPerHour()
    {
        return 3600.0;
    }

    internal static double GetSecondsPerHourCopy()
    {
        return 3600.0;
    }
}
