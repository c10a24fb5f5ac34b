/*
 * Job that sends the data of known sections to the device. On Bp, each section is sent in its own
 * request, and the device answers with a 16-bit text id per section. The ids are resolved through
 * ProvideText, and every non-empty text is collected with its section name into one warning,
 * thrown as a UserException after all sections have been sent. On HcsiP, each section's data is
 * written and transferred by message type and id, and no per-section answer is read. An id the
 * section manager does not know stops either variant with a UserException.
 */
#region Using Directives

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
    public class TransmitSectionDataJobClass : JobClass
        {
        #region TransmitSectionDataJobClass(DeviceClass device, int sectionId)

        public TransmitSectionDataJobClass(DeviceClass device, int sectionId) : base(device)
            {
            sectionIds = new List<int>();
            sectionIds.Add(sectionId);
            }

        #endregion
        #region TransmitSectionDataJobClass(DeviceClass device, IList<int> sectionIds)

        public TransmitSectionDataJobClass(DeviceClass device, IList<int> sectionIds) : base(device)
            {
            this.sectionIds = sectionIds;
            }

        #endregion

        #region void ExecuteEmbeddedBp(BpConnectionClass connection)

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
            {
            // Created anew for each run. Entry i holds the answer for sectionIds[i], which the
            // evaluation loop below relies on.
            ResultTexts = new TextHelperClass();

            // container for all received streams (one per section)
            BufferClass[] streams = new BufferClass[sectionIds.Count];

            progressText = HsiLibrary.Texts.TransmittingSectionData;
            progressValue = 0;
            float timePerSection = 1.0f / sectionIds.Count;

            for (int sectionIndex = 0; sectionIndex < sectionIds.Count; sectionIndex++)
                {
                byte id = (byte)sectionIds[sectionIndex];
                SectionClass section = device.SectionManager.GetSectionById(id);
                if (section == null)
                    {
                    throw new UserException(HsiLibrary.Texts.InternalError, HsiLibrary.Texts.TransmitSectionError);
                    }

                progressValue += timePerSection;

                connection.Prepare(device, MessageNumberEnum.SectionDataToSlave);
                connection.Writer.WriteByte(id);
                // The id byte is written before the section's data, in the same request.
                section.WriteDataToBuffer(connection.Writer);
                // The length 2 matches the 16-bit answer id read next.
                connection.Transfer(0x0002);

                ushort result = connection.Reader.ReadUInt16();
                ResultTexts.Add(result);
                }

            ProvideText(connection, ResultTexts);
            
            // Evaluate result(s)
            string warning = "";
            // The second pass looks each section up again by id, and an empty text means the
            // device accepted that section. With two refusals, the warning holds the first name, a
            // colon, a line break and its text, then a line break before the second entry.
            for (int index = 0; index < sectionIds.Count; index++)
                {
                byte id = (byte)sectionIds[index];
                SectionClass section = device.SectionManager.GetSectionById(id);

                string text = ResultTexts.Get(index);
                if (text != "")
                    {
                    if (warning != "")
                        {
                        warning += "\r\n";
                        }
                    warning += section.Name + ":\r\n";
                    warning += text;
                    }
                }

            progressValue = 1.0f;
            progressText = HsiLibrary.Texts.SectionDataTransmitted;

            if (warning != "")
                {
                // Thrown only after progress is complete, so every section has been sent even when
                // some were refused.
                throw new UserException(HsiLibrary.Texts.DeviceDontAcceptedAllData + warning);
                }
            }

        #endregion
        #region void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
            {
            progressText = HsiLibrary.Texts.TransmittingSectionData;
            progressValue = 0;
            float timePerSection = 1.0f / sectionIds.Count;

            for (int index = 0; index < sectionIds.Count; index++)
                {
                byte id = (byte)sectionIds[index];
                SectionClass section = device.SectionManager.GetSectionById(id);
                if (section == null)
                    {
                    throw new UserException(HsiLibrary.Texts.InternalError, HsiLibrary.Texts.TransmitSectionError);
                    }

                progressValue += timePerSection;

                // Unlike the Bp variant, the data is written before the transfer call that carries
                // the id.
                section.WriteDataToBuffer(connection.Writer);
                connection.Transfer(HcsiPTransferMessageEnum.SectionDataToSlave, id);
                }

            progressValue = 1.0f;
            progressText = HsiLibrary.Texts.SectionDataTransmitted;
            }

        #endregion

        private IList<int> sectionIds;
        TextHelperClass ResultTexts;
        }
    }
