namespace MelriNo.HmgWin.CanTools
{
    /// <summary>
    /// One CAN message of a trace: identifier, length, up to 8 data bytes, time stamp and direction.
    /// </summary>
    /// <remarks>
    /// Bit 29 of the id marks an extended (29 bit) frame, ids 0x40000000 to 0x40000003 are status
    /// messages carrying the bus state; their data holds the error counters (TEC low, REC high word).
    /// </remarks>
    public class CanMessageClass
    {
        /// <summary>Bit marking an extended frame id.</summary>
        public const uint ExtendedIdFlag = 0x20000000;

        /// <summary>Bit marking a status message id.</summary>
        public const uint StatusIdFlag = 0x40000000;

        /// <summary>Direction of a message received from the bus.</summary>
        public const uint DirectionReceive = 0;

        /// <summary>Direction of a message sent by the topside.</summary>
        public const uint DirectionTransmit = 1;

        /// <summary>
        /// Gets or sets the id (bit 29 set for extended frames).
        /// </summary>
        public uint Id { get; set; }

        /// <summary>
        /// Gets or sets the data length (0..8).
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// Gets or sets the data bytes, byte 0 in the lowest byte.
        /// </summary>
        public ulong Data { get; set; }

        /// <summary>
        /// Gets or sets the time stamp in milliseconds from the trace start.
        /// </summary>
        public uint TimeStamp { get; set; }

        /// <summary>
        /// Gets or sets the direction (0 received, 1 transmitted).
        /// </summary>
        public uint Direction { get; set; }

        /// <summary>
        /// Determines whether the id is the one of a status message.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns><c>true</c> for a status message id.</returns>
        public static bool IsStatusCanMessage(uint id)
        {
            return (id & StatusIdFlag) != 0;
        }

        /// <summary>
        /// Determines whether the id is an 11 bit standard id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns><c>true</c> for a standard frame id.</returns>
        public static bool IsStandardCanId(uint id)
        {
            return (id & (StatusIdFlag | ExtendedIdFlag)) == 0 && id <= 0x7ff;
        }
    }
}
