/*
 * Job that reads the device's current state and stores it on the device as a new StateClass once
 * reading has finished. The Bp reply holds a mode byte and a 16-bit state code. After those come
 * an optional text, which is either a text id resolved through ProvideText or plain text, and then
 * an optional 32-bit state key. The HcsiP reply has a fixed order: state code, key, mode and plain
 * text. device.State is assigned last, so a failure during reading leaves the previous state in
 * place.
 */
#region Using Directives


using MelriNo;
using MelriNo.Io;
using MelriNo.Jobs;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Sections;

#endregion

namespace MelriNo.Hsi.Jobs
    {
    public class ReceiveStateJobClass : JobClass
        {
        #region ReceiveStateJobClass(DeviceClass device)

        public ReceiveStateJobClass(DeviceClass device) : base(device)
            {
            }

        #endregion

        #region void ExecuteEmbeddedBp(BpConnectionClass connection)

        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
            {
            progressValue = 0;
            progressText = HsiLibrary.Texts.ReadingState;

            connection.Prepare(device, MessageNumberEnum.DeviceState);
            // The length 3 matches the mode byte plus the 16-bit state code; anything after that
            // is optional.
            connection.Transfer(0x0003);

            StateClass state = new StateClass();

            progressValue = 0.5f;
            progressText = HsiLibrary.Texts.PrepareState;

            state.DeviceMode = (DeviceModeEnum)connection.Reader.ReadByte();
            state.StateCode = connection.Reader.ReadUInt16();

            // The text is read as a delimited string, so a state key that follows it remains for
            // the check below.
            if (connection.Reader.UnreadBytes > 0)
                {
                string textIdentifier = connection.Reader.ReadString(StringStreamingEnum.Unterminated8);
                state.HasText = true;

                ushort textId;
                // A string that TryParseId accepts is kept as an id with empty text, for
                // ProvideText to fill. Otherwise the string itself is the text.
                if (TextManagerClass.TryParseId(textIdentifier, out textId))
                    {
                    state.HasTextId = true;
                    state.TextId = textId;
                    state.Text = "";
                    }
                else
                    {
                    state.HasTextId = false;
                    state.TextId = 0;
                    state.Text = textIdentifier;
                    }
                }
            else
                {
                state.HasTextId = false;
                state.HasText = false;
                state.Text = "";
                }

            // Fewer than 4 remaining bytes means there is no key, and the key then reads as 0.
            if (connection.Reader.UnreadBytes >= 4)
                {
                state.HasStateKey = true;
                state.StateKey = connection.Reader.ReadUInt32();
                }
            else
                {
                state.HasStateKey = false;
                state.StateKey = 0;
                }

            // The state is passed as the text-supporting part, so the text for its id can be
            // fetched before the state is published.
            ProvideText(connection, state);
            progressValue = 1;
            progressText = HsiLibrary.Texts.FinishedReadingState;
            device.State = state;
            }

        #endregion
        #region void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)

        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
            {
            progressValue = 0;
            progressText = HsiLibrary.Texts.ReadingState;
            StateClass state = new StateClass();

            // The fields are read in a fixed order: state code, state key, mode, then text. The
            // text is always taken as plain text, never as an id.
            connection.Transfer(HcsiPTransferMessageEnum.DeviceState, 0);
            state.StateCode = connection.Reader.ReadUInt16();
            state.StateKey = connection.Reader.ReadUInt32();
            state.HasStateKey = true;
            state.DeviceMode = (DeviceModeEnum)connection.Reader.ReadByte();

            state.Text = connection.Reader.ReadString(StringStreamingEnum.Unterminated8);
            state.HasText = true;
            state.HasTextId = false;
            state.TextId = 0;

            progressValue = 1;
            progressText = HsiLibrary.Texts.FinishedReadingState;
            device.State = state;
            }

        #endregion
        }
    }
