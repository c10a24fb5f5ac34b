/*
 * Describes one selectable channel by caption, value range, decimals, unit, encoded index and
 * virtual-channel flag, all set in the constructor. Only Unit can change afterwards, and ToString
 * returns the caption.
 */
using System;

namespace MelriNo.Hmg4k.Device.Configurations {
    public class HmgChannelClass {
        public HmgChannelClass(string caption, RangeStruct range, int decimals, string unit, int encodedIndex, bool isVirtualChannel) {
            Caption = caption;
            Range = range;
            Decimals = decimals;
            Unit = unit;
            EncodedIndex = encodedIndex;
            IsVirtualChannel = isVirtualChannel;
        }

        public bool IsVirtualChannel { get; private set; }
        public string Caption { get; private set; }
        public RangeStruct Range { get; private set; }
        public int Decimals { get; private set; }
        public string Unit { get; set; }
        public int EncodedIndex { get; private set; }

        public override string ToString() {
            return Caption;
        }
    }
}
