/*
 * Builds a one-page dialog where the user can read a stored 16-bit CRC at an address in the loaded
 * binary data and check it against a CRC computed over a start-to-end address range. The
 * constructor lays out the page, wires the two page buttons to their handlers and adds OK and
 * Cancel footer buttons; ShowModal or Show then displays it. Both handlers read the address text
 * boxes by name, parse them, query the shared binaryData object and report results or exceptions
 * in a result message window. The verify handler also reads the CRC address box from the read
 * section, so one address serves both actions.
 */
using System;
using MelriNo.Forms;
using MelriNo.Serial;
using MelriNo.Device;

namespace MelriNo.Hsi.Device.Firmware.Forms
{
    /// <summary>
    /// Dialog zum Testen des CRC-Algorithmus und zum Lesen der CRC-Prüfsummen im Speicher.
    /// </summary>
    public class CrcDialogClass
    {
        /// <summary>
        /// Owns the window, header, page box and footer; it is created once in the constructor, and
        /// Show and ShowModal both display this same instance.
        /// </summary>
        private DialogClass baseDialog = null;
        /// <summary>
        /// Source of both the stored and the computed CRC; kept as the reference the caller passed
        /// in and not null-checked here.
        /// </summary>
        private Io.BinaryDataClass binaryData = null;
        /// <summary>
        /// Kept so the handlers can read and write text boxes by name; the names they use must
        /// match the ones inserted in the constructor.
        /// </summary>
        private PageClass page = null;

        /// <summary>
        /// Konstruktor der Klasse CrcDialogClass.
        /// </summary>
        public CrcDialogClass(Io.BinaryDataClass binaryData)
        {
            this.binaryData = binaryData;

            baseDialog = new DialogClass();
            baseDialog.Header.Caption = Texts.CrcPageCaption;
            baseDialog.Form.Text = Texts.CrcPageCaption;

            // 1. Seite
            page = new PageClass("CrcPage", "",2);
            page.InsertCaptionLabel("AddressLabel", Texts.CrcAddress);
            page.InsertTextBox("AddressTextBox", "", 15);
            page.Stretch();
            page.InsertButton("ReadCrcButton", Texts.CrcReadCrc);
            page.AddClickEvent(new PageEventHandler(this.ReadCrcButtonClick));
            page.Stretch();
            page.InsertCaptionLabel("CrcLabel", Texts.Crc);
            // Read-only for the user; only the two handlers fill it.
            page.InsertReadOnlyTextBox("CrcTextBox", "", 15);
            page.Stretch();
            page.InsertCaptionLabel("StartAddressLabel", Texts.CrcStartAddress);
            page.InsertTextBox("StartAddressTextBox", "", 15);
            page.Stretch();
            page.InsertCaptionLabel("EndAddressLabel", Texts.CrcEndAddress);
            page.InsertTextBox("EndAddressTextBox", "", 15);
            page.Stretch();
            page.InsertButton("VerifyCrcButton", Texts.CrcVerifyCrc);
            page.AddClickEvent(new PageEventHandler(this.VerifyCrcButtonClick));
            page.Stretch();
            baseDialog.PageBox.Add(page);

            baseDialog.Footer.InsertStandardButton(FooterButtonEnum.Ok);
            baseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);
            baseDialog.Footer.ButtonClick +=
                new FooterEventHandler(this.FooterButtonClick);
        }

        private void FooterButtonClick(FooterClass sender,
            FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Ok)
            {
            }
        }

        private void ReadCrcButtonClick(PageClass sender, PageEventArgs e)
        {
            String addressStr = page.GetText("AddressTextBox");
            try
            {
                // A parse failure here or a failure in GetCrc16 jumps to the catch block, which
                // reports the exception message.
                UInt32 address = ParseExtensions.ParseUInt32(addressStr, true);

                UInt16 fileCrc = this.binaryData.GetCrc16(address);
                page.SetText("CrcTextBox", fileCrc.Format(true));
            }
            catch (Exception ex)
            {
                // Clears any earlier CRC so a stale value is not left beside an address that
                // failed.
                page.SetText("CrcTextBox", "");
                ResultClass result = (ResultClass)true;
                result.ErrorMessage = ex.Message;
                StandardWindows.ShowResultMessage(result);
            }
        }

        private void VerifyCrcButtonClick(PageClass sender, PageEventArgs e)
        {
            String addressStr = page.GetText("StartAddressTextBox");

            try
            {
                // Fields are parsed in the order start, end, CRC address; the first invalid one
                // throws, and later fields are not read.
                UInt32 startAddress = ParseExtensions.ParseUInt32(addressStr, true);

                addressStr = page.GetText("EndAddressTextBox");
                UInt32 endAddress = ParseExtensions.ParseUInt32(addressStr, true);

                addressStr = page.GetText("AddressTextBox");
                UInt32 crcAddress = ParseExtensions.ParseUInt32(addressStr, true);

                // fileCrc is the checksum stored at crcAddress, memoCrc the one calculated over
                // the range; for example, a stored 0x1A2B against a calculated 0x1A2C takes the
                // error branch.
                UInt16 fileCrc = this.binaryData.GetCrc16(crcAddress);
                UInt16 memoCrc = this.binaryData.CalcCrc16(startAddress, endAddress);

                ResultClass result = (ResultClass)true;
                // The stored CRC is shown before the comparison, so it appears whether the check
                // passes or fails.
                page.SetText("CrcTextBox", fileCrc.Format(true));
                if (fileCrc != memoCrc)
                {
                    result.ErrorMessage = Texts.CrcVerifyError;
                    // The detail mask receives the calculated CRC as its first argument and the
                    // stored CRC as its second.
                    result.Details = String.Format(
                        Texts.CrcErrorDetailMask, memoCrc, fileCrc);
                }
                else
                {
                    result.Details = Texts.CrcVerifySuccessful;
                }
                StandardWindows.ShowResultMessage(result);
            }
            catch (Exception ex)
            {
                // Unlike the read handler, this path leaves the CRC box unchanged, so it can still
                // show an earlier value.
                ResultClass result = (ResultClass)true;
                result.ErrorMessage = ex.Message;
                StandardWindows.ShowResultMessage(result);
            }
        }

        /// <summary>
        /// Zeigt den Dialog als modalen Dialog an.
        /// </summary>
        /// <returns>Gewählte Dialog-Ergebnis.</returns>
        public MessageResultEnum ShowModal()
        {
            // Passes through whatever result the base dialog returns when it closes.
            MessageResultEnum result = baseDialog.ShowModal();
            return result;
        }

        /// <summary>
        /// Zeigt den Dialog als nicht modalen Dialog an.
        /// </summary>
        public void Show()
        {
            baseDialog.Show();
        }
    }
}
