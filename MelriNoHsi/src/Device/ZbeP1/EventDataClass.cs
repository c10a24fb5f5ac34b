/*
 * Decodes a raw event record of at least three bytes into typed fields. The first byte is a
 * qualifier that is split into instance, source, type and mode fields, and the next two bytes form
 * a 16-bit code. All decoding happens once in the constructor, and the properties have private
 * setters, so an instance never changes afterwards. SourceText and ToString turn the decoded enums
 * into text through the Description extension.
 */
using System;
using System.ComponentModel;

namespace MelriNo.Hsi.Device.ZbeP1 {
    public class EventDataClass {
        public EventDataClass (byte[] eventData) {
            // Shorter arrays leave every property at its default, so Qualifier and Code read 0. A
            // null array throws when Length is read.
            if (eventData.Length >= 3) {
                Qualifier = eventData[0];

                UInt16 code;

                // Only a field value of exactly 0x04 maps to Application; any other value maps to
                // Reserverd.
                byte b = BitCoding.Get (Qualifier, 0, 3);
                if (b == 0x04) {
                    Instance = InstanceEnum.Application;
                }
                else {
                    Instance = InstanceEnum.Reserverd;
                }

                if (BitCoding.Get (Qualifier, 3, 1) == 0) {
                    Source = SourceEnum.DeviceApplication;
                }
                else {
                    Source = SourceEnum.MasterApplication;
                }

                switch (BitCoding.Get (Qualifier, 4, 2)) {
                    case 0:
                        EventType = TypeEnum.Reserved;
                        break;
                    case 1:
                        EventType = TypeEnum.Notification;
                        break;
                    case 2:
                        EventType = TypeEnum.Warning;
                        break;
                    // Any value not matched above becomes Error.
                    default:
                        EventType = TypeEnum.Error;
                        break;
                }

                switch (BitCoding.Get (Qualifier, 6, 2)) {
                    case 0:
                        Mode = ModeEnum.Reserved;
                        break;
                    case 1:
                        Mode = ModeEnum.EventSingleShot;
                        break;
                    case 2:
                        Mode = ModeEnum.EventDisappears;
                        break;
                    default:
                        Mode = ModeEnum.EventAppears;
                        break;
                }

                // Byte 2 is the high byte and byte 1 is the low byte. For 0x10 at index 1 and 0x8D
                // at index 2, code becomes 0x8D00 and then 0x8D10.
                code = eventData[2];
                code = (UInt16)(code << 8);
                code = (UInt16)(code | eventData[1]);
                Code = code;
            }
        }

        public byte Qualifier { get; private set; }
        public UInt16 Code { get; private set; }

        public InstanceEnum Instance { get; private set; }
        public SourceEnum Source { get; private set; }
        public string SourceText { 
            get {
                return EventTypeExtension.Description (Source);
            }
        }
        public TypeEnum EventType { get; private set; }
        public ModeEnum Mode { get; private set; }

        public override string ToString () {
            return string.Format ("{0:X02} {1:X04}: \r\n{2}, {3}, {4}, {5}, Code({6}) \r\n",
                Qualifier, Code, Mode.Description (), EventType.Description (), Source.Description (), Instance.Description (), Code);
        }

    }
}
