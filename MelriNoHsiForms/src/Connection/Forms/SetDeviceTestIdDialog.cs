/*
 * Guides the user through assigning device test ids one device instance at a time. Next on the
 * info page schedules a ResetDeviceTestIdJobClass, whose success switches to the entry page and
 * sets getNewDeviceList so OnLauncherReady schedules an IdentifyDeviceTestIdJobClass. Each Next on
 * the entry page validates the derived id and schedules a SetDeviceTestIdJobClass for the current
 * instance; its success records the id and requests another identify. Every identify result after
 * the first goes to RefreshSetDeviceTesIdPage, which moves on to the next instance or closes the
 * dialog when no device reports 0xFFFFFFF.
 */
using MelriNo;
using MelriNo.Forms;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Forms;
using System.Collections.Generic;
using MelriNo.Hsi.Jobs.HcsiP;
using System.Windows.Forms;
using System.Drawing;

namespace MelriNo.Hsi.Connection.Forms
{
    public class SetDeviceTestIdDialog : DeviceDialogClass
    {
        /// <summary>
        /// Zero-based index passed to SetDeviceTestIdJobClass; the page shows it plus one, so the
        /// first device appears as instance 1.
        /// </summary>
        private byte instanceNumber;
        private PageClass setDeviceTestIdPage;
        /// <summary>
        /// Ids written successfully during this dialog; ValidatePage rejects a repeat before any
        /// range check.
        /// </summary>
        private List<uint> usedIds;
        /// <summary>
        /// Set by OnSuccess after a reset or set job; OnLauncherReady schedules one identify job
        /// and clears it, so each request runs once.
        /// </summary>
        private bool getNewDeviceList;
        /// <summary>
        /// Skips the refresh for the identify result that follows the reset, while the page already
        /// shows instance 1; refreshing then would advance the counter before any id was set.
        /// </summary>
        private bool isFirstTime;

        public SetDeviceTestIdDialog(string name, DeviceClass device) : base(name, device, false)
        {
            this.isFirstTime = true;
            this.usedIds = new List<uint>();
            instanceNumber = 0;
            BaseDialog.Header.Caption = Texts.DeviceTestId;
            SetupInfoPage();
            SetupSetDeviceTestIdPage();
            BaseDialog.PageBox.ListVisibility = PageBoxClass.ListVisibilityEnum.NotSelectable;
            // The dialog starts on the info page; Next there triggers the reset.
            BaseDialog.PageBox.Select("InfoPage");
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Next);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            BaseDialog.Footer.ButtonClick += FooterButtonClickEvent;
            BaseDialog.StartSize = new Size(350, 250);
        }

        private void SetupSetDeviceTestIdPage()
        {
            setDeviceTestIdPage = new PageClass("SetDeviceTestIdPage", "SetDeviceTestIdPage", 2);

            setDeviceTestIdPage.BeginSubpanel("InfoPanel", 2, 1);
            int showInstance = instanceNumber + 1;
            string infoText = Texts.SetDeviceTestIdInfo.Replace("{0}",showInstance.ToString());
            setDeviceTestIdPage.InsertLabel("InfoTextLable", infoText);
            setDeviceTestIdPage.EndSubPanel();

            setDeviceTestIdPage.InsertLabel("", Texts.DeviceTestId);
            setDeviceTestIdPage.InsertTextBox("DeviceTestIdTextBox", "", 12);
            // Disabled because TextChangeEvent fills it from the group and number boxes;
            // validation and the set job read the id from here.
            setDeviceTestIdPage.SetEnabled("DeviceTestIdTextBox", false);

            setDeviceTestIdPage.InsertLabel("", Texts.TestGroup);
            setDeviceTestIdPage.InsertTextBox("TestGroupTextBox", "", 12);
            setDeviceTestIdPage.AddTextChangedEvent(TextChangeEvent);
            setDeviceTestIdPage.InsertLabel("", Texts.TestNumber);
            setDeviceTestIdPage.InsertTextBox("TestNumberTextBox", "", 12);
            setDeviceTestIdPage.AddTextChangedEvent(TextChangeEvent);
            BaseDialog.PageBox.Add(setDeviceTestIdPage);
        }

        private void SetupInfoPage()
        {
            PageClass infPage = new PageClass("InfoPage", "InfoPage", 1);
            infPage.InsertLabel("", Texts.InfoText);
            BaseDialog.PageBox.Add(infPage);
        }

