/*
 * The HMG 4000 as the program sees it: the connection its jobs talk over, the id read by the HSI
 * identify, what the device information and channel information jobs read, the sensor and
 * recording configuration, the current measurement values and the display filter. The jobs fill
 * it; the dialogs and the online recording read it.
 */
namespace MelriNo.Hmg4k.Device
{
    using System.Collections.Generic;

    using MelriNo.Connection;
    using MelriNo.Hmg4k.Connection;
    using MelriNo.Hmg4k.Device.Configurations;
    using MelriNo.Hsi.Device;

    /// <summary>
    /// An HMG 4000 measuring device.
    /// </summary>
    public class Hmg4kDeviceClass
    {
        /// <summary>
        /// The measurement channels as read by the channel information job.
        /// </summary>
        private readonly List<ChannelMetaDataClass> measurementChannelInformations = new List<ChannelMetaDataClass>();

        /// <summary>
        /// The raw data of the complete sensor configuration, as read from the device and sent back unchanged.
        /// </summary>
        public byte[] completeRawSensorConfigurationData;

        /// <summary>
        /// Initializes a new instance of the <see cref="Hmg4kDeviceClass"/> class.
        /// </summary>
        public Hmg4kDeviceClass()
        {
            this.DeviceId = new IdClass();
            this.SensorConfiguration = new SensorConfigurationClass();
            this.RecordingConfiguration = new RecordingConfigurationClass(this);
            this.SerialAddition = string.Empty;
            this.FirmwareVersion = string.Empty;
        }

        /// <summary>
        /// Gets or sets the connection to the device.
        /// </summary>
        public ConnectionClass Connection { get; set; }

        /// <summary>
        /// Gets or sets the device id read by the HSI identify.
        /// </summary>
        public IdClass DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the material number of the device.
        /// </summary>
        public uint MaterialNumber { get; set; }

        /// <summary>
        /// Gets or sets the serial number of the device.
        /// </summary>
        public uint SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the text put in front of the serial number.
        /// </summary>
        public string SerialAddition { get; set; }

        /// <summary>
        /// Gets or sets the firmware version of the device.
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Gets the sensor configuration.
        /// </summary>
        public SensorConfigurationClass SensorConfiguration { get; private set; }

        /// <summary>
        /// Gets the recording configuration.
        /// </summary>
        public RecordingConfigurationClass RecordingConfiguration { get; private set; }

        /// <summary>
        /// Gets or sets the current measurement values.
        /// </summary>
        public MeasurementValuesClass MeasurementValues { get; set; }

        /// <summary>
        /// Gets or sets the speed setting of the readout filter.
        /// </summary>
        public ReadoutFilterEnum ReadoutFilter { get; set; }

        /// <summary>
        /// Gets the number of measurement channels.
        /// </summary>
        public int MeasurementChannelCount
        {
            get { return this.measurementChannelInformations.Count; }
        }

        /// <summary>
        /// Returns the information of one measurement channel.
        /// </summary>
        /// <param name="index">The channel [0 .. MeasurementChannelCount - 1].</param>
        /// <returns>Id, name, range, decimals and unit of the channel.</returns>
        public ChannelMetaDataClass GetMeasurementChannelInformation(int index)
        {
            return this.measurementChannelInformations[index];
        }

        /// <summary>
        /// Returns the information of all measurement channels.
        /// </summary>
        /// <returns>A read-only list of the channel informations.</returns>
        public IList<ChannelMetaDataClass> GetMeasurementChannelInformations()
        {
            return this.measurementChannelInformations.AsReadOnly();
        }

        /// <summary>
        /// Replaces the information of the measurement channels. The current measurement values
        /// are marked to be rebuilt when the number of channels has changed.
        /// </summary>
        /// <param name="channels">The new channel informations.</param>
        public void SetMeasurementChannelInformations(IEnumerable<ChannelMetaDataClass> channels)
        {
            this.measurementChannelInformations.Clear();
            this.measurementChannelInformations.AddRange(channels);

            if (this.MeasurementValues != null && this.MeasurementValues.Count != this.measurementChannelInformations.Count)
            {
                this.MeasurementValues.HasSizeError = true;
            }
        }
    }
}
