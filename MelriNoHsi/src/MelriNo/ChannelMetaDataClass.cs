/*
 * What a device reports about one of its measurement channels: id or number, name, path, range,
 * decimals, unit, the raw data type and whether the channel is active and has minimum and maximum
 * values. Used by the HSI jobs (MelriNoHsi), their dialogs (MelriNoHsiForms) and the HMG 4000 part (MelriNoHmg4k).
 */
namespace MelriNo
{
    /// <summary>
    /// Meta data of one measurement channel of a device.
    /// </summary>
    public class ChannelMetaDataClass
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelMetaDataClass"/> class.
        /// </summary>
        public ChannelMetaDataClass()
        {
            this.Id = string.Empty;
            this.Name = string.Empty;
            this.Path = string.Empty;
            this.Comment = string.Empty;
            this.Unit = string.Empty;
        }

        /// <summary>
        /// Gets or sets the channel id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the channel number (1 based).
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Gets or sets the channel name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the path of the channel in the device menu.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets a comment.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the measuring range.
        /// </summary>
        public RangeStruct Range { get; set; }

        /// <summary>
        /// Gets or sets the number of decimals.
        /// </summary>
        public int Decimals { get; set; }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// Gets or sets the data type of the raw values.
        /// </summary>
        public ChannelDataTypeEnum DataType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the channel is active.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the channel has minimum values.
        /// </summary>
        public bool HasMinimum { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the channel has maximum values.
        /// </summary>
        public bool HasMaximum { get; set; }
    }
}
