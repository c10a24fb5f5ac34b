/*
 * Job that runs a full test bench exchange by executing five sub-jobs one after another on the
 * same device: receive input data, receive input panel data, transmit output data, transmit output
 * panel data and transmit options. Both connection variants run the same sequence and leave the
 * passed connection unused, since each sub-job runs through its own Execute. The first failed
 * result stops the sequence with a UserException carrying that result, so the later steps are not
 * run.
 */
#region Using Directives


using MelriNo;
using MelriNo.Jobs;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.TestBench;
using MelriNo.Hsi.Jobs;
#endregion

namespace MelriNo.Hsi.Jobs
    {
    public class TransferTestBenchDataJobClass : JobClass
        {
        #region TransferTestBenchDataJobClass(DeviceClass device)

        public TransferTestBenchDataJobClass(DeviceClass device) : base(device)
            {
            }

        #endregion

        #region void ExecuteEmbeddedBp(BpConnectionClass connection)

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
            {
            TransferAll();
            }

        #endregion
        #region void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
            {
            TransferAll();
            }

        /// <summary>
        /// Runs the receive and transmit sub-jobs in turn, the same on both connections.
        /// </summary>
        private void TransferAll()
            {
            progressValue = 0.0f;

            ReceiveTestBenchInputDataJobClass recvInputDataJob = new ReceiveTestBenchInputDataJobClass(device);
            // The returned ResultClass tests as false on failure. That result is turned into an
            // exception so this outer job fails too.
            ResultClass result = recvInputDataJob.Execute();
            if (!result)
                {
                throw new UserException(result);
                }

            // Progress moves in fixed steps of 0.2 before each sub-job, regardless of how long
            // each one takes.
            progressValue = 0.2f;
            ReceiveTestBenchInputPanelDataJobClass recvInputPanelJob = new ReceiveTestBenchInputPanelDataJobClass(device);
            result = recvInputPanelJob.Execute();
            if (!result)
                {
                throw new UserException(result);
                }

            progressValue = 0.4f;
            TransmitTestBenchOutputDataJobClass txOutputDataJob = new TransmitTestBenchOutputDataJobClass(device);
            result = txOutputDataJob.Execute();
            if (!result)
                {
                throw new UserException(result);
                }

            progressValue = 0.6f;
            TransmitTestBenchOutputPanelDataJobClass txOutputPanelJob = new TransmitTestBenchOutputPanelDataJobClass(device);
            result = txOutputPanelJob.Execute();
            if (!result)
                {
                throw new UserException(result);
                }

            progressValue = 0.8f;
            TransmitTestBenchOptionsJobClass txOptionsJob = new TransmitTestBenchOptionsJobClass(device);
            result = txOptionsJob.Execute();
            if (!result)
                {
                throw new UserException(result);
                }
            progressValue = 1.0f;

            // Only this completion text is set; the progress text is not changed between sub-jobs.
            progressText = HsiLibrary.Texts.TransferedTestBenchData;
            }

        #endregion
        }
    }
