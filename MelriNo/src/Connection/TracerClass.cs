namespace MelriNo.Connection {
	using System;
	using System.Collections.Generic;
	using System.Text;
	using MelriNo;

	/// <summary>
	/// Defines a instance of communication.
	/// </summary>
	public sealed class TraceItem {
		/// <summary>
		/// Timestamp elapsed since the traces start.
		/// </summary>
		public double Timestamp { get; private set; }

		/// <summary>
		/// Caption to describe the trace.
		/// </summary>
		public string Caption { get; private set; }

		private byte[] data;
		/// <summary>
		/// Raw data of the transmission.
		/// </summary>
		public byte[] Data { get { return this.data; } }

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="timestamp">Elapsed time (ms) since trace has been started.</param>
		/// <param name="caption">Caption of this transmission.</param>
		/// <param name="data">Raw data of the transmission.</param>
		/// <param name="count">Count of raw bytes in data.</param>
		internal TraceItem(double timestamp, string caption, byte[] data, int count) {
			if (data == null) {
				this.data = new byte[0];
			} else {
				this.data = new byte[count];
				Array.Copy(data, this.data, count);
			}

			this.Caption = caption;
			this.Timestamp = timestamp;
		}

		/// <summary>
		/// Returns the caption and raw data as text.
		/// </summary>
		public override string ToString() {
			StringBuilder text = new StringBuilder(this.data.Length * 3 + 50);

			text.Append(this.Timestamp.FormatTimeSpan(TimeSpanFormatEnum.TotalMilliseconds, 4));
			text.Append("  ");
			text.Append(this.Caption);
			text.Append("  ");

			for (int LoopVar = 0; LoopVar < this.data.Length; LoopVar++) {
				text.Append(this.data[LoopVar].Format(2, true));
				text.Append(' ');
			}

			return text.ToString();
		}
	}

	/// <summary>
	/// Logs the incoming and outgoing communication in items.
	/// </summary>
	public class TracerClass {
		/// <summary>
		/// Timestamp at the point of tracing start.
		/// </summary>
		DateTime traceStart = new DateTime(0);

		/// <summary>
		/// List of protocol data.
		/// </summary>
		List<TraceItem> items = new List<TraceItem>();

		/// <summary>
		/// Switches off or on the tracing.
		/// </summary>
		bool enabled;

		/// <summary>
		/// Switches off or on the tracing.
		/// </summary>
		public bool Enabled { 
			get { return this.enabled; }

			set {
				if (this.enabled == value) {
					return;
				}

				lock (this.items) {
					this.enabled = value;

					if (this.enabled) {
						this.Add("TraceEnabled", null, 0);
					} else {
						this.Add("TraceDisabled", null, 0);
					}
				}
			}
		}
		
		/// <summary>
		/// Deletes the trace items.
		/// </summary>
		public void Clear() {
			lock (this.items) {
				if (this.items.Count > 0) {
					this.items.Clear();
					this.traceStart	= new DateTime(0);
				}
			}
		}

		/// <summary>
		/// Trace of one transmission.
		/// </summary>
		/// <param name="caption">Caption of this transmission.</param>
		/// <param name="data">Raw data of the transmission.</param>
		/// <param name="count">Count of raw bytes in data.</param>
		public void Trace(string caption, byte[] data, int count) {
			if (enabled) {
				Add(caption, data, count);
			}
		}

		/// <summary>
		/// Trace of an event without data.
		/// </summary>
		/// <param name="caption">Caption of the event.</param>
		public void Trace(string caption) {
			this.Trace(caption, null, 0);
		}

		/// <summary>
		/// Count of trace items.
		/// </summary>
		public int Count {
			get {
				lock (this.items) {
					return this.items.Count;
				}
			}
		}

		/// <summary>
		/// Returns the trace item with the passed index.
		/// </summary>
		public TraceItem this[int index] {
			get {
				lock (this.items) {
					return this.items[index];
				}
			}
		}

		/// <summary>
		/// Traces the communication.
		/// </summary>
		/// <param name="caption">Description of the trace.</param>
		/// <param name="data">Received or transmited bytes.</param>
		/// <param name="count">Count of raw bytes in data.</param>
		private void Add(string caption, byte[] data, int count) {
			double milliseconds;

			if (this.traceStart.Ticks == 0L) {
				this.traceStart = DateTime.Now;
				milliseconds = 0;
			} else {
				milliseconds = this.traceStart.GetTimeSpan(DateTime.Now);
			}

			// Trace item.
			TraceItem item = new TraceItem(milliseconds, caption, data, count);

			lock (this.items) {
				this.items.Add(item);
			}
		}

	}
}
