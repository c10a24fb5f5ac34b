/*
 * Turns a footer button value into either the dialog result it stands for or the caption shown on
 * it. Both methods are extension methods on FooterButtonEnum, so callers write button.Format() or
 * button.GetMessageResult(). Each method keeps no state and is a single switch over the value.
 */
namespace MelriNo.Forms {
    public static class FooterButtonEnumExtensions{
        /// <summary>
        /// Only the seven message-box style buttons, Ok through No, have a result of their own.
        /// Every other button value, for example Apply, Next or Save, falls through to the default.
        /// </summary>
        public static MessageResultEnum GetMessageResult(this FooterButtonEnum button) {
            switch (button) {
                case FooterButtonEnum.Ok:
                    return MessageResultEnum.ok;
                case FooterButtonEnum.Cancel:
                    return MessageResultEnum.cancel;
                case FooterButtonEnum.Abort:
                    return MessageResultEnum.abort;
                case FooterButtonEnum.Retry:
                    return MessageResultEnum.retry;
                case FooterButtonEnum.Ignore:
                    return MessageResultEnum.ignore;
                case FooterButtonEnum.Yes:
                    return MessageResultEnum.yes;
                case FooterButtonEnum.No:
                    return MessageResultEnum.no;
                // MessageResultEnum.none is the answer for any button without a matching result,
                // so callers that switch on the result need a case for none as well.
                default:
                    return MessageResultEnum.none;
            }
        }

        /// <summary>
        /// Reads the caption from the Texts resource class, so the text follows whatever culture
        /// that class resolves. Format covers every button value named in either method, 22 in all.
        /// </summary>
        public static string Format(this FooterButtonEnum button) {
            switch (button) {
                case FooterButtonEnum.Ok:
                    return MelriNo.Forms.Texts.ButtonOk;
                case FooterButtonEnum.Cancel:
                    return MelriNo.Forms.Texts.ButtonCancel;
                case FooterButtonEnum.Abort:
                    return MelriNo.Forms.Texts.ButtonAbort;
                case FooterButtonEnum.Retry:
                    return MelriNo.Forms.Texts.ButtonRetry;
                case FooterButtonEnum.Ignore:
                    return MelriNo.Forms.Texts.ButtonIgnore;
                case FooterButtonEnum.Yes:
                    return MelriNo.Forms.Texts.ButtonYes;
                case FooterButtonEnum.No:
                    return MelriNo.Forms.Texts.ButtonNo;
                case FooterButtonEnum.Apply:
                    return MelriNo.Forms.Texts.ButtonApply;
                case FooterButtonEnum.Refresh:
                    return MelriNo.Forms.Texts.ButtonRefresh;
                case FooterButtonEnum.Close:
                    return MelriNo.Forms.Texts.ButtonClose;
                case FooterButtonEnum.Next:
                    return MelriNo.Forms.Texts.ButtonNext;
                case FooterButtonEnum.Back:
                    return MelriNo.Forms.Texts.ButtonBack;
                case FooterButtonEnum.Begin:
                    return MelriNo.Forms.Texts.ButtonBegin;
                case FooterButtonEnum.Finish:
                    return MelriNo.Forms.Texts.ButtonFinish;
                case FooterButtonEnum.Open:
                    return MelriNo.Forms.Texts.ButtonOpen;
                case FooterButtonEnum.Save:
                    return MelriNo.Forms.Texts.ButtonSave;
                case FooterButtonEnum.Load:
                    return MelriNo.Forms.Texts.ButtonLoad;
                case FooterButtonEnum.Transmit:
                    return MelriNo.Forms.Texts.ButtonTransmit;
                case FooterButtonEnum.Receive:
                    return MelriNo.Forms.Texts.ButtonReceive;
                case FooterButtonEnum.Start:
                    return MelriNo.Forms.Texts.ButtonStart;
                case FooterButtonEnum.Stop:
                    return MelriNo.Forms.Texts.ButtonStop;
                case FooterButtonEnum.Reset:
                    return MelriNo.Forms.Texts.ButtonReset;
                // A value with no case here, such as a number cast to the enum, yields an empty
                // caption instead of throwing, so the button would show no text.
                default:
                    return "";
            }
        }
    }
}
