using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MelriNo;
using MelriNo.Io;
using MelriNo.Recording;
using MelriNo.Recording.Export;
using MelriNo.Recording.Export.Jobs;
using MelriNo.Recording.Import;
using MelriNo.Recording.Presentation.Pdf;
using MelriNo.Recording.View;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using Xunit;

namespace MelriNo.Tests.Recording
{
    public class RecordingTests
    {
        internal static string NewDirectory()
        {
            string dir = Path.Combine(Path.GetTempPath(), "recording_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static void Ok(ResultClass result)
        {
            Assert.True(result, result.ErrorMessage + " " + result.Details);
        }

        /// <summary>Writes a RecordingExample file (isochronous, 0.01 s per sample) into dir and loads it.</summary>
        internal static RecordingClass LoadExample(string dir, int channelCount, int recordCount, string name = "example.herf4")
        {
            PathClass path = Path.Combine(dir, name);
            RecordingExample.CreateBinaryFile(path, channelCount, recordCount, false, false);
            RecordingClass recording = new RecordingClass();
            recording.FilePath = path;
            Ok(recording.LoadFromFile());
            return recording;
        }

        private static double ExampleValue(int channel, int record, int recordCount)
        {
            return (float)(50 + 49.9 * Math.Sin(record * 77d / recordCount + channel));
        }

        private static RecordingClass Open(string path, byte[] content)
        {
            File.WriteAllBytes(path, content);
            RecordingClass recording = new RecordingClass();
            recording.FilePath = path;
            Ok(recording.LoadFromFile());
            return recording;
        }

        [Fact]
        public void ExampleFileLoadsWithChannelsValuesTimesAndRemarks()
        {
            RecordingClass recording = LoadExample(NewDirectory(), 2, 10);
            Assert.Equal(2, recording.MetaData.Common.ChannelCount);
            Assert.Equal(10, recording.MetaData.Common.RecordCount);
            Assert.Equal(ExampleValue(1, 3, 10), recording.Data.GetChannel(1).Values.GetValue(3), 4);
            Assert.Equal(0.03, recording.Data.Time.GetValue(3), 6);
            Assert.Equal("bar", recording.MetaData.GetChannel(0).Unit);
            Assert.Equal(0, recording.Remarks.Count);
            Assert.False(recording.IsModified());
        }

        [Fact]
        public void SaveThenLoadGivesTheSameRecording()
        {
            string dir = NewDirectory();
            RecordingClass recording = LoadExample(dir, 2, 10);
            RemarkClass remark = recording.Remarks.Add(2, 5);
            remark.Text = "valve opened";
            remark.ChannelOption = ChannelOptionEnum.One;
            remark.Channel = 1;
            Assert.True(recording.IsModified());
            PathClass savedPath = Path.Combine(dir, "saved.herf4");
            Ok(recording.SaveToFile(savedPath));

            RecordingClass loaded = new RecordingClass();
            loaded.FilePath = savedPath;
            Ok(loaded.LoadFromFile());
            Assert.Equal(2, loaded.MetaData.Common.ChannelCount);
            for (int channel = 0; channel < 2; channel++)
            {
                for (int record = 0; record < 10; record++)
                {
                    Assert.Equal(recording.Data.GetChannel(channel).Values.GetValue(record), loaded.Data.GetChannel(channel).Values.GetValue(record));
                }
            }
            Assert.Equal(0.09, loaded.Data.Time.GetValue(9), 6);
            Assert.Equal(1, loaded.Remarks.Count);
            Assert.Equal("valve opened", loaded.Remarks[0].Text);
            Assert.True(loaded.Remarks[0].IsSpanRemark());
            Assert.Equal(5, loaded.Remarks[0].RecordNumber2);
            Assert.Equal(1, loaded.Remarks[0].Channel);
            Assert.False(loaded.IsModified());
        }

        [Fact]
        public void V3FileOpens()
        {
            string header = "MelriNo binary recording file".PadRight(78) + "\r\n";
            string xml = "<MelriNoRecording RecordingVersion=\"HMGWIN_V02_E02\"><RecordingParameters>"
                + "<GeneralParameters ChannelCount=\"1\" RecordCount=\"3\" SampleRate=\"9\" RecordingSource=\"3\" />"
                + "<Descriptions RecordingType=\"0\" StartTime=\"2011-05-01T12:30:00\" />"
                + "<OutputParameters XAxisIndex=\"-1\" />"
                + "<Sensor SensorNumber=\"0\" Decimals=\"1\" DeviceLoRange=\"0\" DeviceHiRange=\"1000\" DeviceName=\"P1\" MeasureUnit=\"bar\" />"
                + "</RecordingParameters></MelriNoRecording>\r\n";
            List<byte> content = new List<byte>(Encoding.ASCII.GetBytes(header + xml));
            content.Add(0x1A);
            foreach (short value in new short[] { 10, 20, 30 })
            {
                content.AddRange(BitConverter.GetBytes(value));
            }
            RecordingClass recording = Open(Path.Combine(NewDirectory(), "old.herf"), content.ToArray());
            Assert.Equal(1, recording.MetaData.Common.ChannelCount);
            Assert.Equal("P1", recording.MetaData.GetChannel(0).Name);
            Assert.Equal(3.0, recording.Data.GetChannel(0).Values.GetValue(2), 6);
            Assert.Equal(0.2, recording.Data.Time.GetValue(2), 6);
        }

        [Fact]
        public void V1FileOpens()
        {
            // 80-byte header, measure block (1475 bytes, 1025 of them the comment), 12 settings
            // words, 8 channel blocks of 80 bytes, then the Int16 values channel after channel.
            byte[] content = new byte[80 + 1475 + 48 + 640 + 6];
            Encoding.ASCII.GetBytes("HMGDESK Version 97 binary Measurefile".PadRight(80)).CopyTo(content, 0);
            const int measure = 80, settings = measure + 1475, channels = settings + 48;
            int time = (36526 - 33604) * 86400 + 11 * 365 * 86400;
            BitConverter.GetBytes(time).CopyTo(content, measure + 1);
            BitConverter.GetBytes(time).CopyTo(content, measure + 5);
            BitConverter.GetBytes((short)1000).CopyTo(content, measure + 55);
            BitConverter.GetBytes(3).CopyTo(content, settings + 12);
            BitConverter.GetBytes(1).CopyTo(content, settings + 16);
            BitConverter.GetBytes(6).CopyTo(content, settings + 36);
            BitConverter.GetBytes(1).CopyTo(content, channels + 56);
            for (int i = 0; i < 3; i++)
            {
                BitConverter.GetBytes((short)(10 * (i + 1))).CopyTo(content, channels + 640 + 2 * i);
            }
            RecordingClass recording = Open(Path.Combine(NewDirectory(), "old.hmg"), content);
            Assert.Equal(1, recording.MetaData.Common.ChannelCount);
            Assert.Equal(3, recording.MetaData.Common.RecordCount);
            Assert.Equal(2.0, recording.Data.GetChannel(0).Values.GetValue(1), 6);
            Assert.Equal(0.2, recording.Data.Time.GetValue(2), 6);
        }

        [Fact]
        public void TdmsExportReadsBack()
        {
            string dir = NewDirectory();
            RecordingClass recording = LoadExample(dir, 1, 10);
            recording.MetaData.GetChannel(0).Name = "Temperatur °C";
            ExportSettingsClass settings = new ExportSettingsClass();
            settings.DataFormat = DataFormatEnum.TDMS;
            settings.Path = Path.Combine(dir, "out.tdms");
            new ExportClass(settings, recording.ViewManager.CreateView()).Export();

            // Each segment: "TDSm", table of contents, version, next segment and raw data offsets.
            List<double[]> rawData = new List<double[]>();
            using (BinaryReader reader = new BinaryReader(File.OpenRead(settings.Path)))
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    long start = reader.BaseStream.Position;
                    Assert.Equal(0x6D534454u, reader.ReadUInt32());
                    reader.ReadUInt32();
                    Assert.Equal(4712u, reader.ReadUInt32());
                    long next = (long)reader.ReadUInt64();
                    long raw = (long)reader.ReadUInt64();
                    reader.BaseStream.Position = start + 28 + raw;
                    if (next > raw)
                    {
                        rawData.Add(Enumerable.Range(0, (int)(next - raw) / 8).Select(i => reader.ReadDouble()).ToArray());
                    }
                    reader.BaseStream.Position = start + 28 + next;
                }
            }
            // The channel's object path is written with its length in UTF-8 bytes, and its raw data
            // index with its length of 20 bytes.
            byte[] path = Encoding.UTF8.GetBytes("/'example'/'" + recording.MetaData.GetChannel(0).Caption + "'");
            string latin1 = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(settings.Path));
            Assert.Contains(Encoding.GetEncoding(28591).GetString(BitConverter.GetBytes(path.Length).Concat(path).Concat(BitConverter.GetBytes(20)).ToArray()), latin1);
            Assert.Equal(2, rawData.Count);   // the time channel, then the values channel
            Assert.Equal(0.05, rawData[0][5], 6);
            Assert.Equal(Math.Round(ExampleValue(0, 7, 10), 1), rawData[1][7], 6);

