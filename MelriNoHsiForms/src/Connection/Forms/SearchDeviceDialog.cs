/*
 * Lists the device test ids reported by an identify job and lets the user pick one. The
 * constructor schedules an IdentifyDeviceTestIdJobClass at once; when it succeeds, OnSuccess turns
 * each returned id into a DeviceTestIdDataClass entry and fills the list box, or reports that no
 * device was found. Okay, or a double-click on an entry, stores the selection and closes with Ok,
 * after which GetSelectedDtid returns its id.
 */
using MelriNo;
using MelriNo.Forms;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Forms;
using System.Collections.Generic;
using System.Windows.Forms;
using MelriNo.Hsi.Jobs.HcsiP;

namespace MelriNo.Hsi.Connection.Forms
{
    public class SearchDeviceDialog : DeviceDialogClass
    {
        /// <summary>
        /// Assigned only by SetSelectedDtid just before an Ok close, so GetSelectedDtid is meant to
        /// be read after ShowModal returns Ok, as HcsiPDialog does.
        /// </summary>
        private DeviceTestIdDataClass selectedDtid;
        private IList<DeviceTestIdDataClass> deviceList;
        private PageClass page;

        public SearchDeviceDialog(string name, DeviceClass device)
            : base(name, device, true)
        {
            // Created before CreatePage because the list box is built from this list, which
            // OnSuccess later clears and refills.
            deviceList = new List<DeviceTestIdDataClass>();

            BaseDialog.Header.Caption = Texts.CaptionSearchDeviceDialog;

            page = CreatePage();
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Okay);
            // Okay starts disabled since nothing is selected yet; OnRefresh enables it once an
            // entry is selected.
            BaseDialog.Footer.SetEnabled(FooterButtonEnum.Okay, false);

            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            BaseDialog.Footer.ButtonClick += FooterButtonClickEvent;
            Schedule(new IdentifyDeviceTestIdJobClass(device, true), ProgressSequenceEnum.LauncherProgress);
        }

        private void FooterButtonClickEvent(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Okay)
            {
                SetSelectedDtid();
                BaseDialog.CloseModal(MessageResultEnum.Ok);
            }
            else if (e.Button == FooterButtonEnum.Cancel)
            {
                BaseDialog.CloseModal(MessageResultEnum.Cancel);
            }
        }

        private PageClass CreatePage()
        {
            PageClass page = new PageClass("SearchDevicePage", "", 1);
            page.InsertListBox("SearchDeviceListBox", 50, 10, deviceList, false);
            page.Anchor();
            page.AnchorVertical();
            page.AddDoubleClickEvent(SearchDeviceListBoxClickEvent);

            return page;
        }

        private void SearchDeviceListBoxClickEvent(PageClass sender, PageEventArgs e)
        {
            // A double-click that lands on no entry leaves the dialog open.
            if (page.GetSelectedIndex("SearchDeviceListBox") == -1)
            {
                return;
            }
            SetSelectedDtid();
            BaseDialog.CloseModal(MessageResultEnum.Ok);
        }

        protected override void OnRefresh()
        {
            // Select and Okay follow the selection together, both disabled while the index is -1.
            if (page.GetSelectedIndex("SearchDeviceListBox") == -1)
            {
                BaseDialog.Footer.SetEnabled(FooterButtonEnum.Select, false);
                BaseDialog.Footer.SetEnabled(FooterButtonEnum.Okay, false);
            }
            else
            {
                BaseDialog.Footer.SetEnabled(FooterButtonEnum.Select, true);
                BaseDialog.Footer.SetEnabled(FooterButtonEnum.Okay, true);
            }
        }

        protected override void OnSuccess()
        {
            // The cast skips any finished job that is not an identify job.
            IdentifyDeviceTestIdJobClass job = CurrentJob as IdentifyDeviceTestIdJobClass;
            if (job != null)
            {
                IList<uint> list = job.DeviceTestIds;
                deviceList.Clear();
                foreach (uint value in list)
                {
                    deviceList.Add(new DeviceTestIdDataClass(value));
                }

                // With an empty result the list box is not given new items; a message is shown
                // instead and the dialog stays open for Cancel.
                if (deviceList.Count != 0)
                {
                    page.SetListItems("SearchDeviceListBox", deviceList);
                }
                else
                {
                    MessageBox.Show(Texts.NoDeviceFound, Texts.DeviceTestId, MessageBoxButtons.OK);
                }
            }
        }

        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }

        public uint GetSelectedDtid()
        {
            return selectedDtid.DeviceTestId;
        }

        private void SetSelectedDtid()
        {
            selectedDtid = page.GetSelectedItem<DeviceTestIdDataClass>(
                "SearchDeviceListBox");
        }
    }
}
