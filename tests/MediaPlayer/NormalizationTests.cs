using CFMediaPlayerManagedDLL;
using Xunit;

namespace Tests.MediaPlayer
{
    public class NormalizationTests
    {
        [Fact]
        public void NormaliseAndDenormaliseRoundTrip()
        {
            double n = CFMediaPlayerNormalizationManaged.Normalize(30, 120);
            Assert.Equal(0.25, n);
            Assert.Equal(30, CFMediaPlayerNormalizationManaged.Denormalize(n, 120));

            double i = CFMediaPlayerNormalizationManaged.NormalizeToIndex(4, 9);
            Assert.Equal(0.5, i);
            Assert.Equal(4u, CFMediaPlayerNormalizationManaged.DenormalizeToIndex(i, 9));
            Assert.Equal(-2, CFMediaPlayerNormalizationManaged.DenormalizeToSignedIndex(-i, 5));

            double sub = CFMediaPlayerNormalizationManaged.RenormalizeToSubRange(0.2, 0.6, 0.4);
            Assert.Equal(0.4, CFMediaPlayerNormalizationManaged.RenormalizeToFullRange(0.2, 0.6, sub), 12);

            double p = CFMediaPlayerNormalizationManaged.NormalizeUsingPowerCurve(25, 100, 2);
            Assert.Equal(0.5, p, 12);
            Assert.Equal(25, CFMediaPlayerNormalizationManaged.DenormalizeUsingPowerCurve(p, 100, 2), 12);
            Assert.Equal(27, CFMediaPlayerNormalizationManaged.DenormalizeUsingPowerCurve(
                CFMediaPlayerNormalizationManaged.NormalizeUsingPowerCurve(27, 1, 3), 1, 3), 9);
        }

        [Fact]
        public void ZeroScalesGiveZero()
        {
            Assert.Equal(0, CFMediaPlayerNormalizationManaged.Normalize(5, 0));
            Assert.Equal(0, CFMediaPlayerNormalizationManaged.NormalizeToIndex(5, 1));
            Assert.Equal(0u, CFMediaPlayerNormalizationManaged.DenormalizeToIndex(-0.5, 10));
            Assert.Equal(0, CFMediaPlayerNormalizationManaged.NormalizeUsingPowerCurve(0, 100, 2));
            Assert.Equal(0, CFMediaPlayerNormalizationManaged.DenormalizeUsingPowerCurve(0, 100, 2));
        }
    }
}
