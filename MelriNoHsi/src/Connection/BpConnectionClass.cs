/*
 * Runs a framed request/answer protocol over a serial port with one addressed device. Callers fill
 * transmitBuffer and call Prepare to set the device address, message number and timeout. They then
 * call Transfer for a single frame, TransmitMultipacket or ReceiveMultipacket for data split into
 * offset-tagged packets, or the public ReceiveMessage to take one frame without sending anything.
 * Each frame is STX 0x02, a length byte, the address, the message number, the data, a one-byte
 * checksum and ETX 0x03, built and parsed in one shared 256-byte scratch buffer. Send and receive
 * steps store failures in transmitError and receiveError instead of throwing, and each public
 * operation ends in HandleErrors, which turns the first stored error into a UserException.
 */
using System;
using System.Threading;
using MelriNo.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Io;
using MelriNo.Ports;

namespace MelriNo.Hsi.Connection
{
    //------------------------------------------------------------------------------------------------------------
    //  BpConnectionClass
    //------------------------------------------------------------------------------------------------------------
    public sealed class BpConnectionClass : ConnectionClass
    {
        //-Local Data -----------------------------------------------------------------------------------------------
        private MessageNumberEnum messageNumber;
        /// <summary>
        /// Address from the last Prepare call, sent in every frame header. An answer must carry it
        /// or '*', and on the Transfer path a first frame carrying it is taken as the echo of the
        /// sent frame.
        /// </summary>
        private char deviceAddress;
        private SerialPortClass serialPort;
        /// <summary>
        /// Outcome codes kept in receiveError and transmitError. Their names also serve as trace
        /// labels and are appended to the message of a failed receive.
        /// </summary>
        private enum ErrorEnum 
        { 
            None,
            TransmitTimeout,
            ResponseTimeout,
            StxError,
            EtxError,
            ReceiveTimeout,
            ChecksumError,
            SizeError,
            AdressError,
            NumberError,
            EchoError,
            ApplicationAborted,
            UnexpectedException,
            NotAcknowledged,
            InvalidAcknowledgeSize,
            InsufficientData       
        };
        private ErrorEnum receiveError;
        private ErrorEnum transmitError;
        /// <summary>
        /// Exception caught by the last failing send or receive, passed by HandleErrors as the
        /// inner exception.
        /// </summary>
        private Exception unexpectedException;
        /// <summary>
        /// Byte count of the last frame sent, which is the data size plus 6. The Transfer receive
        /// path uses it to wait for the echo and to check the echo's size.
        /// </summary>
        private int transmittedSize;
        /// <summary>
        /// Fraction of the current operation done, from 0 to 1, read through ProgressValue.
        /// </summary>
        private float progressValue;

        /// <summary>
        /// When false, multipacket sends skip packets whose bytes all equal EmptyState. Multipacket
        /// receives then treat an empty answer as a full packet of EmptyState.
        /// </summary>
        public bool TransferEmptyData { get; set; } = true;

        public byte EmptyState { get; set; } = 0xff;

        private TimeSpan defaultResponseTimeout = TimeSpan.FromSeconds(2);
        /// <summary>
        /// Scratch buffer shared by every send and receive path and by the traces. All methods
        /// overwrite it, so calls on one instance must not overlap.
        /// </summary>
        private byte[] buffer = new byte[256];

        //-Construction --------------------------------------------------------------------------------------------
        public BpConnectionClass(SerialPortClass serialPort)
        {
            this.serialPort = serialPort;
            receiveBuffer = new BufferClass(256);
            transmitBuffer = new BufferClass(256);
        }

        /// <summary>
        /// Largest data chunk per multipacket packet, taken from the device in Prepare.
        /// </summary>
        public int SupportedPacketSize { get; set; }

        public TimeSpan DefaultResponseTimeout
        {
            get
            {
                return defaultResponseTimeout;
            }
            set
            {
                defaultResponseTimeout = value;
            }
        }

