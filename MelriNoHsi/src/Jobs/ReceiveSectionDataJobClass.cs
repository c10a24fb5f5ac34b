/*
 * Job that refreshes the data of sections the device's section manager already holds, over either
 * connection. Each id is cast to a byte and looked up. An unknown id stops the job with a
 * UserException, and a section whose GetDataSize is 0 or less is skipped without a request.
 * Otherwise the section's data is requested by id and read from the reply by the section itself,
 * with any read failure wrapped in a UserException. The Bp and HcsiP variants differ only in how
 * the request is built.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using MelriNo;
using MelriNo.Io;
using MelriNo.Jobs;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Sections;

#endregion

namespace MelriNo.Hsi.Jobs
    {
    public class ReceiveSectionDataJobClass : JobClass
        {
        #region ReceiveSectionDataJobClass(DeviceClass device, int sectionId)

        /// <summary>
        /// A single id is wrapped in a new list. The other constructor keeps the caller's list
        /// itself, so changes made to it before the job runs are seen.
        /// </summary>
        public ReceiveSectionDataJobClass(DeviceClass device, int sectionId) : base(device)
            {
            sectionIds = new List<int>();
            sectionIds.Add(sectionId);
            }

        #endregion
        #region ReceiveSectionDataJobClass(DeviceClass device, IList<int> sectionIds)

        public ReceiveSectionDataJobClass(DeviceClass device, IList <int> sectionIds) : base(device)
            {
            this.sectionIds = sectionIds;
            }

        #endregion
        #region void ExecuteEmbeddedBp(BpConnectionClass connection)

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
            {
            // container for all received streams (one per section)
            BufferClass[] streams = new BufferClass[sectionIds.Count];

            progressText = HsiLibrary.Texts.ReadingSectionData;
            progressValue = 0;
            // Each section adds an equal share before its transfer; with 4 ids, progress reads
            // 0.25, 0.5, 0.75 and 1.0. With an empty list, the float division gives infinity
            // rather than an exception, and the loop then does nothing.
            float timePerSection = 1.0f / sectionIds.Count;

            for (int sectionIndex = 0; sectionIndex < sectionIds.Count; sectionIndex++)
                {
                // The cast keeps only the low 8 bits, matching the single id byte sent in the
                // request.
                byte id = (byte)sectionIds[sectionIndex];
                SectionClass section = device.SectionManager.GetSectionById(id);
                if (section == null)
                    {
                    throw new UserException(HsiLibrary.Texts.InternalError, HsiLibrary.Texts.ErrorSectionNotFound);
                    }

                progressValue += timePerSection;

                int userDataSize = section.GetDataSize();
                if (userDataSize <= 0)
                    {
                    // ok for inputs
                    continue;
                    }

                connection.Prepare(device, MessageNumberEnum.SectionDataToMaster);
                connection.Writer.WriteByte(id);
                // The expected reply length is the section's data size, so the section's own
                // layout sets how many bytes are read back.
                connection.Transfer(userDataSize);

                try
                    {
                    section.ReadDataFromBuffer(connection.Reader);
                    }
                catch (Exception ex)
                    {
                    throw new UserException(HsiLibrary.Texts.ReceivedDataDontFit, ex);
                    }
                }

            progressValue = 1.0f;
            progressText = HsiLibrary.Texts.FinishedReadingSectionData;
            }

        #endregion
        #region void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
            {
            // container for all received streams (one per section)
            BufferClass[] streams = new BufferClass[sectionIds.Count];

            progressText = HsiLibrary.Texts.ReadingSectionData;
            progressValue = 0;
            float timePerSection = 1.0f / sectionIds.Count;

            for (int sectionIndex = 0; sectionIndex < sectionIds.Count; sectionIndex++)
                {
                byte id = (byte)sectionIds[sectionIndex];
                SectionClass section = device.SectionManager.GetSectionById(id);
                if (section == null)
                    {
                    throw new UserException(HsiLibrary.Texts.InternalError, HsiLibrary.Texts.ErrorSectionNotFound);
                    }

                progressValue += timePerSection;

                int userDataSize = section.GetDataSize();
                if (userDataSize <= 0)
                    {
                    // ok for inputs
                    continue;
                    }

                // HcsiP takes the message type and id directly in the transfer call, with no
                // separate prepare step here.
                connection.Transfer(HcsiPTransferMessageEnum.SectionDataToMaster, id);

                try
                    {
                    section.ReadDataFromBuffer(connection.Reader);
                    }
                catch (Exception ex)
                    {
                    throw new UserException(HsiLibrary.Texts.ReceivedDataDontFit, ex);
                    }
                }

            progressValue = 1.0f;
            progressText = HsiLibrary.Texts.FinishedReadingSectionData;
            }

        #endregion

        private IList<int> sectionIds;
        }
    }
