using System.IO;
using MelriNo.Firmware;
using MelriNo.Io;
using Xunit;

namespace MelriNo.Tests.Firmware
{
    public class FirmwareUpdateTests
    {
        [Fact]
        public void FirmwareFileIsBuiltFromAHexFileAndReadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), "hmgwin-fw-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string hex = Path.Combine(dir, "app.hex");
            // 4 data bytes at 0x0000, end of file
            File.WriteAllText(hex, ":0400000001020304F2\r\n:00000001FF\r\n");

            ResultClass result;
            var platform = PlatformSettingsClass.GetInstance();
            platform.Clear();
            platform.SegmentCount = 1;
            platform.SetStartAddress(0, 0);
            platform.SetEndAddress(0, 7);
            platform.SetEmtyState(0, 0xFF);
            platform.ProcedureId = 3;
            platform.BootloaderPlatformId = 12;
            result = platform.SaveToFile(Path.Combine(dir, "Platform-12.xml"));
            Assert.True(result, result.ErrorMessage);

            var settings = FirmwareSettingsClass.GetInstance();
            settings.FirmwareName = "HSI";
            settings.FirmwareVersion = 3;
            settings.FirmwareRelease = 7;
            settings.ApplicationPlatformId = 21;
            settings.SegmentCount = 1;
            settings.SetSegmentHexFilePath(0, hex);

            var update = new FirmwareUpdateClass();
            result = update.LoadFromConfiguration(settings, Path.Combine(dir, "x.xml"), 12);
            Assert.True(result, result.ErrorMessage);
            string file = Path.Combine(dir, "fw.hefwf");
            result = update.SaveToFile(file);
            Assert.True(result, result.ErrorMessage + result.Details);

            var loaded = new FirmwareUpdateClass();
            result = loaded.LoadFromFile(file);
            Assert.True(result, result.ErrorMessage);
            Assert.Equal("HSI     V03.07", loaded.DeviceId);
            Assert.True(loaded.ValidatePlatformId(12, true));
            Assert.Equal(8, loaded.GetData(0).Size);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 0xFF }, new[] { loaded.GetData(0)[0], loaded.GetData(0)[1], loaded.GetData(0)[2], loaded.GetData(0)[3], loaded.GetData(0)[4] });
            Directory.Delete(dir, true);
        }
    }
}
