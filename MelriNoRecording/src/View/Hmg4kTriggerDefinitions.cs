/*
 * Turns the numeric trigger states of a device status value into display texts.
 */
using System;

namespace MelriNo.Recording.View {
	/// <summary>
	/// Trigger states
	/// </summary>
	/// 0x000: Not triggered
	/// 0x001: Event1
	/// 0x002: Event2
	/// 0x003: Event3
	/// 0x004: Event4
	/// 0x005: Time
	/// 0x006: Manual
	/// 
	public class Hmg4kTriggerDefinitions {

		public static readonly uint StatusKey = 0x01030000;
		public static readonly int Count = 7;
		public const int NotTriggered = 0;
		public const int Event1 = 1;
		public const int Event2 = 2;
		public const int Event3 = 3;
		public const int Event4 = 4;
		public const int Time = 5;
		public const int Manual = 6;

		/// <summary>
		/// States outside 0 to Count-1 throw ArgumentOutOfRangeException, so the default branch
		/// returns an empty string only if Count is raised without adding a matching case.
		/// </summary>
		public static string ConvertStateToText(int state) {
			if (state < 0 || state >= Count) {
				throw new ArgumentOutOfRangeException("state");
			}
			switch (state) {
				case NotTriggered:
					return Texts.HtdNotTriggered;
				case Event1:
					return Texts.HtdEvent1;
				case Event2:
					return Texts.HtdEvent2;
				case Event3:
					return Texts.HtdEvent3;
				case Event4:
					return Texts.HtdEvent4;
				case Time:
					return Texts.HtdTime;
				case Manual:
					return Texts.HtdManual;
				default:
					return "";
			}
		}
	}
}
