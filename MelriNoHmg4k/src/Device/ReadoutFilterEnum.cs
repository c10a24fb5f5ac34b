namespace MelriNo.Hmg4k.Device {
	using System;

	/// <summary>
	/// Speedsetting of the readout filter.
	/// </summary>
	public enum ReadoutFilterEnum : int {
		/// <summary>
		/// Speedsetting = Fast
		/// </summary>
		Fast,

		/// <summary>
		/// Speedsetting = Medium
		/// </summary>
		Medium,

		/// <summary>
		/// Speedsetting = Slow
		/// </summary>
		Slow,

		/// <summary>
		/// Speedsetting = Lazy
		/// </summary>
		Lazy,

		/// <summary>
		/// Speedsetting = Off
		/// </summary>
		Off
	}
}
