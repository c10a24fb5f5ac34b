using System;
using System.Collections.Generic;
using System.Linq;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Jobs.HcsiP;
using MelriNo.Ports;
using Xunit;

namespace MelriNo.Tests.HcsiP
{
    /// <summary>
    /// Test helper: a CAN port whose peer is a script. Received frames come from Frames in order
    /// (TimeoutException when it is empty); transmitted frames are kept in Sent.
    /// </summary>
    public class ScriptedCanPortClass : CanPortClass
    {
        public readonly Queue<Tuple<uint, byte[]>> Frames = new Queue<Tuple<uint, byte[]>>();
        public readonly List<Tuple<uint, byte[]>> Sent = new List<Tuple<uint, byte[]>>();

        public void Add(uint id, params byte[] data) { Frames.Enqueue(Tuple.Create(id, data)); }

        public override void InternalReset() { }
        protected override void InternalTransmitData(uint id, ulong data, int dlc) { Sent.Add(Tuple.Create(id, BitConverter.GetBytes(data).Take(dlc).ToArray())); }
        protected override void InternalReceiveData(out uint id, out ulong data, out int dlc)
        {
            if (Frames.Count == 0) throw new TimeoutException();
            var frame = Frames.Dequeue();
            id = frame.Item1;
            data = BitConverter.ToUInt64(frame.Item2.Concat(new byte[8]).Take(8).ToArray(), 0);
            dlc = frame.Item2.Length;
        }
        protected override ResultClass InternalSetFilter(uint fromId, uint toId) { return true; }
        protected override ResultClass InternalOpen(PortSettingsClass settings) { return true; }
        protected override void InternalClose() { }
        protected override void InternalReOpen() { }
    }

    public class HcsiPTests
    {
        private const uint Dtid = 0x0150000A;

        [Fact]
        public void TransferSendsRequestDataOnSyncAndCollectsTheReplyDataFrames()
        {
            var port = new ScriptedCanPortClass();
            port.Add(0x18FF0001, 0x01, 0x02);                                           // another node's short frame
            port.Add(0x20000000 | Dtid, 0x04, 0x11, 6, 0, 0, 0, 0, 0);                  // sync: 6 bytes
            port.Add(0x20000000 | Dtid, 0x04, 0x10, 0, 0, 8, 0, 200, 0);                // start: 8 bytes
            port.Add(0x20000000 | Dtid, 0x04, 0xC1, 1, 2, 3, 4, 5, 6);                  // 6 bytes
            port.Add(0x20000000 | Dtid, 0x04, 0x42, 7, 8, 0, 0, 0, 0);                  // 2 bytes
            var connection = new HcsiPConnectionClass(port, Dtid);

            connection.Writer.WriteUInt16(0x0102);
            connection.Transfer(HcsiPTransferMessageEnum.SectionDataToMaster, 0x0304);

            Assert.Equal(new uint[] { 0x30000000 | Dtid, 0x30000000 | Dtid }, port.Sent.Select(f => f.Item1));
            Assert.Equal(new byte[] { 0x04, 0x10, 0x04, 0x03, 2, 0, 0, 0 }, port.Sent[0].Item2);
            Assert.Equal(new byte[] { 0x04, 0x41, 0x02, 0x01, 0, 0, 0, 0 }, port.Sent[1].Item2);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, connection.Reader.ReadData(8));
        }

        [Fact]
        public void AbortFrameIsReportedAsTheDevicesError()
        {
            var port = new ScriptedCanPortClass();
            port.Add(0x20000000 | Dtid, 0x02, 0x1F, 4, 0, 0, 0, 0, 0);
            var connection = new HcsiPConnectionClass(port, Dtid);

            var e = Assert.Throws<UserException>(() => connection.Transfer(HcsiPTransferMessageEnum.DeviceState, 0));

            Assert.Contains("aborted", e.Message);
            Assert.Single(port.Sent); // the device's abort is not answered by one of ours
        }

        [Fact]
        public void BroadcastIdentifyCollectsEveryAnswer()
        {
            var port = new ScriptedCanPortClass();
            port.Add(0x20000000 | HcsiPCanIdClass.Missing, 0x8A, 0, 0, 0, 0, 0, 0, 0);
            port.Add(0x20000000 | Dtid, 0x8A, 0, 0, 0, 0, 0, 0, 0);
            var device = new DeviceClass { Connection = new HcsiPConnectionClass(port, Dtid) };
            var job = new IdentifyDeviceTestIdJobClass(device, true);

            ResultClass result = job.Execute();

            Assert.True(result, result.ErrorMessage);
            Assert.Equal(new uint[] { Dtid, HcsiPCanIdClass.Missing }, job.DeviceTestIds);
            Assert.True(job.IsDevicePresent);
            Assert.Equal(0x30000000u, port.Sent.Single().Item1);
            Assert.Equal(0x8A, port.Sent[0].Item2[0]);
        }
    }
}
