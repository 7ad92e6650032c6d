using TorteRia.Core;
using Xunit;

namespace Tests.TorteRia
{
    public class RalneRioMetadataTests
    {
        [Fact]
        public void EntriesAreDescribedByTheirTagOrName()
        {
            var camera = new RalneRioMetadata("CAMRxyz", MetadataType.STRING, "HERO");
            var serial = new RalneRioMetadata(MetadataTag.MAKETAG('S', 'N', 'U', 'M'), MetadataType.UNSIGNED_LONG_HEX, 0xBEEFu);
            var empty = new RalneRioMetadata();
            var level = new RalneRioMetadata("LEVL", MetadataType.SIGNED_LONG, -3) { name = "Level" };

            Assert.Equal("CAMR: HERO", camera.ToString());
            Assert.Equal(0x534E554Du, serial.tag);
            Assert.Equal("SNUM: BEEF", serial.ToString());
            Assert.Equal("Free space: ", empty.ToString());
            Assert.Equal("Level: -3", level.ToString());
        }

        [Fact]
        public void EntriesCompareByNameWhenNamedElseByTag()
        {
            var a = new RalneRioMetadata("CAMR", MetadataType.STRING, "one");
            var b = new RalneRioMetadata(MetadataTag.MAKETAG('C', 'A', 'M', 'R'), MetadataType.STRING, "two");
            var named = new RalneRioMetadata("CAMR", MetadataType.STRING, "one") { name = "Camera" };

            Assert.True(a.Equals(b));
            Assert.False(a.Equals(new RalneRioMetadata()));
            Assert.False(named.Equals(a));
            Assert.True(named.Equals(new RalneRioMetadata("FREE", MetadataType.STRING, "") { name = "Camera" }));
        }
    }
}