        public void Prepare(DeviceClass device, MessageNumberEnum messageNumber)
        {
            Prepare(device, messageNumber, DefaultResponseTimeout);
        }

        public void Prepare(DeviceClass device, MessageNumberEnum messageNumber, TimeSpan responseTimeout)
        {
            receiveBuffer.Clear();
            transmitBuffer.Clear();
            this.deviceAddress = device.Address;
            SupportedPacketSize = device.SupportedPacketSize;
            // Out-of-range sizes fall back to 240, so 0 or 300 becomes 240. 240 data bytes plus
            // the 4-byte offset and 6 framing bytes make 250, which fits the 256-byte buffer.
            if (SupportedPacketSize <= 0 || SupportedPacketSize > 240) SupportedPacketSize = 240;
            this.messageNumber = messageNumber;
            // Bounds the wait for the STX of each incoming frame.
            ResponseTimeout = responseTimeout;
        }

        public override PortClass Port
        {
            get
            {
                return serialPort;
            }
        }

        //-Functions -----------------------------------------------------------------------------------------------
        private void WaitForBytes(int count)
        {
            int sleepTime;
            // Sleeps ByteTime × count × 1000 whole milliseconds, at least 1. For example, ByteTime
            // 0.001 and 7 bytes give 7 ms.
            sleepTime = (int)(serialPort.ByteTime * count *1000);
            if (sleepTime < 1) sleepTime = 1;
            Thread.Sleep(sleepTime);
        }

        /// <summary>
        /// Builds one frame from all unread bytes of reader and sends it. Failures go to
        /// transmitError rather than being thrown, except a pending abort, which throws before
        /// anything is sent.
        /// </summary>
        private void TransmitMessage(BufferReaderClass reader)
        {
            if (HasAbortRequest()) throw new UserException(Texts.MsgUserAbort);

            transmitError = ErrorEnum.None;
            int messageSize = reader.UnreadBytes;
            byte sum = 0;
            // Layout is STX, length (data + 2), address, number, data, checksum, ETX. The checksum
            // covers length through data.
            buffer[0] = 0x02;
            buffer[1] = (byte)(messageSize + 2);
            sum += buffer[1];
            buffer[2] = (byte)deviceAddress;
            sum += buffer[2];
            buffer[3] = (byte)messageNumber;
            sum += buffer[3];
            int index = 4;
            for (int i = 0; i < messageSize; i++)
            {
                byte b = reader.ReadByte();
                buffer[index] = b;
                sum += b;
                index++;
            }
            // The checksum is the complement of the byte sum, so sum plus checksum is 0xFF. For
            // example, length 3, address 0x41, number 5 and data 0x10 sum to 0x59, giving checksum
            // 0xA6. The frame must fit the 256-byte buffer, so the data may be at most 250 bytes.
            buffer[index] = (byte)~sum;
            buffer[index + 1] = 0x03;
            // Six framing bytes surround the data; the receive side compares this total with the
            // echo's size.
            transmittedSize = messageSize + 6;
            try
            {
                serialPort.TransmitData(buffer, 0, transmittedSize);
            }
            catch (TimeoutException)
            {
                transmitError = ErrorEnum.TransmitTimeout;
            }
            catch (Exception ex)
            {
                unexpectedException = ex;
                transmitError = ErrorEnum.UnexpectedException;
            }
            if (transmitError == ErrorEnum.None)
            {
                tracer.Trace("Transmit", buffer, transmittedSize);
            }
            else
            {
                tracer.Trace(transmitError.ToString(), buffer, transmittedSize);
            }
        }

