/*
 * Wraps one MemoryStream and builds a reader and a writer on that same stream, so bytes written
 * through Writer land in the buffer that Reader works on. Clear and ResetPosition act directly on
 * the shared stream.
 */
using System.IO;

namespace MelriNo.Io
{
    public class BufferClass
    {
        public BufferClass()
        {
            stream = new MemoryStream();
            reader = new BufferReaderClass(stream);
            writer = new BufferWriterClass(stream);
        }

        public BufferClass(int capacity)
        {
            stream = new MemoryStream(capacity);
            reader = new BufferReaderClass(stream);
            writer = new BufferWriterClass(stream);
        }

        public BufferClass(byte[] data)
        {
            // A stream over a given array cannot grow, so writes past the array's length throw
            // NotSupportedException.
            stream = new MemoryStream(data);
            reader = new BufferReaderClass(stream);
            writer = new BufferWriterClass(stream);
        }

        public void Clear()
        {
            // Truncating to zero also pulls a larger Position back to 0, so the next write starts
            // at the beginning.
            stream.SetLength(0);
        }

        public void ResetPosition()
        {
            stream.Position = 0;
        }

        protected MemoryStream stream;
        public MemoryStream Stream
        {
            get { return this.stream; }
        }

        protected BufferReaderClass reader;
        public BufferReaderClass Reader
        {
            get { return this.reader; }
        }

        protected BufferWriterClass writer;
        public BufferWriterClass Writer
        {
            get { return this.writer; }
        }

        public int Length
        {
            get { return (int)this.stream.Length; }
        }

        public int Position
        {
            get { return (int)this.stream.Position; }
            set { this.stream.Position = value; }
        }
    }
}
