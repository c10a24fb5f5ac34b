namespace MelriNo.Hmg4k.Connection {
	using System;
	using System.IO;
	using MelriNo.Connection;
	using MelriNo.Io;
	using MelriNo.Ports;
	using MelriNo.Hmg4k;
	using MelriNo.Hmg4k.Device;

	/// <summary>
	/// Verwaltung der Kommunikation über die BP-Schnittstelle mit dem BP-Protokoll.
	/// </summary>
	public sealed class BpConnectionClass : ConnectionClass {
		/// <summary>
		/// Protocol - Inhaltstyp (Befehlsnummer) für das Senden oder Empfangen.
		/// </summary>
		private ContentTypeClass contentType;

		/// <summary>
		/// Diese Instanz verwendet als Port immer eine serielle Schnittstelle.
		/// </summary>
		private SerialPortClass serialPort;

		/// <summary>
		/// Fehlernummer Empfang
		/// </summary>
		private ErrorEnum receiveError;

		/// <summary>
		/// Fehlernummer Senden
		/// </summary>
		private ErrorEnum transmitError;

		/// <summary>
		/// Durch einen unbekannten Fehler aufgetretende Exception.
		/// </summary>
		private Exception unexpectedException;

		/// <summary>
		/// Start-Kennung
		/// </summary>
		const uint Sof = 0x14131211;

		/// <summary>
		/// Start-Byte.
		/// </summary>
		const byte SofStart = 0x11;

		/// <summary>
		/// End-Kennung
		/// </summary>
		const uint Eof = 0x11121314;

		/// <summary>
		/// Byte-Puffer für Sende- und Empfangs-Daten.
		/// </summary>
		private byte[] buffer = new byte[65536];

		/// <summary>
		/// Anzahl der zuletzt gesendeten Bytes.
		/// </summary>
		private int transmittedSize;

		/// <summary>
		/// Erzeugt eine Instanz.
		/// </summary>
		/// <param name="serialPort">Benutzte serielle Schnittstelle.</param>
		public BpConnectionClass(SerialPortClass serialPort) {
			this.serialPort = serialPort;
			this.receiveBuffer = new BufferClass(32792);
			this.transmitBuffer = new BufferClass(32792);
		}

		private TimeSpan defaultResponseTimeout = TimeSpan.FromSeconds(2);
		/// <summary>
		/// Standard-Wartezeit auf die Antwort.
		/// </summary>
		public TimeSpan DefaultResponseTimeout {
			get { return this.defaultResponseTimeout; }
			set { this.defaultResponseTimeout = value; }
		}

		/// <summary>
		/// Vorbereitung für Transfer.
		/// </summary>
		/// <param name="contentType">
		/// Inhaltstyp, auch als Befehlsnummer bezeichnet.
		/// </param>
		public void Prepare(ContentTypeClass contentType) {
			this.Prepare(contentType, this.DefaultResponseTimeout);
		}

		/// <summary>
		/// Vorbereitung für Transfer.
		/// </summary>
		/// <param name="contentType">
		/// Inhaltstyp, auch als Befehlsnummer bezeichnet.
		/// </param>
		/// <param name="responseTimeout">
		/// Wartezeit nach dem Senden der Anfrage, bis die Antwort des Empfängers vorliegen muss.
		/// </param>
		public void Prepare(ContentTypeClass contentType, TimeSpan responseTimeout) {
			this.receiveBuffer.Clear();
			this.transmitBuffer.Clear();
			this.contentType = contentType;
			this.ResponseTimeout = responseTimeout;
		}

		public override PortClass Port { get { return this.serialPort; } }

		/// <summary>
		/// Wartet die Zeit, die für den Empfang von count Bytes benötigt wird (mindestens 1 ms).
		/// </summary>
		/// <param name="count">Anzahl der Bytes die maximal zu erwarten sind.</param>
		private void WaitForBytes(int count) {
			int noTime = (int)(serialPort.ByteTime * count * 1000);

			if (noTime < 1) {
				noTime = 1;
			}

			System.Threading.Thread.Sleep(noTime);
		}

		/// <summary>
		/// Sendet eine Anfrage an den Empfänger.
		/// </summary>
		/// <param name="reader">Zu sendende Daten.</param>
		private void TransmitMessage(BufferReaderClass reader) {
			if (this.HasAbortRequest()) {
				throw new UserException(Texts.MsgUserAbort);
			}

			MemoryStream stream = new MemoryStream(this.buffer);
			BufferWriterClass tBuffer = new BufferWriterClass(stream);

			this.transmitError = ErrorEnum.None;
			int dataSize = reader.UnreadBytes;
			tBuffer.WriteUInt32(Sof);
			Crc32Class crc32 = new Crc32Class();
			this.WriteInt32(tBuffer, 0, crc32);
			this.WriteInt32(tBuffer, this.contentType.Value, crc32);
			this.WriteInt32(tBuffer, dataSize, crc32);

			tBuffer.WriteUInt32(crc32.Value);

			for (int i = 0; i < dataSize; i++) {
				tBuffer.WriteByte(reader.ReadByte());
			}

			tBuffer.WriteUInt32(Eof);

			this.transmittedSize = dataSize + 24;

			try {
				this.serialPort.TransmitData(this.buffer, 0, this.transmittedSize);
			} catch (TimeoutException) {
				this.transmitError = ErrorEnum.TransmitTimeout;
			} catch (Exception exception) {
				this.unexpectedException = exception;
				this.transmitError = ErrorEnum.UnexpectedException;
			}


			if (this.transmitError == ErrorEnum.None) {
				this.tracer.Trace("Transmit", this.buffer, this.transmittedSize);
			} else {
				this.tracer.Trace(this.transmitError.ToString(), this.buffer, this.transmittedSize);
			}
		}

		/// <summary>
		/// Schreibt einen Int32-Wert und rechnet ihn in die Prüfsumme ein.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="value"></param>
		/// <param name="crc32"></param>
		private void WriteInt32(BufferWriterClass writer, int value, Crc32Class crc32) {
			if (crc32 != null) {
				crc32.UpdateInt32(value);
			}

			writer.WriteInt32(value);
		}

		/// <summary>
		/// Liest einen Int32-Wert und rechnet ihn in die Prüfsumme ein.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="crc32"></param>
		private int ReadInt32(BufferReaderClass reader, Crc32Class crc32) {
			int value = reader.ReadInt32();

			if (crc32 != null) {
				crc32.UpdateInt32(value);
			}

			return value;
		}

		/// <summary>
		/// Liest einen Int32-Wert.
		/// </summary>
		/// <param name="reader"></param>
		private int ReadInt32(BufferReaderClass reader) {
			return ReadInt32(reader, null);
		}

		/// <summary>
		/// Empfängt eine Antwort vom Empfänger.
		/// </summary>
		/// <param name="writer">Nimmt die vom Empfänger gesendeten Daten auf.</param>
		/// <param name="minDataSize">Beeinhaltet die minimal erwarteten Datengröße in Bytes.</param>
		private void ReceiveMessage(BufferWriterClass writer, int minDataSize) {
			if (this.HasAbortRequest()) {
				throw new UserException(Texts.MsgUserAbort);
			}

			MemoryStream stream = new MemoryStream(this.buffer);
			BufferReaderClass reader = new BufferReaderClass(stream);

			this.receiveError = ErrorEnum.None;

			int receivedSize = 0;
			this.receiveError = ErrorEnum.None;

			DateTime waitEndTime = DateTime.Now + this.ResponseTimeout;

			this.WaitForBytes(minDataSize);

			int sofCount = 0;
			bool sofFound = false;
			bool sofStartFound = false;

			// Auf gültiges Start-Byte warten
			do {
				if (this.HasAbortRequest()) {
					this.receiveError = ErrorEnum.ApplicationAborted;
					break;
				}

				if (DateTime.Now > waitEndTime) {
					this.receiveError = ErrorEnum.ResponseTimeout;
					break;
				}

				if (sofCount > 300) {
					this.receiveError = ErrorEnum.SofError;
					break;
				}

				if (this.serialPort.UnreadBytes >= 1) {
					if (sofStartFound) {
						this.serialPort.ReceiveData(this.buffer, 1, 3);
					} else {
						this.serialPort.ReceiveData(this.buffer, 0, 1);
					}

					sofCount++;

					// Gültiges Byte einlesen bzw. hinzufügen
					if (this.buffer[0] == SofStart && sofStartFound == false) {
						sofStartFound = true;
					} else if (sofStartFound) {
						// Prüfen, ob gültiges Start-Byte
						uint lw = reader.ReadUInt32();

						if (lw == Sof) {
							sofFound = true;
						} else {
							sofStartFound = false;
							stream.Position = 0;
						}
					} else {
						sofStartFound = false;
						sofFound = false;
						this.tracer.Trace("Ignored", this.buffer, 1);
					}
				} else {
					System.Threading.Thread.Sleep(1);
				}
			} while (sofFound == false);

			receivedSize = 4;

			if (this.receiveError != ErrorEnum.None) {
				return;
			}

			// Lesen der restlichen 16 Bytes des Headers
			try {
				this.serialPort.ReceiveData(this.buffer, 4, 16);
				receivedSize += 16;
			} catch (TimeoutException) {
				this.receiveError = ErrorEnum.ReceiveTimeout;

				return;
			} catch (Exception exception) {
				this.unexpectedException = exception;
				this.receiveError = ErrorEnum.UnexpectedException;

				return;
			}

			Crc32Class crc32 = new Crc32Class();
			int reContentType = this.ReadInt32(reader, crc32);
			int reSubIndex = this.ReadInt32(reader, crc32);
			int reDataLen = this.ReadInt32(reader, crc32);
			uint reCheckSum = (uint)this.ReadInt32(reader);

			// Vergleich Prüfsumme
			if (crc32.Value != reCheckSum) {
				this.receiveError = ErrorEnum.ChecksumError;
			} else if (reDataLen < 0 || reDataLen > this.buffer.Length - 24) {
				// Datenlänge passt nicht in den Puffer (Header, Daten und End-Kennung)
				this.receiveError = ErrorEnum.SizeError;
			} else {
				// Lesen der Daten:
				//		data			xxxx
				//		end byte	U32
				try {
					this.serialPort.ReceiveData(this.buffer, 20, reDataLen + 4);
					receivedSize += reDataLen + 4;
				} catch (TimeoutException) {
					this.receiveError = ErrorEnum.ReceiveTimeout;

					return;
				} catch (Exception exception) {
					this.unexpectedException = exception;
					this.receiveError = ErrorEnum.UnexpectedException;

					return;
				}

				// ungültige Datenlänge?
				if (reDataLen < minDataSize) {
					this.receiveError = ErrorEnum.InsufficientData;
				}
			}

			if (this.receiveError == ErrorEnum.None) {
				this.tracer.Trace("Receive ", this.buffer, receivedSize);
				writer.WriteData(this.buffer, 20, reDataLen);
			} else {
				this.tracer.Trace(this.receiveError.ToString(), this.buffer, receivedSize);
			}
		}

		/// <summary>
		/// Vorbereitungen für Transfer.
		/// </summary>
		private void PrepareTransfer() {
			if (this.HasAbortRequest()) {
				throw new UserException(Texts.MsgUserAbort);
			}

			this.serialPort.DiscardAll();
			this.transmitBuffer.ResetPosition();
			this.receiveBuffer.Clear();
		}

		enum ErrorEnum : int {
			None = 0,
			TransmitTimeout = 1,
			ResponseTimeout = 2,
			SofError = 3,
			EofError = 4,
			ReceiveTimeout = 5,
			ChecksumError = 6,
			SizeError = 7,
			ContentTypeError = 8,
			ApplicationAborted = 9,
			UnexpectedException = 10,
			NotAcknowledged = 11,
			InsufficientData = 12
		}

		private void HandleErrors() {
			if (this.transmitError == ErrorEnum.UnexpectedException) {
				throw new UserException(Texts.TransmitErrUnknown, this.unexpectedException);
			}

			if (this.transmitError != ErrorEnum.None) {
				throw new UserException(Texts.TransmitErrTimeoutDeviceNotAvailable);
			}

			if (this.receiveError == ErrorEnum.UnexpectedException) {
				throw new UserException(Texts.ReceiveErrUnexpected, this.unexpectedException);
			}

			if (this.receiveError == ErrorEnum.ResponseTimeout) {
				throw new UserException(Texts.ReceiveErrTimeout);
			}

			if (this.receiveError == ErrorEnum.ApplicationAborted) {
				throw new UserException(Texts.MsgUserAbort);
			}

			if (this.receiveError != ErrorEnum.None) {
				throw new UserException(Texts.ReceiveErrNoValidAnswer + this.receiveError.ToString());
			}
		}

		/// <summary>
		/// Sendet die Anfrage und wartet anschließend auf Antwort.
		/// </summary>
		/// <param name="minReceiveSize">Minimale Antwortdatengröße in Bytes.</param>
		public void Transfer(int minReceiveSize) {
			this.PrepareTransfer();
			this.progressValue = 0;

			// Senden
			this.TransmitMessage(this.transmitBuffer.Reader);

			if (this.transmitError == ErrorEnum.None) {
				// Empfangen
				this.ReceiveMessage(this.receiveBuffer.Writer, minReceiveSize);
			}

			this.progressValue = 1;
			this.receiveBuffer.ResetPosition();
			HandleErrors();
		}

		private float progressValue;
		/// <summary>
		/// Gibt den Fortschritt der Datenübertragung an.
		/// </summary>
		public float ProgressValue { get { return this.progressValue; } }
	}
}
