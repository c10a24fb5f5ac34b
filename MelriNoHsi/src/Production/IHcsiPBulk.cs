/*
 * Bulk operations on HCSI-P devices, each wrapping one job on the shared DeviceClass. CheckResult
 * turns any failed job result into a UserException, so every method either completes or throws.
 * The reset and test ID methods return nothing, while the Get methods and SwitchToBootloader
 * return values the job collected.
 */
using System.Collections.Generic;
using MelriNo.Hsi.Jobs;
using MelriNo.Hsi.Production;
using MelriNo.Hsi.Jobs.HcsiP;
using MelriNo.Hsi.Device;


namespace MelriNo.Hsi.Production
{
    public interface IHcsiPBulk
    {
        void ResetDevice(bool hardware);
        void SetDeviceTestId(int instanceNumber, uint deviceTestId);
        void ResetDeviceTestId();
        void ResetDeviceTestIds();
        IList<uint> GetDeviceTestIds();
        IList<uint[]> GetDeviceInstances();
        ushort GetPlatformId();
        ushort SwitchToBootloader(ushort platformId);
    }

    internal class HcsiPBulkClass : IHcsiPBulk
    {
        private DeviceClass device;

        public HcsiPBulkClass(DeviceClass device)
        {
            // A null device is rejected here, at construction, rather than at the first job.
            if (device == null)
                throw new System.ArgumentNullException(nameof(device));

            this.device = device;
        }

        private static void CheckResult(ResultClass result)
        {
            if (!result)
                throw new UserException(result);
        }

        public void ResetDevice(bool hardware)
        {
            JobClass job;
            // true selects the hard reset job, false the soft one.
            if (hardware)
                job = new RequestHardResetJobClass(this.device);
            else
                job = new RequestSoftResetJobClass(this.device);

            CheckResult(job.Execute());
        }

        public void SetDeviceTestId(int instanceNumber, uint deviceTestId)
        {
            // Convert.ToByte throws OverflowException for instanceNumber outside 0 to 255, before
            // any job runs.
            var internInstanceNumber = System.Convert.ToByte(instanceNumber);
            var job = new SetDeviceTestIdJobClass(this.device, deviceTestId, internInstanceNumber);
            CheckResult(job.Execute());
        }

        public void ResetDeviceTestId()
        {
            var job = new ResetDeviceTestIdJobClass(this.device);
            CheckResult(job.Execute());
        }

        public void ResetDeviceTestIds()
        {
            // Differs from ResetDeviceTestId only by the true flag passed to the same job.
            var job = new ResetDeviceTestIdJobClass(this.device, true);
            CheckResult(job.Execute());
        }

        public IList<uint> GetDeviceTestIds()
        {
            var job = new IdentifyDeviceTestIdJobClass(this.device, true);
            CheckResult(job.Execute());
            // Returned as the job produced it; HcsiPDeviceUnderTestClass sorts its own copy.
            return job.DeviceTestIds;
        }

        public IList<uint[]> GetDeviceInstances()
        {
            var job = new IdentifyDeviceInstanceJobClass(this.device, true);
            CheckResult(job.Execute());

            return job.Instances;
        }

        public ushort GetPlatformId()
        {
            var job = new IdentifyUpdateJobClass(this.device);
            CheckResult(job.Execute());
            return job.PlatformId;
        }

        public ushort SwitchToBootloader(ushort platformId)
        {
            var job = new EnableBootloaderJobClass(this.device, platformId);
            CheckResult(job.Execute());
            // Returns the job's BootloaderReadyTime once the bootloader job has succeeded.
            return job.BootloaderReadyTime;
        }
    }
}