            // A zoomed view: the waveform starts at the time of the first exported record.
            RecordingViewClass zoomed = recording.ViewManager.CreateView();
            zoomed.Time.CurrentRange = new RangeStruct(0.03, 0.08);
            new ExportClass(settings, zoomed).Export();
            latin1 = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(settings.Path));
            int offset = latin1.IndexOf("wf_start_offset", StringComparison.Ordinal) + "wf_start_offset".Length + 4;   // after the type
            double waveformStart = BitConverter.ToDouble(File.ReadAllBytes(settings.Path), offset);
            Assert.True(waveformStart > 0);
            Assert.Equal(recording.Data.Time.GetValue(zoomed.Common.CurrentFirstRecord), waveformStart, 6);
        }

        [Fact]
        public void RemarkIsAddedMovedAndDeleted()
        {
            RecordingClass recording = LoadExample(NewDirectory(), 2, 10);
            RemarksViewClass display = recording.ViewManager.SelectedView.Remarks;
            RemarkClass first = recording.Remarks.Add(6);
            RemarkClass second = recording.Remarks.Add(3);
            display.SetDisplay(1, RemarkDisplayEnum.Text);
            Assert.Equal(1, recording.Remarks.GetIndex(0));   // ordered by record number

            first.RecordNumber1 = 1;
            recording.Remarks.Update(0);
            Assert.Equal(0, recording.Remarks.GetIndex(0));

            recording.Remarks.Delete(first);
            Assert.Equal(1, recording.Remarks.Count);
            Assert.Same(second, recording.Remarks[0]);
            Assert.Equal(RemarkDisplayEnum.Text, display.GetDisplay(0));   // display bits follow
        }

        [Fact]
        public void ExtractTakesTheVisibleRangeAndChannelsWithTheirRemarks()
        {
            RecordingClass recording = LoadExample(NewDirectory(), 2, 100);
            RecordingViewClass view = recording.ViewManager.SelectedView;
            recording.Remarks.Add(50).Text = "inside";
            recording.Remarks.Add(10).Text = "outside";
            view.ZoomX(0.4, 0.6);
            view.GetChannel(0).IsVisible = false;

            RecordingClass part = view.ExtractRecording();

            Assert.Equal(new[] { 1, 21 }, new[] { part.MetaData.Common.ChannelCount, part.MetaData.Common.RecordCount });   // 0.40 s to 0.60 s
            Assert.Equal(recording.MetaData.GetChannel(1).Name, part.MetaData.GetChannel(0).Name);
            Assert.Equal(recording.Data.GetChannel(1).Values.GetValue(40), part.Data.GetChannel(0).Values.GetValue(0));
            Assert.Equal(recording.Data.GetChannel(1).Values.GetValue(60), part.Data.GetChannel(0).Values.GetValue(20));
            Assert.Equal(new object[] { 1, "inside", 10 }, new object[] { part.Remarks.Count, part.Remarks[0].Text, part.Remarks[0].RecordNumber1 });
        }

        [Fact]
        public void ChannelIsDeletedWithItsRemarks()
        {
            RecordingClass recording = LoadExample(NewDirectory(), 3, 10);
            RemarkClass onDeleted = recording.Remarks.Add(2);
            onDeleted.ChannelOption = ChannelOptionEnum.One;
            onDeleted.Channel = 1;
            RemarkClass onLast = recording.Remarks.Add(4);
            onLast.ChannelOption = ChannelOptionEnum.One;
            onLast.Channel = 2;

            recording.DeleteChannels(new List<int> { 1 });
            Assert.Equal(2, recording.MetaData.Common.ChannelCount);
            Assert.Equal(ExampleValue(2, 5, 10), recording.Data.GetChannel(1).Values.GetValue(5), 4);
            Assert.Equal(1, recording.Remarks.Count);
            Assert.Equal(1, recording.Remarks[0].Channel);
            Assert.Equal(2, recording.ViewManager.SelectedView.YSeries().Count());
        }

        [Fact]
        public void GraphicDrawsGraphAxesAndLegendOnAPdfCanvas()
        {
            string dir = NewDirectory();
            RecordingClass recording = LoadExample(dir, 2, 200);
            string path = Path.Combine(dir, "graphic.pdf");
            StringWriter console = new StringWriter();
            TextWriter oldConsole = Console.Out;
            Console.SetOut(console);   // Paint reports its exceptions only on the console
            try
            {
                using (ComponentPro.Pdf.PdfDocument document = new ComponentPro.Pdf.PdfDocument())
                {
                    ComponentPro.Pdf.PdfPage page = document.Pages.Add();
                    System.Drawing.Font font = new System.Drawing.Font("Arial", 8f);
                    MelriNo.Pdf.PdfCanvasClass graph = new MelriNo.Pdf.PdfCanvasClass(page.Graphics, font, new System.Drawing.Size(500, 300), 20, 20);
                    MelriNo.Pdf.PdfCanvasClass legend = new MelriNo.Pdf.PdfCanvasClass(page.Graphics, font, new System.Drawing.Size(500, 100), 20, 340);
                    new PdfGraphicClass(graph, legend, recording.ViewManager.SelectedView, null).DrawGraphic();
                    document.Save(path);
                }
            }
            finally
            {
                Console.SetOut(oldConsole);
            }
            Assert.Equal("", console.ToString());
            List<COperator> operators = ContentReader.ReadContent(PdfReader.Open(path, PdfDocumentOpenMode.ReadOnly).Pages[0]).OfType<COperator>().ToList();
            List<string> texts = operators.SelectMany(o => o.Operands.OfType<CString>()).Select(t => t.Value).ToList();
            Assert.Contains(texts, t => t.Contains(recording.MetaData.GetChannel(1).Name));   // legend
            Assert.True(operators.Count(o => o.Name == "l") > 2 * 199, "lines: " + operators.Count(o => o.Name == "l"));   // both curves
        }
    }
}