        private void FooterButtonClickEvent(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Next)
            {
                // On the info page Next starts the reset; on the entry page it validates and
                // writes the id.
                if (BaseDialog.PageBox.CurrentPage == BaseDialog.PageBox["InfoPage"])
                {
                    Schedule(new ResetDeviceTestIdJobClass(this.Device, true),
                             ProgressSequenceEnum.LauncherProgress);
                }
                else
                {
                    ValidatePage();
                    if (BaseDialog.PageBox.HasError())
                    {
                        BaseDialog.PageBox.ShowErrorMessages();
                    }
                    else
                    {
                        // Parsed with the same ParseUInt32(true) call that OnSuccess uses to
                        // record the id in usedIds.
                        uint devicetestId =
                            setDeviceTestIdPage.GetText("DeviceTestIdTextBox")
                            .ParseUInt32(true);
                        Schedule(new SetDeviceTestIdJobClass(device,
                                                             devicetestId,
                                                             instanceNumber),
                                 ProgressSequenceEnum.LauncherProgress);
                    }
                }
            }
            else if (e.Button == FooterButtonEnum.Cancel)
            {
                BaseDialog.CloseModal(MessageResultEnum.Cancel);
            }
        }

        private void ValidatePage()
        {
            setDeviceTestIdPage.ClearAllErrors();
            string input = setDeviceTestIdPage.GetText("DeviceTestIdTextBox");
            // The duplicate check runs first and returns early, so a reused id shows only the
            // already-used error.
            uint inputAsNumber = input.ParseUInt32(true);
            foreach (uint usedId in usedIds)
            {
                if (inputAsNumber == usedId)
                {
                    setDeviceTestIdPage.SetError("DeviceTestIdTextBox", "",
                                                 Texts.DeviceTestIdAlreadyUsed);
                    return;
                }
            }

            // Same range as in HcsiPDialog, which excludes 0 and 0xFFFFFFF (268435455); group and
            // number are checked only after the id passes, each setting its own error.
            ResultClass result = Validator.ValidateHexInput(input, 1, 268435454);
            
            setDeviceTestIdPage.SetError("DeviceTestIdTextBox", "",
                                         result.ErrorMessage);
            if (result)
            {
                input = setDeviceTestIdPage.GetText("TestGroupTextBox");
                result = Validator.ValidateIntegerInput(input, 0, 255);

                setDeviceTestIdPage.SetError("TestGroupTextBox", "",
                                             result.ErrorMessage);
                input = setDeviceTestIdPage.GetText("TestNumberTextBox");
                result = Validator.ValidateIntegerInput(input, 0, 1048575);
                setDeviceTestIdPage.SetError("TestNumberTextBox", "",
                                             result.ErrorMessage);
            }
        }

        private void TextChangeEvent(PageClass sender, PageEventArgs e)
        {
            uint devicetestId = 0x00;
            try
            {
                uint testGroup = sender.GetText("TestGroupTextBox").ParseUInt32();
                uint testNUmber = sender.GetText("TestNumberTextBox").ParseUInt32();
                // The group is cast to byte, which keeps its low 8 bits, so 300 encodes as 44;
                // ValidatePage still flags the group box as outside 0 to 255.
                devicetestId = HcsiPCanIdClass.EncodeTestGroup(devicetestId, (byte)testGroup);
                devicetestId = HcsiPCanIdClass.EncodeTestNumber(devicetestId, testNUmber);
            }
            catch (System.Exception)
            {
                // A parse failure shows 0x0000000, which the range check starting at 1 rejects.
                devicetestId = 0x00;
            }

            string devicetestIdText = string.Format("0x{0:X7}", devicetestId);

            sender.SetText("DeviceTestIdTextBox", devicetestIdText);

        }

        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }

        private void RefreshSetDeviceTesIdPage(IList<DeviceTestIdDataClass> deviceList)
        {
            bool found = false;
            foreach (DeviceTestIdDataClass dtid in deviceList)
            {
                // A device reporting 0xFFFFFFF is taken as the next one to set: the counter
                // advances, the boxes are emptied and the info text is redrawn, e.g.
                // instanceNumber 0 becomes 1 and the text shows 2.
                if (dtid.DeviceTestId == 0xFFFFFFF)
                {
                    found = true;
                    instanceNumber++;
                    setDeviceTestIdPage.SetText("DeviceTestIdTextBox", "");
                    setDeviceTestIdPage.SetText("TestGroupTextBox", "");
                    setDeviceTestIdPage.SetText("TestNumberTextBox", "");
                    int showInstance = instanceNumber + 1;
                    string infoText = Texts.SetDeviceTestIdInfo.Replace("{0}", showInstance.ToString());
                    setDeviceTestIdPage.SetText("InfoTextLable", infoText);
                    break;
                }
            }
            // When no device reports 0xFFFFFFF, a message is shown and the dialog closes with Ok.
            if (!found)
            {
                MessageBox.Show(Texts.AllIdsSet, Texts.DeviceTestId, MessageBoxButtons.OK);
                this.BaseDialog.CloseModal(MessageResultEnum.Ok);
            }
        }

        protected override void OnLauncherReady()
        {
            if (getNewDeviceList)
            {
                Schedule(new IdentifyDeviceTestIdJobClass(this.device, true),
                         ProgressSequenceEnum.LauncherProgress);
                getNewDeviceList = false;
            }
        }

        protected override void OnSuccess()
        {
            if (CurrentJob is ResetDeviceTestIdJobClass)
            {
                getNewDeviceList = true;
                // After the reset the entry page is shown and an identify is requested; that first
                // result only clears isFirstTime.
                BaseDialog.PageBox.Select("SetDeviceTestIdPage");
            }
            if (CurrentJob is SetDeviceTestIdJobClass)
            {
                // Records the id just written, read back from the disabled box, so ValidatePage
                // refuses it for later instances.
                usedIds.Add(setDeviceTestIdPage.GetText("DeviceTestIdTextBox").ParseUInt32(true));
                getNewDeviceList = true;
            }

            IdentifyDeviceTestIdJobClass job = CurrentJob as IdentifyDeviceTestIdJobClass;
            if (job != null)
            {
                IList<DeviceTestIdDataClass> newDeviceList = new List<DeviceTestIdDataClass>();
                IList<uint> list = job.DeviceTestIds;
                foreach (uint value in list)
                {
                    newDeviceList.Add(new DeviceTestIdDataClass(value));
                }

                if (!isFirstTime)
                {
                    RefreshSetDeviceTesIdPage(newDeviceList);
                }
                isFirstTime = false;
            }
        }
    }
}
