/*
 * Presents a CAN port as a byte stream. Outgoing bytes are packed up to eight per frame and sent
 * under one fixed identifier. Incoming frames with the other identifier are unpacked into a byte
 * queue, which reads and UnreadBytes drain. Opening, closing, reopening and the timeout are
 * delegated to the wrapped CanPortClass.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace MelriNo.Ports
{
    public class SerialCanPortClass : SerialPortClass
    {
        const uint MasterToSlaveId = 0x23FFFFFF;       // An identifier of MasterToSlave message
        const uint SlaveToMasterId = 0x27FFFFFF;       // An identifier of SlaveToMaster message     

        public CanPortClass CanPort { get; private set; }

        Queue<byte> receiveQueue = new Queue<byte>();



        public SerialCanPortClass(CanPortClass canPort)
        {
            CanPort = canPort;
        }

        protected override void InternalTransmitData(byte[] data, int offset, int count)
        {
            while (count > 0)
            {
                ulong u64 = 0;
                int dataLength = 0;
                // Byte i lands in bits 8i to 8i+7, so bytes 01 02 03 pack to 0x030201 with length
                // 3, and ten bytes become frames of 8 and 2.
                for (int i = 0; i < 8; i++)
                {
                    if (count > 0)
                    {
                        ulong component = data[offset + i];
                        component <<= (8 * i);
                        u64 += component;
                        dataLength++;
                        count--;
                    }
                    else break;
                }
                // Advancing by 8 after a short last frame does no harm, because count is then zero
                // and the loop ends.
                offset += 8;
                CanPort.TransmitData(MasterToSlaveId, u64, dataLength);
            }
        }

        public override double ByteTime => 0;

        public override int UnreadBytes
        {
            get
            {
                // Only an empty queue triggers a receive, so polling does not pull a new frame
                // while bytes are still pending.
                if (receiveQueue.Count == 0)
                {
                    ReadMessage();
                }
                return receiveQueue.Count;
            }
        }

        private void ReadMessage()
        {
            // A timeout is swallowed and leaves the queue as it was, so UnreadBytes then reports
            // 0.
            try
            {
                CanPort.ReceiveData(SlaveToMasterId, out ulong u64, out int dataLength);
                for (int i = 0; i < dataLength; i++)
                {
                    // Byte i is taken from bit offset 8i, the same order the transmit path packs.
                    byte b = (byte)BitCoding.Get(u64, i * 8, 8);
                    receiveQueue.Enqueue(b);
                }
            }
            catch (TimeoutException exception) { }
        }

        public override int ReadWriteTimeout { get => CanPort.ReadWriteTimeout; set => CanPort.ReadWriteTimeout = value; }

        protected override int InternalReceiveData(byte[] data, int offset, int count)
        {
            int readCount = 0;
            if (receiveQueue.Count > 0)
            {
                while (count > 0 && receiveQueue.Count > 0)
                {
                    data[offset + readCount] = receiveQueue.Dequeue();
                    readCount++;
                    count--;
                }
            }
            // Queued bytes are used first, and at most one new frame is fetched per call: with 3
            // bytes queued, a 5-byte request takes those 3 and then up to 2 from the next frame.
            if (count > 0)
            {
                ReadMessage();
                if (receiveQueue.Count > 0)
                {
                    while (count > 0 && receiveQueue.Count > 0)
                    {
                        data[offset + readCount] = receiveQueue.Dequeue();
                        readCount++;
                        count--;
                    }
                }
            }
            // ReadMessage swallows the timeout for UnreadBytes; here no byte means no frame came
            // in time, so ReceiveData gets the timeout instead of asking again forever.
            if (readCount == 0 && count > 0) throw new TimeoutException();
            return readCount;
        }
        public override void DiscardAll()
        {
            receiveQueue.Clear();
            // Clears both the local queue and the CAN port, so stale bytes from neither side
            // survive.
            CanPort.InternalReset();
        }

        protected override ResultClass InternalOpen(PortSettingsClass settings)
        {
            ResultClass result = CanPort.Open(settings);
            return result;
        }

        protected override void InternalClose()
        {
            CanPort.Close();
        }

        protected override void InternalReOpen()
        {
            CanPort.ReOpen();
        }
    }
}
