/*
 * Base for device jobs that talk to a device over one of two connection kinds. When the base job
 * machinery calls InternalExecute, the abort flag on the device's connection is cleared, and the
 * connection's runtime type picks ExecuteEmbeddedBp or ExecuteEmbeddedHcsiP. Subclasses override
 * only the variants they support; the others throw NotSupportedException. RequestAbort forwards to
 * the same connection object, so an abort reaches whatever transfer is running. ProvideText
 * fetches missing text entries over a Bp connection, hands them to a device part, and reports
 * progress through the inherited progress fields.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using MelriNo.Io;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Connection;

#endregion

namespace MelriNo.Hsi.Jobs
    {
    public abstract class JobClass : MelriNo.Jobs.JobClass
        {
        #region JobClass(DeviceClass device)

        /// <summary>
        /// Keeps the device whose Connection, TextManager and other parts the subclasses work
        /// through.
        /// </summary>
        public JobClass(DeviceClass device)
            {
            this.device = device;
            }

        #endregion

        #region void RequestAbort()

        public override void RequestAbort()
            {
            device.Connection.RequestAbort();
            }

        #endregion


        #region void InternalExecute()

        protected override void InternalExecute()
            {
            // Cleared before dispatch so that an abort request left over from an earlier run does
            // not carry into this one.
            device.Connection.ResetAbortRequest();
            // The Bp type is tested first. A connection that is neither type ends in
            // NotSupportedException.
            BpConnectionClass connBp = device.Connection as BpConnectionClass;
            if (connBp != null)
                {
                ExecuteEmbeddedBp(connBp);
                return;
                }

            HcsiPConnectionClass connHcsiP = device.Connection as HcsiPConnectionClass;
            if (connHcsiP != null)
                {
                ExecuteEmbeddedHcsiP(connHcsiP);
                return;
                }

            throw new NotSupportedException("connection not supported");
            }

        #endregion

        #region void ExecuteEmbeddedBp(BpConnectionClass connection)

        /// <summary>
        /// Default for jobs with no Bp implementation. InternalExecute reaches this only when the
        /// connection is a BpConnectionClass.
        /// </summary>
        public virtual void ExecuteEmbeddedBp(BpConnectionClass connection)
            {
            throw new NotSupportedException("connection not supported");
            }

        #endregion
        #region void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)

        public virtual void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
            {
            throw new NotSupportedException("connection not supported");
            }

        #endregion

        #region void ProvideText(BpConnectionClass connection, ITextSupport devicePart)

        /// <summary>
        /// Asks the part for the text ids it needs; a null list means there is nothing to do, and
        /// NotifyText is not called. Otherwise only the ids missing from the current text set are
        /// requested, one Text message per id, with the current language index sent as a byte. Each
        /// reply string is stored in that set, and the part is notified afterwards, even when
        /// nothing was missing.
        /// </summary>
        protected void ProvideText(BpConnectionClass connection, ITextSupport devicePart)
            {
            IList<ushort> ids = devicePart.GetTextIds();
            if (ids == null)
                {
                return;
                }

            TextsClass texts = device.TextManager.CurrentTexts;
            IList<ushort> requested = texts.GetMissingIds(ids);

            if (requested != null)
                {
                int langIndex = device.TextManager.CurrentLanguageIndex;
                progressValue = 0;
                progressText = HsiLibrary.Texts.ReadingTexts;

                foreach (ushort id in requested)
                    {
                    connection.Prepare(device, MessageNumberEnum.Text);
                    connection.Writer.WriteUInt16(id);
                    connection.Writer.WriteByte((byte)langIndex);
                    connection.Transfer(0x0000);

                    string value = connection.Reader.ReadString(StringStreamingEnum.AnyCharacter);
                    texts.SetText(id, value);

                    // With 4 missing ids, each step adds 0.25, so progress climbs to 0.25, 0.5,
                    // 0.75 and 1.0. It is set to exactly 1 afterwards to cover float rounding.
                    progressValue += (1.0f / requested.Count);
                    }

                progressValue = 1.0f;
                progressText = HsiLibrary.Texts.FinishedReadingTexts;
                }

            devicePart.NotifyText(texts);
            }

        #endregion

        protected DeviceClass device;
        }
    }
