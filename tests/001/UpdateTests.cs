using System.IO;
using MelriNo.Io;
using MelriNo.Update;
using Xunit;

namespace MelriNo.Tests
{
    public class UpdateTests
    {
        internal abstract class Settings : ApplicationSettings
        {
            public static void Use(IniClass iniClass)
            {
                ini = iniClass;
            }
        }

        [Fact]
        public void UpdateCheckReportsANewerVersionFileOfTheLocalSourceOnly()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            IniClass iniClass = new IniClass();
            iniClass.SelectSection("SoftwareUpdate");
            iniClass.WriteString("UpdateSource", folder);
            Settings.Use(iniClass);
            SoftwareUpdateManagerClass manager = new SoftwareUpdateManagerClass("{120E74B8-8C58-41E4-A82B-E06A66F6C964}");

            File.WriteAllText(Path.Combine(folder, "HmgWin_04.01.exe"), "");
            new MelriNo.Update.Forms.CheckForUpdatesDialogClass("CheckForUpdatesDialog", manager, "04.02");   // checks on opening, as Help > Check for updates
            Assert.Null(manager.NewVersion);
            Assert.Equal(UpdateStepEnum.NoUpdateAvailable, manager.CurrentUpdateStep);

            File.WriteAllText(Path.Combine(folder, "HmgWin_04.10.exe"), "");
            new MelriNo.Update.Forms.CheckForUpdatesDialogClass("CheckForUpdatesDialog", manager, "04.02");   // checks on opening, as Help > Check for updates
            Assert.Equal("04.10", manager.NewVersion);
            Assert.Equal(UpdateStepEnum.UpdateAvailable, manager.CurrentUpdateStep);
            Directory.Delete(folder, true);
        }
    }
}
