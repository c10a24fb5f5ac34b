// Tests of HmgWin's device jobs (issue 11) through the dialogs' own code against a scripted byte peer.
using System;
using System.Windows.Forms;

using MelriNo.Document.Forms;
using MelriNo.Hmg4k.Connection;
using MelriNo.Hmg4k.Device;
using MelriNo.Hmg4k.Device.Forms;
using MelriNo.Hmg4k.Device.OnlineRecording;
using MelriNo.Hmg4k.Jobs;
using MelriNo.Io;
using MelriNo.Recording;
using Xunit;

namespace MelriNo.Tests.Hmg4k
{
    public class DeviceJobsTests
    {
        /// <summary>
        /// Answers by request: two channels, their values, the recording settings, prepare/start,
        /// and polls that deliver one record each for the first five polls (A1 = n, A2 = 10 n) and
        /// finish on the stop command.
        /// </summary>
        private class RecordingPeer : ScriptedPeerClass
        {
            public Hmg4kDeviceClass Device;
            private int sent;

            protected override void InternalTransmitData(byte[] data, int offset, int count)
            {
                var content = (ContentTypeEnum)BitConverter.ToInt32(data, offset + 8);
                int argument = count >= 28 ? BitConverter.ToInt32(data, offset + 20) : 0;
                switch (content)
                {
                    case ContentTypeEnum.MeasurementChannelInformationsToMaster:
                        Reply(content, w =>
                        {
                            w.WriteStartElement("MeasurementChannelInformations");
                            w.WriteInt32(2);
                            foreach (string name in new[] { "Pressure", "Flow" })
                            {
                                w.WriteString(name == "Pressure" ? "A1" : "A2", StringStreamingEnum.L1SizeTrimNul, 7);
                                w.WriteString(name, StringStreamingEnum.L1SizeTrimNul, 31);
                                w.WriteDouble(0);
                                w.WriteDouble(400);
                                w.WriteInt32(1);
                                w.WriteString("bar", StringStreamingEnum.L1SizeTrimNul, 13);
                            }
                            w.WriteEndElement(true);
                        });
                        break;
                    case ContentTypeEnum.MeasurmentValuesToMaster:
                        Reply(content, w =>
                        {
                            w.WriteInt32(2);
                            w.WriteInt32(0);
                            for (int i = 0; i < 2; i++) { w.WriteUInt32(0); w.WriteSingle(7); w.WriteSingle(7); }
                        });
                        break;
                    case ContentTypeEnum.RecordingConfigurationToMaster:
                        Reply(content, Device.RecordingConfiguration.WriteToBuffer);
                        break;
                    case ContentTypeEnum.StartOnlineRecording:
                        Reply(content, w =>
                        {
                            if (argument == 0) { w.WriteInt32(1); return; }
                            w.WriteUInt32(0);       // state key
                            w.WriteInt32(100);      // ticks per sample: 10 ms
                            w.WriteInt32(1000);     // max record count
                        });
                        break;
                    case ContentTypeEnum.OnlineRecording:
                        bool stop = argument == (int)RecordingCommandEnum.Stop;
                        bool record = !stop && sent < 5;
                        if (record) sent++;
                        int n = sent;
                        Reply(content, w =>
                        {
                            w.WriteUInt32(stop ? 4u : 3u);
                            w.WriteDouble(n * 0.01);
                            w.WriteInt32(record ? 1 : 0);
                            if (record) { w.WriteInt32(0); w.WriteInt32(n); w.WriteInt32(0); }
                            w.WriteSingle(n);
                            w.WriteSingle(10 * n);
                        });
                        break;
                }
                base.InternalTransmitData(data, offset, count);
            }
        }

        private static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
        }

        [Fact]
        public void OnlineRecordingStartedAndStoppedFromTheDialogReachesTheDocumentManager()
        {
            var device = new Hmg4kDeviceClass();
            var peer = new RecordingPeer { Device = device };
            device.Connection = new BpConnectionClass(peer);
            device.RecordingConfiguration.RecordingMode = MelriNo.Hmg4k.Device.Configurations.RecordingConfigurationClass.RmSingleCurve;
            device.RecordingConfiguration.CurveSampleRate = 1;
            device.RecordingConfiguration.FolderName = "Rec";
            device.RecordingConfiguration.FileName = "Test";
            Assert.True(new ReceiveExtendedMeasurementValuesJobClass(device).Execute());
            var documents = new FormsDocumentManagerClass((path, mode) => null, true);
            peer.Launcher.Start();
            var dialog = new MeasurementValuesDialogClass("HmgWin", "Device11.MeasurementValues", device, null, documents);
            try
            {
                dialog.Show();
                dialog.StartRecording();
                WaitFor(() => dialog.OnlineRecording?.MetaData?.Common?.RecordCount == 5);
                dialog.StopRecording();
                WaitFor(() => documents.OpenDocuments.Count == 1);

                var recording = Assert.IsAssignableFrom<RecordingClass>(Assert.Single(documents.OpenDocuments));
                Assert.Equal(RecordingStateEnum.Finished, ((OnlineRecordingClass)recording).State);
                Assert.Equal(2, recording.MetaData.Common.ChannelCount);
                Assert.Equal(5, recording.MetaData.Common.RecordCount);
                for (int i = 0; i < 5; i++)
                {
                    Assert.Equal(i + 1.0, recording.Data.GetChannel(0).Values.GetValue(i));
                    Assert.Equal(10 * (i + 1.0), recording.Data.GetChannel(1).Values.GetValue(i));
                }
            }
            finally
            {
                dialog.Close();
                peer.Launcher.Stop();
            }
        }
    }
}