        /// <summary>
        /// Reads frames until the device's answer arrives. A first frame with this device's address
        /// is taken as the echo of the sent frame and skipped. The next frame, which must carry '*'
        /// as its address, is the answer whose data goes to writer. Any error ends the loop and is
        /// stored in receiveError.
        /// </summary>
        private void ReceiveMessage(BufferWriterClass writer, int minDataSize)
        {
            if (HasAbortRequest()) throw new UserException(Texts.MsgUserAbort);

            receiveError = ErrorEnum.None;
            int dataSize = 0;
            int receiveSize = 0;
            int echoCount = 0;
            bool sizeOk;

            do
            {
                sizeOk = false;
                byte calcSum = 0;
                receiveError = ErrorEnum.None;
                // Each frame, echo or answer, gets its own ResponseTimeout for its STX to arrive.
                DateTime endTime = DateTime.Now + ResponseTimeout;

                // Wait until Stx received
                WaitForBytes(transmittedSize);
                // Before the hunt the thread sleeps for the byte time of the sent frame. Bytes
                // before STX are traced and dropped, and after more than 300 bytes without STX the
                // hunt ends with StxError.
                int ignoreCount = 0;
                while (true)
                {
                    if (HasAbortRequest())
                    {
                        receiveError = ErrorEnum.ApplicationAborted;
                        break;
                    }
                    if (DateTime.Now > endTime)
                    {
                        receiveError = ErrorEnum.ResponseTimeout;
                        break;
                    }
                    if (ignoreCount > 300)
                    {
                        receiveError = ErrorEnum.StxError;
                        break;
                    }
                    if (serialPort.UnreadBytes > 0)
                    {
                        serialPort.ReceiveData(buffer, 0, 1);
                        ignoreCount++;
                        if (buffer[0] == 0x02) break;
                        tracer.Trace("Ignored", buffer, 1);
                    }
                    else
                    {
                        Thread.Sleep(1);
                    }
                }

                // receiveSize tracks how many buffer bytes the trace shows, including on failure.
                receiveSize = 1;
                if (receiveError != ErrorEnum.None) break;

                try
                {
                    serialPort.ReceiveData(buffer, 1, 3);
                    receiveSize = 4;
                }
                catch (TimeoutException)
                {
                    receiveError = ErrorEnum.ReceiveTimeout;
                    break;
                }
                catch (Exception ex)
                {
                    unexpectedException = ex;
                    receiveError = ErrorEnum.UnexpectedException;
                    break;
                }
                // The length byte is data + 2, so the whole frame is length + 4. For example,
                // length 3 means 1 data byte and a 7-byte frame.
                calcSum += buffer[1];
                int messageSize = buffer[1];
                dataSize = messageSize - 2;
                int totalSize = messageSize + 4;

                calcSum += buffer[2];
                char messageAdress = (char)buffer[2];
                // '*' marks the answer and skips the address checks. This device's address is
                // accepted once, and only when the frame is as long as the sent one, as the echo;
                // sizeOk then repeats the loop for the answer. Any other address, or a second
                // frame with this address, ends with an error.
                if (messageAdress != '*')
                {
                    if (messageAdress == deviceAddress)
                    {
                        if (echoCount > 0 || totalSize != transmittedSize)
                        {
                            receiveError = ErrorEnum.EchoError;
                            break;
                        }
                        sizeOk = true;
                        echoCount++;
                    }
                    else
                    {
                        receiveError = ErrorEnum.AdressError;
                        break;
                    }
                }

                byte number = (byte)messageNumber;
                if (number != buffer[3])
                {
                    receiveError = ErrorEnum.NumberError;
                    break;
                }
                calcSum += buffer[3];

                // Rejects a length byte under 2 and frames over 255 bytes, so the next read of
                // messageSize bytes stays within the buffer.
                if ((dataSize < 0) || (totalSize > 255))
                {
                    receiveError = ErrorEnum.SizeError;
                    break;
                }
                try
                {
                    // The data, checksum and ETX together are messageSize bytes.
                    serialPort.ReceiveData(buffer, 4, messageSize);
                    receiveSize = 4 + messageSize;
                }
                catch (TimeoutException)
                {
                    receiveError = ErrorEnum.ReceiveTimeout;
                    break;
                }
                catch (Exception ex)
                {
                    unexpectedException = ex;
                    receiveError = ErrorEnum.UnexpectedException;
                    break;
                }
                // Adds the data and the checksum byte (messageSize - 1 bytes) to the three header
                // bytes already summed; a valid frame totals 0xFF.
                for (int i = 0; i < messageSize - 1; i++)
                {
                    calcSum += buffer[4 + i];
                }
                if (calcSum != 0xff)
                {
                    receiveError = ErrorEnum.ChecksumError;
                    break;
                }

                if (buffer[totalSize - 1] != 0x03)
                {
                    receiveError = ErrorEnum.EtxError;
                    break;
                }
                if (sizeOk) tracer.Trace("Echo    ", buffer, receiveSize);
            } while (sizeOk);   // true means: this was the echo of the transmitted data, the answer follows

            // Only a valid answer is checked here; its data count must reach minDataSize.
            if (receiveError == ErrorEnum.None && dataSize < minDataSize)
            {
                receiveError = ErrorEnum.InsufficientData;
            }

            if (receiveError == ErrorEnum.None)
            {
                tracer.Trace("Receive ", buffer, receiveSize);
                // Only the data bytes, from index 4, reach the writer; header, checksum and ETX
                // stay out.
                writer.WriteData(buffer, 4, dataSize);
            }
            else
            {
                tracer.Trace(receiveError.ToString(), buffer, receiveSize);
            }
        }

