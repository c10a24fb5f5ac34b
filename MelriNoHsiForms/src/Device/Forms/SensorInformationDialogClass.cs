/*
 * Shows a device's identity and sensor details in a dialog that draws them as text on a picture
 * box during the page's paint event instead of using separate controls. The constructor sets the
 * captions and adds the single page and a Close footer button. PagePaintEvent reads the Device
 * properties from the base class on every paint, so the values drawn are the current ones each
 * time. The layout uses one cursor point that moves down row by row, with each value placed a
 * fixed caption width to the right of its label.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MelriNo.Forms;
using MelriNo.Graphic;
using System.Windows.Forms;
using MelriNo.Serial;
using MelriNo.Tunnel;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Forms
{
    public class SensorInformationDialogClass : DeviceDialogClass
    {
        /// <summary>
        /// Holds the picture box that the paint handler draws on.
        /// </summary>
        private PageClass page = null;

        public SensorInformationDialogClass(String name, DeviceClass device)
            : base(name, device, false)
        {
            BaseDialog.Form.Text = Texts.SiCaption;
            BaseDialog.Header.Caption = Texts.SiCaption;

            page = new PageClass("SensorInformationPage", "", 1);
            page.InsertPictureBox("SensorInformationPicutreBox", 450, 400);
            page.Stretch();
            page.AnchorVertical();
            // All content comes from this handler; nothing is drawn until the page paints.
            page.AddPaintEvent(new PagePaintEventHandler(this.PagePaintEvent));
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Close);
            BaseDialog.Footer.ButtonClick +=
                new FooterEventHandler(this.Footer_ButtonClick);
        }

        private void Footer_ButtonClick(FooterClass sender,
            FooterEventArgs e)
        {
        }

        private void PagePaintEvent(PageClass sender, PagePaintEventArgs e)
        {
            // Drawing cursor: X returns to 0 for each label, and Y only grows down the canvas.
            PointStruct pt = new PointStruct(0, 0);
            // Vertical step between rows, used for every row except the feature lines.
            int lG = 20;
            int captionWidth;

            // The value column starts at the width of this one label, measured with the font that
            // is current before the bold heading; for a width of 120, every value is drawn at X =
            // 120.
            captionWidth = (int)e.Canvas.GetTextWidth(Texts.SiMaxPackageSize);

            e.Canvas.SetBoldFont();
            e.Canvas.DrawText(pt, Texts.SiGeneral);
            e.Canvas.SetRegularFont();
            pt.Y += lG;

            e.Canvas.DrawText(pt, Texts.SiArticleNumber);
            pt.X += captionWidth;
            e.Canvas.DrawText(pt, Device.MaterialNumber.Format());
            pt.X = 0;
            pt.Y += lG;

            e.Canvas.DrawText(pt, Texts.SiSerialNumber);
            pt.X += captionWidth;
            e.Canvas.DrawText(pt, Device.SerialAddition + " - "
                              + Device.SerialNumber.Format());
            pt.X = 0;
            pt.Y += lG;

            e.Canvas.DrawText(pt, Texts.SiDeviceClass);
            pt.X += captionWidth;
            e.Canvas.DrawText(pt, Device.ClassNumber.Format());
            pt.X = 0;
            pt.Y += lG;


            // The extra step leaves a blank row between the identity block and the sensor block.
            pt.Y += lG;
            e.Canvas.DrawText(pt, Texts.SiChannelCount);
            pt.X += captionWidth;
            e.Canvas.DrawText(pt, Device.SensorInfo.ChannelCount.Format());
            pt.X = 0;
            pt.Y += lG;

            e.Canvas.DrawText(pt, Texts.SiMaxPackageSize);
            pt.X += captionWidth;
            e.Canvas.DrawText(pt, Device.SupportedPacketSize.Format());
            pt.X = 0;
            pt.Y += lG;

            e.Canvas.DrawText(pt, Texts.SiFeatures);
            pt.X += captionWidth;
            String[] sa = Device.Features.Format();
            foreach (String s in sa)
            {
                if (s != null)
                {
                    e.Canvas.DrawText(pt, s);
                    // Each non-null feature string gets its own line, advanced by the text height
                    // instead of lG; null entries take no space.
                    pt.Y += e.Canvas.GetTextHeight();
                }
            }
            pt.X = 0;
            pt.Y += lG;

            e.Canvas.SetBoldFont();
            e.Canvas.DrawText(pt, Texts.SiChannels);
            e.Canvas.SetRegularFont();
            pt.Y += lG;


            // The loop bound is ChannelCount, while channels[i] indexes Channels, so Channels must
            // hold at least that many entries.
            for (int i = 0; i < Device.SensorInfo.ChannelCount; i++)
            {
                // Channel numbers are shown starting at 1, while i starts at 0.
                e.Canvas.DrawText(pt, String.Format(Texts.MvChannel, (i + 1).Format()));
                pt.X += captionWidth;
                IList<ChannelMetaDataClass> channels = Device.SensorInfo.Channels;
                StringBuilder sb = new StringBuilder();
                sb.Append(channels[i].Name);
                sb.Append(": ");
                sb.Append(channels[i].Range.LowerValue);

                sb.Append(" ... ");

                sb.Append(channels[i].Range.UpperValue);
                sb.Append(" ");
                sb.Append(channels[i].Unit);
                sb.Append(" (");
                // Bit width is the data type size times 8; a size of 2 yields a row such as "Name:
                // low ... high unit (16 bit)".
                sb.Append(channels[i].DataType.Size() * 8);
                sb.Append(" bit)");

                e.Canvas.DrawText(pt, sb.ToString());
                pt.X = 0;
                pt.Y += lG;
            }
        }


        private void Refresh()
        {
            page.Refresh("SensorInformationPicutreBox");
        }
    }
}
