using System;

namespace MelriNo.Hsi.Connection
{
	/// <summary>
	/// Helper class for decoding a can bus id.
	/// deviceTestId or testGroup and testNumer.
	/// </summary>
	public class HcsiPCanIdClass : IComparable, IComparable<HcsiPCanIdClass>
	{
		/// <summary>
		/// extended flag
		/// </summary>
		public const uint ExtendedFlag = 0x20000000;

		/// <summary>
		/// master flag
		/// </summary>
		public const uint MasterFlag = 0x10000000;

		/// <summary>
		/// broadcast
		/// </summary>
		public const uint Broadcast = 0x00000000;

		/// <summary>
		/// missing
		/// </summary>
		public const uint Missing = 0x0fffffff;

		/// <summary>
		/// maximum of a test number
		/// </summary>
		public const uint MaxTestNumber = 0x000fffff;

		private uint canId;

		/// <summary>
		/// Missing
		/// </summary>
		public HcsiPCanIdClass() : this(Missing) {
		}

		/// <summary>
		/// Encode a deviceTestId, 8 bit TestGroup and 20 bit test number.
		/// </summary>
		/// <param name="deviceTestId">Value to encode</param>
		public HcsiPCanIdClass(UInt32 deviceTestId)
		{
			if (deviceTestId > Missing)
				throw new ArgumentOutOfRangeException("deviceTestId");

			canId = EncodeDeviceTestId(canId, deviceTestId);
		}

		/// <summary>
		/// Encode a deviceTestId, 8 bit test group and 20 bit test number.
		/// </summary>
		/// <param name="testGroup">testGroup.</param>
		/// <param name="testNumber">testNumber.</param>
		public HcsiPCanIdClass(Byte testGroup, UInt32 testNumber)
		{
			if (testNumber > MaxTestNumber)
				throw new ArgumentOutOfRangeException("testNumber");

			canId = EncodeTestGroup(canId, testGroup);
			canId = EncodeTestNumber(canId, testNumber);
		}

		/// <summary>
		/// Get CanBusID with master can id.
		/// </summary>
		public UInt32 MasterCanId {
			get {
				UInt32 id = 0x30000000 | canId;
				return id;
			}
		}

		/// <summary>
		/// Get CanBusID with device can id.
		/// </summary>
		public UInt32 DeviceCanId {
			get {
				UInt32 id = ExtendedFlag | canId;
				return id;
			}
		}

		/// <summary>
		/// Decode 28 bit DeviceTestId.
		/// </summary>
		public UInt32 DeviceTestId {
			get { return DecodeDeviceTestId(canId); }
			set { canId = EncodeDeviceTestId(canId, value); }
		}

		/// <summary>
		/// Get encoded test number.
		/// </summary>
		public UInt32 TestNumber {
			get { return DecodeTestNumber(canId); }
			set { canId = EncodeTestNumber(canId, value); }
		}

		/// <summary>
		/// Get encoded test group.
		/// </summary>
		public Byte TestGroup {
			get { return DecodeTestGroup(canId); }
			set { canId = EncodeTestGroup(canId, value); }
		}

		/// <summary>
		/// Determines if this message is a broadcast message.
		/// </summary>
		/// <returns>true if is broadcast, false if not</returns>
		public Boolean IsBroadcast {
			get {
				UInt32 id = DecodeDeviceTestId(this.canId);
				return id == Broadcast;
			}
		}

		/// <summary>
		/// Determines if this message is missing.
		/// </summary>
		/// <returns>true if is missing, false if not</returns>
		public Boolean IsMissing {
			get {
				UInt32 id = DecodeDeviceTestId(this.canId);
				return Missing == id;
			}
		}

		/// <summary>
		/// Decode 8 bit TestGroup.
		/// </summary>
		/// <param name="canId">canId</param>
		/// <returns>decoded TestGroup</returns>
		public static Byte DecodeTestGroup(UInt32 canId)
		{
			UInt32 msg = BitCoding.Get(canId, 20, 8);
			return (Byte)msg;
		}

		/// <summary>
		/// Encode 8 bit TestGroup.
		/// </summary>
		/// <param name="canId">canId.</param>
		/// <param name="value">value to encode</param>
		/// <returns>encoded TestGroup</returns>
		public static UInt32 EncodeTestGroup(UInt32 canId, Byte value)
		{
			UInt32 msg = BitCoding.Set(canId, 20, 8, value);
			return msg;
		}

		/// <summary>
		/// Decode 20 bit TestNumber.
		/// </summary>
		/// <param name="canId">canId</param>
		/// <returns>TestNumber</returns>
		public static UInt32 DecodeTestNumber(UInt32 canId)
		{
			UInt32 msg = BitCoding.Get(canId, 0, 20);
			return msg;
		}

		/// <summary>
		/// Encode 20 bit TestNumber.
		/// </summary>
		/// <param name="canId">canId</param>
		/// <param name="value">value to encode</param>
		/// <returns>encoded TestNumber</returns>
		public static UInt32 EncodeTestNumber(UInt32 canId, UInt32 value)
		{
			if (value > MaxTestNumber)
				throw new ArgumentOutOfRangeException("value");

			UInt32 msg = BitCoding.Set(canId, 0, 20, value);
			return msg;
		}

		/// <summary>
		/// Decode 28 bit DeviceTestId.
		/// </summary>
		/// <param name="canId">canId</param>
		/// <returns>decoded DeviceTestId</returns>
		public static UInt32 DecodeDeviceTestId(UInt32 canId)
		{
			UInt32 msg = BitCoding.Get(canId, 0, 28);
			return msg;
		}

		/// <summary>
		/// Encode 28 bit DeviceTestId.
		/// </summary>
		/// <param name="canId">can id</param>
		/// <param name="value">value to encode</param>
		/// <returns>encoded DeviceTestId</returns>
		public static UInt32 EncodeDeviceTestId(UInt32 canId, UInt32 value)
		{
			if (value > Missing)
				throw new ArgumentOutOfRangeException("value");

			UInt32 msg = BitCoding.Set(canId, 0, 28, value);
			return msg;
		}

		/// <summary>
		/// Determins if a message is a master message.
		/// </summary>
		/// <param name="canId">messsage protocol id</param>
		public static Boolean IsMasterCanId(UInt32 canId)
		{
			return (canId & MasterFlag) != 0;
		}

		#region IComparable

		/// <summary>
		/// Compare with an objeect.
		/// </summary>
		/// <param name="obj">object to compare</param>
		/// <returns></returns>
		public int CompareTo(Object obj)
		{
			if(obj == null) {
				return 1;
			}
			HcsiPCanIdClass other = obj as HcsiPCanIdClass;
			if(other == null) {
				throw new ArgumentException("obj");
			}
			Int32 iResult = CompareTo(other);
			return iResult;
		}

		/// <summary>
		/// Compare with a message troueples object.
		/// </summary>
		/// <param name="obj">a <see cref="HcsiPCanIdClass"/></param>
		/// <returns>-1, 0, +1</returns>
		public int CompareTo(HcsiPCanIdClass obj)
		{
			if (obj == null) {
				return 1;
			}
			int result = this.canId.CompareTo(obj.canId);
			return result;
		}

		#endregion
	}
}