        /// <summary>
        /// Takes one frame without sending anything first, so no echo is expected. The answer's
        /// data goes into receiveBuffer, rewound for reading, and any error is thrown by
        /// HandleErrors.
        /// </summary>
        public void ReceiveMessage(int minDataSize)
        {
            // transmitError is reset below so HandleErrors judges only this receive.
            PrepareTransfer();
            BufferWriterClass writer = receiveBuffer.Writer;
            transmitError = ErrorEnum.None;

                receiveError = ErrorEnum.None;
                int dataSize = 0;
                int receiveSize = 0;
                byte calcSum = 0;

                receiveError = ErrorEnum.None;
                DateTime endTime = DateTime.UtcNow + ResponseTimeout;

                // Wait until Stx received
                int ignoreCount = 0;
                while (true)
                {
                    if (HasAbortRequest())
                    {
                        receiveError = ErrorEnum.ApplicationAborted;
                        break;
                    }
                    if (DateTime.UtcNow > endTime)
                    {
                        receiveError = ErrorEnum.ResponseTimeout;
                        break;
                    }
                    if (ignoreCount > 300)
                    {
                        receiveError = ErrorEnum.StxError;
                        break;
                    }
                    if (serialPort.UnreadBytes > 0)
                    {
                        serialPort.ReceiveData(buffer, 0, 1);
                        ignoreCount++;
                        if (buffer[0] == 0x02) break;
                        tracer.Trace("Ignored", buffer, 1);
                    }
                    else
                    {
                        Thread.Sleep(1);
                    }
                }

                receiveSize = 1;
            // Runs once; each break jumps to the common error and trace handling below.
            do
            {
                if (receiveError != ErrorEnum.None) break;

                try
                {
                    serialPort.ReceiveData(buffer, 1, 1);
                    receiveSize = 2;
                }
                catch (TimeoutException)
                {
                    receiveError = ErrorEnum.ReceiveTimeout;
                    break;
                }
                catch (Exception ex)
                {
                    unexpectedException = ex;
                    receiveError = ErrorEnum.UnexpectedException;
                    break;
                }
                calcSum += buffer[1];
                int messageSize = buffer[1];
                dataSize = messageSize - 2;
                // The length byte is read alone, then the rest: address, number, data, checksum
                // and ETX, which is length + 2 bytes. For example, length 4 gives 2 data bytes and
                // 6 more bytes.
                int restSize = messageSize + 2;

                if ((dataSize < 0) || (2 + restSize > 255))
                {
                    receiveError = ErrorEnum.SizeError;
                    break;
                }

                try
                {
                    serialPort.ReceiveData(buffer, 2, restSize);
                    receiveSize += restSize;
                }
                catch (TimeoutException)
                {
                    receiveError = ErrorEnum.ReceiveTimeout;
                    break;
                }
                catch (Exception ex)
                {
                    unexpectedException = ex;
                    receiveError = ErrorEnum.UnexpectedException;
                    break;
                }

                calcSum += buffer[2];
                char messageAdress = (char)buffer[2];
                // Unlike the Transfer path, a frame with this device's address is accepted as the
                // answer, as is one with '*'.
                if (messageAdress != '*')
                {
                    if (messageAdress != deviceAddress)
                    {
                        receiveError = ErrorEnum.AdressError;
                        break;
                    }
                }

                byte number = (byte)messageNumber;
                if (number != buffer[3])
                {
                    receiveError = ErrorEnum.NumberError;
                    break;
                }
                calcSum += buffer[3];

                if ((dataSize < 0) || (receiveSize > 255))
                {
                    receiveError = ErrorEnum.SizeError;
                    break;
                }

                for (int i = 0; i < messageSize - 1; i++)
                {
                    calcSum += buffer[4 + i];
                }
                if (calcSum != 0xff)
                {
                    receiveError = ErrorEnum.ChecksumError;
                    break;
                }

                // receiveSize is length + 4 here, so the last byte read must be ETX.
                if (buffer[receiveSize - 1] != 0x03)
                {
                    receiveError = ErrorEnum.EtxError;
                    break;
                }
            } while (false);

            if (receiveError == ErrorEnum.None && dataSize < minDataSize)
            {
                receiveError = ErrorEnum.InsufficientData;
            }

            if (receiveError == ErrorEnum.None)
            {
                tracer.Trace("Receive ", buffer, receiveSize);
                writer.WriteData(buffer, 4, dataSize);
                receiveBuffer.ResetPosition();
            }
            else
            {
                tracer.Trace(receiveError.ToString(), buffer, receiveSize);
            }
            HandleErrors();
        }

