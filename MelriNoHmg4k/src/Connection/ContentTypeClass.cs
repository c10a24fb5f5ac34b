namespace MelriNo.Hmg4k.Connection {
	/// <summary>
	/// Inhaltstypen (Befehlsnummern) des Protokolls.
	/// </summary>
	public enum ContentTypeEnum : int {
		/// <summary>
		/// Liest die Geräteinformationen.
		/// </summary>
		DeviceInformationsToMaster,

		/// <summary>
		/// Liest die Informationen der Messkanäle.
		/// </summary>
		MeasurementChannelInformationsToMaster,

		/// <summary>
		/// Liest die Messwerte.
		/// </summary>
		MeasurmentValuesToMaster,

		/// <summary>
		/// Liest die Konfiguration der Analog-/Smart-Ports.
		/// </summary>
		AnalogSmartPortsToMaster,

		/// <summary>
		/// Sendet die Konfiguration der Analog-/Smart-Ports.
		/// </summary>
		AnalogSmartPortsToSlave,

		/// <summary>
		/// Liest die Konfiguration der Digital-Ports.
		/// </summary>
		DigitalPortsToMaster,

		/// <summary>
		/// Sendet die Konfiguration der Digital-Ports.
		/// </summary>
		DigitalPortsToSlave,

		/// <summary>
		/// Liest die CAN-Konfiguration.
		/// </summary>
		CanConfigurationToMaster,

		/// <summary>
		/// Sendet die CAN-Konfiguration.
		/// </summary>
		CanConfigurationToSlave,

		/// <summary>
		/// Liest die Konfiguration der Virtual-Channels.
		/// </summary>
		VirtualChannelConfigurationToMaster,

		/// <summary>
		/// Sendet die Konfiguration der Virtual-Channels.
		/// </summary>
		VirtualChannelConfigurationToSlave,

		/// <summary>
		/// Liest die Liste der Einheiten.
		/// </summary>
		UnitListToMaster,

		/// <summary>
		/// Sendet die Liste der Einheiten.
		/// </summary>
		UnitListToSlave,

		/// <summary>
		/// Liest die Liste der Analogsignale.
		/// </summary>
		AnalogSignalListToMaster,

		/// <summary>
		/// Sendet die Liste der Analogsignale.
		/// </summary>
		AnalogSignalListToSlave,

		/// <summary>
		/// Liest die Auto-Units.
		/// </summary>
		AutoUnitsToMaster,

		/// <summary>
		/// Sendet die Auto-Units.
		/// </summary>
		AutoUnitsToSlave,

		/// <summary>
		/// Liest die Smart-Sensor-Informationen der Analog-/Smart-Ports.
		/// </summary>
		AnalogSmartPortsSmartSensorInfosToMaster,

		/// <summary>
		/// Liest die HSI-Sensor-Informationen.
		/// </summary>
		HcsiSensorInformationsToMaster,

		/// <summary>
		/// Liest die Recording-Konfiguration.
		/// </summary>
		RecordingConfigurationToMaster,

		/// <summary>
		/// Sendet die Recording-Konfiguration.
		/// </summary>
		RecordingConfigurationToSlave,

		/// <summary>
		/// Liest die vollständige Konfiguration.
		/// </summary>
		CompleteConfigurationToMaster,

		/// <summary>
		/// Sendet die vollständige Konfiguration.
		/// </summary>
		CompleteConfigurationToSlave,

		/// <summary>
		/// Startet das Online-Recording.
		/// </summary>
		StartOnlineRecording,

		/// <summary>
		/// Daten des Online-Recordings.
		/// </summary>
		OnlineRecording,

		/// <summary>
		/// Liest die Einstellung des Display-Filters.
		/// </summary>
		DisplayFilterToMaster,

		/// <summary>
		/// Sendet die Einstellung des Display-Filters.
		/// </summary>
		DisplayFilterToSlave
	}

	/// <summary>
	/// Inhaltstyp (Befehlsnummer) aus Index und Subindex.
	/// </summary>
	public class ContentTypeClass {
		public short Index { get; set; }
		public short SubIndex { get; set; }

		public ContentTypeClass(ContentTypeEnum cTIndex, short subIndex) {
			this.Index = (short)cTIndex;
			this.SubIndex = subIndex;
		}
		public ContentTypeClass(ContentTypeEnum index)
			: this(index, 0) {
		}

		public int Value {
			get {
				int result = this.Index;
				result += this.SubIndex << 16;
				return result;
			}
		}
	}
}
