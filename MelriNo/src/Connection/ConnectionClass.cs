#region Using directives

using MelriNo.Io;
using System;
using MelriNo.Ports;

#endregion

namespace MelriNo.Connection
{
    /// <summary>
    /// A Very Used Base class to connect stuff.
    /// Works together with the ConnectionCollection.
    /// Provides Readers and Writers and abort request.
    /// </summary>
    public abstract class ConnectionClass
    {
        #region Reader And Writer

        public abstract PortClass Port { get; }

        protected TracerClass tracer = new TracerClass();
        public TracerClass Tracer { get { return tracer; } }

        /// <summary>
        /// Volatile, so a request set on one thread is seen by a thread polling HasAbortRequest.
        /// </summary>
        private volatile bool abortRequested;
        public bool HasAbortRequest() { return abortRequested; }
        /// <summary>
        /// The flag stays set until ResetAbortRequest is called, so reset it before starting each
        /// new operation.
        /// </summary>
        public void RequestAbort() { abortRequested = true; }
        public void ResetAbortRequest() { abortRequested = false; }

        public TimeSpan ResponseTimeout
        {
            get;
            protected set;
        }

        /// <summary>
        /// A reader
        /// </summary>
        protected BufferClass receiveBuffer;
        /// <summary>
        /// receiveBuffer is not set here, so a derived class must assign it before Reader is used.
        /// </summary>
        public BufferReaderClass Reader { get { return receiveBuffer.Reader; } }

        /// <summary>
        /// A Writer
        /// </summary>
        protected BufferClass transmitBuffer;
        /// <summary>
        /// Same for transmitBuffer: a derived class must assign it before Writer is used.
        /// </summary>
        public BufferWriterClass Writer { get { return transmitBuffer.Writer; } }

        #endregion

        #region construction and destruction

        protected ConnectionClass()
        {
        }
        #endregion

    }

}
