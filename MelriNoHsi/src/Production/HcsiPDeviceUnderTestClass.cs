/*
 * Device-under-test for HCSI-P: keeps a sorted list of device test IDs found on the bus and
 * selects one device by writing its ID into the connection's CanId object. SelectedIndex and
 * SelectedDevice both read and write that same DeviceTestId, so they always agree with each other.
 */
using MelriNo.Ports;
using MelriNo.Hsi.Connection;
using System.Collections.Generic;
using System.Timers;

namespace MelriNo.Hsi.Production
{
    public class HcsiPDeviceUnderTestClass : DeviceUnderTestClass
    {
        private HcsiPBulkClass hcsiPBulk;
        private HcsiPCanIdClass hcsiPCanId;
        /// <summary>
        /// Filled only by UpdateDeviceList and exposed to callers as a read-only view.
        /// </summary>
        private List<uint> deviceList = new List<uint>();

        public HcsiPDeviceUnderTestClass(HcsiPConnectionClass connection) : base(connection)
        {
            hcsiPCanId = connection.CanId;
        }

        public IList<uint> DeviceList
        {
            get { return this.deviceList.AsReadOnly(); }
        }
        public int SelectedIndex
        {
            get
            {
                // Returns -1 when the selected test ID is not in the list, for example before
                // UpdateDeviceList has run.
                var result = this.deviceList.IndexOf(this.hcsiPCanId.DeviceTestId);
                return result;
            }
            set
            {
                // An index outside the list throws from the list indexer; no device is selected in
                // that case.
                this.hcsiPCanId.DeviceTestId = this.deviceList[value];
            }
        }

        public uint SelectedDevice
        {
            get { return this.hcsiPCanId.DeviceTestId; }
            // Accepts any ID, whether or not it appears in DeviceList.
            set { this.hcsiPCanId.DeviceTestId = value; }
        }

        public IHcsiPBulk HcsiPBulk
        {
            get
            {
                if (this.hcsiPBulk == null)
                    this.hcsiPBulk = new HcsiPBulkClass(this.device);
                return this.hcsiPBulk;
            }
        }

        public void UpdateDeviceList()
        {
            // The list is rebuilt from scratch and sorted, so indices follow ascending IDs: found
            // IDs 7 and 3 give [3, 7], and SelectedIndex 1 selects 7.
            this.deviceList.Clear();
            this.deviceList.AddRange(this.HcsiPBulk.GetDeviceTestIds());
            this.deviceList.Sort();
        }
    }
}