        /// <summary>
        /// Common start of each public transfer: throws on a pending abort, drops stale port input,
        /// rewinds transmitBuffer so its whole content is sent, and empties receiveBuffer.
        /// </summary>
        private void PrepareTransfer()
        {
            if (HasAbortRequest()) throw new UserException(Texts.MsgUserAbort);
            serialPort.DiscardAll();
            transmitBuffer.ResetPosition();
            receiveBuffer.Clear();
        }

        /// <summary>
        /// Throws for the first stored error in this order: transmit failure, unexpected receive
        /// exception, response timeout, abort, then any other receive error with its name appended.
        /// Returns only when both fields are None.
        /// </summary>
        private void HandleErrors()
        {
            if (transmitError == ErrorEnum.UnexpectedException)
            {
                throw new UserException(Texts.TransmitErrUnknown, unexpectedException);
            }
            if (transmitError != ErrorEnum.None)
            {
                throw new UserException(Texts.TransmitErrTimeoutDeviceNotAvailable);
            }
            if (receiveError == ErrorEnum.UnexpectedException)
            {
                throw new UserException(Texts.ReceiveErrUnexpected, unexpectedException);
            }
            if (receiveError == ErrorEnum.ResponseTimeout)
            {
                throw new UserException(Texts.ReceiveErrTimeout);
            }
            if (receiveError == ErrorEnum.ApplicationAborted)
            {
                throw new UserException(Texts.MsgUserAbort);
            }
            if (receiveError != ErrorEnum.None)
            {
                throw new UserException(Texts.ReceiveErrNoValidAnswer + receiveError.ToString());
            }
        }

        /// <summary>
        /// Sends transmitBuffer as one frame and reads the answer's data into receiveBuffer,
        /// rewound for the caller. The receive is skipped after a failed send. minReceiveSize is
        /// the fewest data bytes the answer must bring.
        /// </summary>
        public void Transfer(int minReceiveSize = 0)
        {
            PrepareTransfer();
            progressValue = 0;
            TransmitMessage(transmitBuffer.Reader);
            if (transmitError == ErrorEnum.None)
            {
                ReceiveMessage(receiveBuffer.Writer, minReceiveSize);
            }
            progressValue = 1;
            receiveBuffer.ResetPosition();

            HandleErrors();
        }
        
