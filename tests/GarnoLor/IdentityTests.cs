using System;
using System.IO;
using GarnoLor;
using Xunit;

namespace Tests.GarnoLor
{
    [Collection("log4net")]
    public class IdentityTests
    {
        [Fact]
        public void MemoryCardReadsItsIdentityFromTheVersionFileOnItsDrive()
        {
            using (var card = new Card())
            {
                card.Version("HD3.11.02.00", "HERO3+ Test Model", "C3131125456789", "d89685aabbcc");
                var device = DeviceFactory.CreateDevice(DeviceType.MscCard, "USB\\VID_2672", card.Letter, "unused");

                Assert.IsType<MscMemCard>(device);
                Assert.Equal("HERO3+TestModel", device.CameraName);
                Assert.Equal("HD3.11", device.CameraCode);
                Assert.Equal("02.00", device.FirmwareVersion);
                Assert.Equal("C3131125456789", device.SerialNumber);
                Assert.Equal("USB\\VID_2672d89685aabbcc", device.DeviceId);
                Assert.True(JalteTorDevice.IsHero3PlusMscCamera(device));
                device.SetModelAndFirmware("HD3.11.02.00.00");
                Assert.True(JalteTorDevice.IsHero3PlusMscCamera(device));
                device.SetModelAndFirmware("HD3.11.03.01.00");
                Assert.False(JalteTorDevice.IsHero3PlusMscCamera(device));
            }
        }

        [Fact]
        public void CameraReadsItsVersionFileOrIsAHero2WhenItsMiscFolderHoldsNone()
        {
            using (var card = new Card())
            {
                card.Version("HD4.02.05.00.00", "HERO4 Test Model", "", "aabbccddeeff");
                var camera = DeviceFactory.CreateDevice(DeviceType.MscCamera, "USB\\VID_2672", card.Letter, card.VersionFile);
                Assert.IsType<MscCamera>(camera);
                Assert.Equal("HERO4TestModel", camera.CameraName);
                Assert.Equal("05.00.00", camera.FirmwareVersion);
                Assert.False(JalteTorDevice.IsHero3PlusMscCamera(camera));

                File.Delete(card.VersionFile);
                Assert.True(JalteTorDevice.IsHeroOrHero2("id", card.Drive));
                var hero2 = DeviceFactory.CreateDevice(DeviceType.MscCamera, "USB\\VID_2672", card.Letter, card.VersionFile);
                Assert.Equal("HD2", hero2.CameraName);
                Directory.Delete(Path.GetDirectoryName(card.VersionFile));
                Assert.False(JalteTorDevice.IsHeroOrHero2("id", card.Drive));
                Assert.Null(DeviceFactory.CreateDevice(DeviceType.Unknown, "id", card.Letter, card.VersionFile));
            }
        }

        [Fact]
        public void ShortModelStringsGiveNoFirmwareOrThrow()
        {
            var device = new MscMemCard();
            device.SetModelAndFirmware("HD3.11");
            Assert.Equal("HD3.11", device.CameraCode);
            Assert.Equal("", device.FirmwareVersion);
            Assert.Throws<IndexOutOfRangeException>(() => device.SetModelAndFirmware("HD3"));
        }

        [Fact]
        public void JpegChecksTellStillsFromAnyJpeg()
        {
            Assert.True(JalteTorDevice.IsSingleJpeg("/card/GOPR0001.JPG"));
            Assert.False(JalteTorDevice.IsSingleJpeg("/card/gopr0001.jpg"));
            Assert.False(JalteTorDevice.IsSingleJpeg("/card/G0010001.JPG"));
            Assert.True(JalteTorDevice.IsMultiJpeg("/card/G0010001.jpg"));
            Assert.False(JalteTorDevice.IsMultiJpeg("/card/GOPR0001.MP4"));
        }
    }
}
