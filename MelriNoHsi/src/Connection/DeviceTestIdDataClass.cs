/*
 * Wraps a 32-bit device test id so that instances sort by its numeric value and print it as hex,
 * followed by its upper bits as the test group and its lower 20 bits as the test number.
 */
using System;

namespace MelriNo.Hsi.Connection
{
	/// <summary>
	/// Kapselt DeviceTestId und stellt sie formatiert dar.
	/// </summary>
	public class DeviceTestIdDataClass : IComparable<DeviceTestIdDataClass>
	{
		public uint DeviceTestId { get; private set; }
		public DeviceTestIdDataClass(uint deviceTestId)
		{
			DeviceTestId = deviceTestId;
		}
		#region IComparable implementation
		public int CompareTo(DeviceTestIdDataClass obj)
		{
			if (DeviceTestId == obj.DeviceTestId)
				return 0;
			else if (DeviceTestId > obj.DeviceTestId)
				return 1;
			else
				return -1;
		}
		#endregion
		
		public override string ToString()
		{
			// Example: 0x0150000A gives group 0x15 = 21 and number 0xA = 10. All bits above bit 20
			// go into the group here, so no 8-bit limit is applied.
			uint TestGroup = DeviceTestId >> 20;
			uint TestNumber = DeviceTestId & 0x000fffff;
			
			return "DTID: 0x" + DeviceTestId.Format(true) +
				" TestGroup: " + TestGroup.ToString() + 
				" TestNumber: " + TestNumber.ToString();
		}
	}
}