        /// <summary>
        /// Sends transmitBuffer in packets of up to SupportedPacketSize bytes, each prefixed by its
        /// Int32 offset, and expects a one-byte answer per packet. The loop ends after a packet of
        /// length 0, so a closing offset-only packet follows the data. For example, 500 bytes with
        /// size 240 give packets of 240, 240, 20 and 0 bytes at offsets 0, 240, 480 and 500.
        /// </summary>
        public void TransmitMultipacket()
        {
            BufferClass packetBuffer = new BufferClass(256);
            PrepareTransfer();
            int totalSize = transmitBuffer.Length;
            int writeIndex = 0;
            int length;
            int remainingSize = totalSize;
            progressValue = 0;
            do
            {
                length = remainingSize;
                if (length > SupportedPacketSize) length = SupportedPacketSize;
                remainingSize -= length;
                
                packetBuffer.Clear();
                packetBuffer.Writer.WriteInt32(writeIndex);
                // Stays false while every byte equals EmptyState.
                bool containsData = false;

                for (int i = 0; i < length; i++)
                {
                    byte b = transmitBuffer.Reader.ReadByte();
                    if (!containsData && b != EmptyState)
                    {
                        containsData = true;
                    }
                    packetBuffer.Writer.WriteByte(b);
                }
                writeIndex += length;

                // With TransferEmptyData false, chunks holding only EmptyState bytes are not sent
                // but the offset still advances, so the zero-length closing packet is skipped too.
                if (TransferEmptyData || containsData)
                {


                    packetBuffer.ResetPosition();
                    TransmitMessage(packetBuffer.Reader);
                    if (transmitError != ErrorEnum.None) break;
                    // packetBuffer is reused for the answer, which must be exactly one byte.
                    packetBuffer.Clear();
                    ReceiveMessage(packetBuffer.Writer, 0);
                    if (receiveError != ErrorEnum.None) break;
                    packetBuffer.ResetPosition();
                    if (packetBuffer.Reader.UnreadBytes != 1)
                    {
                        receiveError = ErrorEnum.InvalidAcknowledgeSize;
                        break;
                    }
                    int ack = packetBuffer.Reader.ReadByte();
                    // A non-zero answer rejects a data packet; on the closing empty packet it is
                    // ignored.
                    if (ack != 0 && length > 0)
                    {
                        receiveError = ErrorEnum.NotAcknowledged;
                        break;
                    }
                }
                // Progress is writeIndex / totalSize, written as the inverse of totalSize /
                // writeIndex, so 480 of 500 gives 0.96. An empty transmitBuffer skips this and
                // ends after one zero-length packet.
                if (totalSize != 0)
                {
                    float rest = ((float)totalSize / (float)writeIndex);
                    progressValue = (float)(1.0 / rest);
                }
            } while (length != 0);
            HandleErrors();
        }

