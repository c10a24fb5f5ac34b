/*
 * Job that reads test bench group ids from the device over either connection: one IO group id
 * followed by any number of configuration group ids. Both variants read the first 16-bit value
 * into IoGroupId, then take 16-bit values while at least two bytes remain. These values are
 * appended to a list that callers see through GetConfigGroupIds as a read-only view. The list is
 * created once in the constructor and never cleared, so running the same job object twice appends
 * the second reply to the first.
 */
#region Using Directives

using System.Collections.Generic;

using MelriNo;
using MelriNo.Io;
using MelriNo.Jobs;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.TestBench;

#endregion

namespace MelriNo.Hsi.Jobs
    {
    public class ReceiveTestBenchGroupIdsJobClass : JobClass
        {
        #region ReceiveTestBenchGroupIdsJobClass(DeviceClass device)

        public ReceiveTestBenchGroupIdsJobClass(DeviceClass device) : base(device)
            {
            // Sets the starting capacity only; the list grows as ids arrive.
            configGroupIds = new List<int>(5);
            }

        #endregion

        #region IList<int> GetConfigGroupIds()

        public IList<int> GetConfigGroupIds()
            {
            // Returns a read-only wrapper over the live list, so ids added by a later run show
            // through it.
            return configGroupIds.AsReadOnly();
            }

        #endregion

        public int IoGroupId { get; private set; }

        #region void ExecuteEmbeddedBp(BpConnectionClass connection)

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
            {
            progressValue = 0;
            progressText = HsiLibrary.Texts.ReadingTestBenchGroupIds;

            //
            // a) send command
            // b) read header
            // c) read data, one block every time
            //
            connection.Prepare(device, MessageNumberEnum.IoGroupIds);
            // The length 2 covers the IO group id; the configuration ids after it are optional.
            connection.Transfer(2);

            IoGroupId = connection.Reader.ReadUInt16();

            // A single leftover byte is ignored. With 7 bytes in the reply, the IO id and two
            // configuration ids are read, and one byte remains.
            while (connection.Reader.UnreadBytes >= 2)
                {
                int configGroupId = connection.Reader.ReadUInt16();
                configGroupIds.Add(configGroupId);
                }

            progressValue = 1.0f;
            progressText = HsiLibrary.Texts.FinishedReadingTestBenchGroupIds;
            }

        #endregion
        #region void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
            {
            progressValue = 0;
            progressText = HsiLibrary.Texts.ReadingTestBenchGroupIds;

            connection.Transfer(HcsiPTransferMessageEnum.GroupIds, 0);

            IoGroupId = connection.Reader.ReadUInt16();

            while (connection.Reader.UnreadBytes >= 2)
                {
                int configGroupId = connection.Reader.ReadUInt16();
                configGroupIds.Add(configGroupId);
                }

            progressValue = 1.0f;
            progressText = HsiLibrary.Texts.FinishedReadingTestBenchGroupIds;
            }

        #endregion
        #region ResultClass GetResponseResult(byte response)

        /// <summary>
        /// Maps a response code to a result text. Codes 1 and 2 have their own texts, and any other
        /// code is named in an unknown-code message.
        /// </summary>
        private ResultClass GetResponseResult(byte response)
            {
            switch (response)
                {
                case 1:
                    return new ResultClass(HsiLibrary.Texts.TestStateError);
                case 2:
                    return new ResultClass(HsiLibrary.Texts.ErrorInvalidDataSize);
                default:
                    return new ResultClass(HsiLibrary.Texts.ErrorDeviceSendUnknownErrorCode + " " + response.Format() + ".");
                }
            }

        #endregion

        private List<int> configGroupIds;
        }
    }
