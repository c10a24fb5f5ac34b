using System.IO;
using MelriNo.Io;
using MelriNo.Update;
using MelriNo.Update.Forms;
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

        /// <summary>Opens the dialog as Help > Check for updates does (it checks on opening) and closes it without installing.</summary>
        private static string ShownNewVersion(SoftwareUpdateManagerClass manager)
        {
            string shown = null;
            RecordingForms.ViewDialogTests.RunModal(new CheckForUpdatesDialogClass("CheckForUpdatesDialog", manager, "04.02").ShowModal, form =>
            {
                shown = RecordingForms.ViewDialogTests.Find<System.Windows.Forms.Label>(form, "NewVersionValueLabel").Text;
                form.Close();
            });
            return shown;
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
            Assert.Equal("-", ShownNewVersion(manager));
            Assert.Equal(UpdateStepEnum.NoUpdateAvailable, manager.CurrentUpdateStep);

            File.WriteAllText(Path.Combine(folder, "HmgWin_04.10.exe"), "");
            Assert.Equal("04.10", ShownNewVersion(manager));
            Assert.Equal(UpdateStepEnum.UpdateAvailable, manager.CurrentUpdateStep);
            Directory.Delete(folder, true);
        }
    }
}
