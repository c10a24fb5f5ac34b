/*
 * Job that loads sections from the device, building any that the section manager does not yet
 * hold, then reads their current data. On Bp, a missing section is built from two replies: the
 * elements list, copied into its own buffer, and the options, read straight from the connection.
 * The built section is then added to the manager. On HcsiP, a missing section throws
 * InvalidOperationException. Both variants read data only for sections with a positive data size.
 * They set HasListIndexError when parsing fails with IndexOutOfRangeException, so callers can tell
 * that case apart from other invalid data. The Bp variant also fetches the texts the section
 * manager needs.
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
    public class ReceiveSectionJobClass : JobClass
        {
        #region ReceiveSectionJobClass(DeviceClass device, int sectionId)

        public ReceiveSectionJobClass(DeviceClass device, int sectionId) : base(device)
            {
            sectionIds = new List<int>();
            sectionIds.Add(sectionId);
            }

        #endregion

        #region ReceiveSectionJobClass(DeviceClass device, IList<int> sectionIds)

        public ReceiveSectionJobClass(DeviceClass device, IList <int> sectionIds) : base(device)
            {
            this.sectionIds = sectionIds;
            }

        #endregion
        #region bool HasListIndexError { get; private set; }

        /// <summary>
        /// Reset to false at the start of each run and set just before the matching UserException
        /// is thrown, so it can be read after a failed run.
        /// </summary>
        public bool HasListIndexError { get; private set; }

        #endregion
        #region void ExecuteEmbeddedBp(BpConnectionClass connection)

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
            {
            List<SectionClass> readSections = new List<SectionClass>(sectionIds.Count);

            HasListIndexError = false;
            progressValue = 0;
            float timePerSection = 1.0f / sectionIds.Count;

            progressText = HsiLibrary.Texts.ReadingSections;
            for (int sectionIndex = 0; sectionIndex < sectionIds.Count; sectionIndex++)
                {
                byte id = (byte)sectionIds[sectionIndex];
                SectionClass section = device.SectionManager.GetSectionById(id);

                progressValue += timePerSection;

                if (section == null)
                    {
                    connection.Prepare(device, MessageNumberEnum.SectionElements);
                    connection.Writer.WriteByte(id);
                    connection.Transfer(0000);

                    // The elements reply is copied out because the options reply that follows is
                    // read through the same connection.Reader.
                    BufferClass sectionStream = new BufferClass(connection.Reader.UnreadBytes);
                    sectionStream.Writer.CopyFrom(connection.Reader, connection.Reader.UnreadBytes);
                    // Rewinds the copy so CreateFromBuffer reads the elements from their start.
                    sectionStream.ResetPosition();

                    connection.Prepare(device, MessageNumberEnum.SectionOptions);
                    connection.Writer.WriteByte(id);
                    connection.Transfer(0000);

                    try
                        {
                        // Elements come from the copy and options from the live reply.
                        section = SectionClass.CreateFromBuffer(id, sectionStream.Reader, connection.Reader);
                        }
                    catch (Exception ex)
                        {
                        // An IndexOutOfRangeException is reported with its message through the
                        // ReceivedIndexOutOfRange format text. Any other failure keeps the
                        // original exception as the inner cause.
                        if (ex is IndexOutOfRangeException)
                            {
                            this.HasListIndexError = true;
                            throw new UserException(String.Format(HsiLibrary.Texts.ReceivedIndexOutOfRange, ex.Message));
                            }
                        else
                            {
                            throw new UserException(HsiLibrary.Texts.ErrorReceivedInvalidData, ex);
                            }
                        }

                    // Added only after a successful parse, so a failure leaves the manager without
                    // the section, and a later run requests it again.
                    device.SectionManager.AddSection(section);
                    }

                // Applies to sections that were found and to sections just built. A size of 0 or
                // less means no data request.
                int userDataSize = section.GetDataSize();
                if (userDataSize > 0)
                    {
                    connection.Prepare(device, MessageNumberEnum.SectionDataToMaster);
                    connection.Writer.WriteByte(id);
                    connection.Transfer(userDataSize);

                    try
                        {
                        section.ReadDataFromBuffer(connection.Reader);
                        }
                    catch(Exception ex)
                        {
                        if (ex is IndexOutOfRangeException)
                            {
                            this.HasListIndexError = true;
                            throw new UserException(String.Format(HsiLibrary.Texts.ReceivedIndexOutOfRange, ex.Message));
                            }
                        else
                            {
                            throw new UserException(HsiLibrary.Texts.ReceivedDataDontFit, ex);
                            }
                        }
                    }
                }

            // Asks the section manager, now holding any sections added above, for the text ids it
            // needs.
            ProvideText(connection, device.SectionManager);

            progressValue = 1.0f;
            progressText = HsiLibrary.Texts.FinishedReadingSections;
            }

        #endregion
        #region void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
            {
            List<SectionClass> readSections = new List<SectionClass>(sectionIds.Count);

            progressValue = 0;
            HasListIndexError = false;
            float timePerSection = 1.0f / sectionIds.Count;

            progressText = HsiLibrary.Texts.ReadingSections;
            for (int sectionIndex = 0; sectionIndex < sectionIds.Count; sectionIndex++)
                {
                byte id = (byte)sectionIds[sectionIndex];

                SectionClass section = device.SectionManager.GetSectionById(id);

                progressValue += timePerSection;

                if (section == null)
                    {
                    // HcsiP reads no section layout, so every id must already be in the manager.
                    throw new InvalidOperationException();
                    }

                int userDataSize = section.GetDataSize();
                if (userDataSize > 0)
                    {
                    connection.Transfer(HcsiPTransferMessageEnum.SectionDataToMaster, id);

                    try
                        {
                        section.ReadDataFromBuffer(connection.Reader);
                        }
                    catch (Exception ex)
                        {
                        if (ex is IndexOutOfRangeException)
                            {
                            this.HasListIndexError = true;
                            throw new UserException(String.Format(HsiLibrary.Texts.ReceivedIndexOutOfRange, ex.Message));
                            }
                        else
                            {
                            throw new UserException(HsiLibrary.Texts.ErrorReceivedInvalidData, ex);
                            }
                        }
                    }
                }

            progressValue = 1.0f;
            progressText = HsiLibrary.Texts.FinishedReadingSections;
            }

        #endregion

        private IList<int> sectionIds;
        }
    }