        /// <summary>
        /// Requests data packet by packet, sending the Int32 offset read so far and appending each
        /// answer's data to receiveBuffer. With TransferEmptyData true the loop stops on an empty
        /// answer. Otherwise an empty answer stands for SupportedPacketSize bytes of EmptyState,
        /// and the loop runs until minReceiveSize bytes are reached.
        /// </summary>
        public void ReceiveMultipacket(int minReceiveSize)
        {
            BufferClass packetBuffer = new BufferClass(256);
            PrepareTransfer();
            int readIndex = 0;
            int length = 0;
            progressValue = 0;
            do
            {
                packetBuffer.Clear();
                packetBuffer.Writer.WriteInt32(readIndex);
                packetBuffer.ResetPosition();
                TransmitMessage(packetBuffer.Reader);
                if (transmitError != ErrorEnum.None) break;
                packetBuffer.Clear();
                ReceiveMessage(packetBuffer.Writer, 0);
                if (receiveError != ErrorEnum.None) break;
                packetBuffer.ResetPosition();
                length = packetBuffer.Length;
                // For example, with packet size 240 and EmptyState 0xFF, an empty answer at offset
                // 480 appends 240 bytes of 0xFF and moves the offset to 720.
                if (!TransferEmptyData && length == 0)
                {
                    for (int i = 0; i < SupportedPacketSize; i++)
                    {
                        receiveBuffer.Writer.WriteByte(EmptyState);
                    }
                    readIndex += SupportedPacketSize;
                }
                else
                {
                    for (int i = 0; i < length; i++)
                    {
                        receiveBuffer.Writer.WriteByte(packetBuffer.Reader.ReadByte());
                    }
                    readIndex += length;
                }
                // Progress is readIndex / minReceiveSize and can exceed 1 when more data arrives
                // than the minimum.
                if (minReceiveSize != 0 && readIndex != 0)
                {
                    float rest = ((float)minReceiveSize / (float)readIndex);
                    progressValue = (float)(1.0 / rest);
                }
            } while (TransferEmptyData ? length != 0 : readIndex < minReceiveSize);
            // Ending with fewer bytes than requested, for example after an early empty answer,
            // becomes InsufficientData.
            if (readIndex < minReceiveSize)
            {
                receiveError = ErrorEnum.InsufficientData;
            }
            receiveBuffer.ResetPosition();
            HandleErrors();
        }

        /// <summary>
        /// Sends the whole 256-byte buffer filled with 0x1B in one write, overwriting any frame
        /// held there.
        /// </summary>
        public void TransmitEscSequence()
        {
            transmitError = ErrorEnum.None;
            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = 0x1b;
            }
            try
            {
                serialPort.TransmitData(buffer, 0, buffer.Length);
            }
            catch (TimeoutException)
            {
                transmitError = ErrorEnum.TransmitTimeout;
            }
            catch (Exception ex)
            {
                unexpectedException = ex;
                transmitError = ErrorEnum.UnexpectedException;
            }
            if (transmitError == ErrorEnum.None)
            {
                tracer.Trace("EscSequenz", buffer, buffer.Length);
            }
            else
            {
                tracer.Trace(transmitError.ToString(), buffer, transmittedSize);
            }
            // Cleared so HandleErrors reports only the result of this send.
            receiveError = ErrorEnum.None;
            HandleErrors();
        }

        public void Transmit0xF0Sequence()
        {
            Transmit0xF0Sequence(30, 50);
        }

        /// <summary>
        /// Sends count single bytes of 0xF0, sleeping delay milliseconds after each. The default of
        /// 30 × 50 ms spends at least 1.5 s sleeping.
        /// </summary>
        public void Transmit0xF0Sequence(int count, int delay)
        {
            // count is bounded by the 256-byte buffer, which holds the sent bytes for the trace.
            if (count < 1 || count > 256) throw new ArgumentOutOfRangeException("count");
            transmitError = ErrorEnum.None;
            try
            {
                for (int i = 0; i < count; i++)
                {
                    buffer[i] = 0xF0;
                    serialPort.TransmitData(buffer, 0, 1);
                    Thread.Sleep(delay);
                }
            }
            catch (TimeoutException)
            {
                transmitError = ErrorEnum.TransmitTimeout;
            }
            catch (Exception ex)
            {
                unexpectedException = ex;
                transmitError = ErrorEnum.UnexpectedException;
            }
            if (transmitError == ErrorEnum.None)
            {
                tracer.Trace("0xF0-Sequenz", buffer, count);
            }
            else
            {
                tracer.Trace(transmitError.ToString(), buffer, transmittedSize);
            }
            receiveError = ErrorEnum.None;
            HandleErrors();
        }

        public float ProgressValue
        {
            get
            {
                return progressValue;
            }
        }

    }
}
