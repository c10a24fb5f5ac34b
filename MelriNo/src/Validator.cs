using System;
using System.Globalization;
using MelriNo.Io;

namespace MelriNo
{
    /// <summary>
    /// Checks of user input. Each method returns a successful result or one whose ErrorMessage
    /// says what is wrong with the text.
    /// </summary>
    public static class Validator
    {
        private static ResultClass Error(string message)
        {
            return new ResultClass(message);
        }

        private static ResultClass CheckRange<T>(T value, T minimum, T maximum, string minimumText, string maximumText) where T : IComparable<T>
        {
            if (value.CompareTo(minimum) < 0)
            {
                return Error(string.Format(Texts.ValidateValueMinError, minimumText));
            }
            if (value.CompareTo(maximum) > 0)
            {
                return Error(string.Format(Texts.ValidateValueMaxError, maximumText));
            }
            return true;
        }

        /// <summary>
        /// An integer (optional sign and decimal digits) from minimum to maximum.
        /// </summary>
        public static ResultClass ValidateIntegerInput(string input, decimal minimum, decimal maximum)
        {
            input = (input ?? string.Empty).Trim();
            if (input.Length == 0)
            {
                return Error(Texts.ValidateEmptyError);
            }
            if (input.IndexOfAny(new char[] { '.', ',' }) >= 0)
            {
                return Error(Texts.ValidateIntegerDecimalSeparatorError);
            }
            decimal value;
            if (!decimal.TryParse(input, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value))
            {
                return Error(Texts.ValidateIntegerInvalidCharError);
            }
            return CheckRange(value, minimum, maximum, minimum.ToString(CultureInfo.CurrentCulture), maximum.ToString(CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// A floating point number from minimum to maximum.
        /// </summary>
        public static ResultClass ValidateFloatInput(string input, double minimum, double maximum)
        {
            input = (input ?? string.Empty).Trim();
            if (input.Length == 0)
            {
                return Error(Texts.ValidateEmptyError);
            }
            double value;
            if (!input.TryParseDouble(out value))
            {
                return Error(Texts.ValidateFloatInvalidCharError);
            }
            return CheckRange(value, minimum, maximum, minimum.ToString(CultureInfo.CurrentCulture), maximum.ToString(CultureInfo.CurrentCulture));
        }

        private static ResultClass ParseHex(string input, out ulong value)
        {
            value = 0;
            input = (input ?? string.Empty).Trim();
            if (input.Length == 0)
            {
                return Error(Texts.ValidateEmptyError);
            }
            // The "0x" and "$" prefixes the dialogs show (e.g. "0x0150000A") are taken, as by ParseUInt32(true).
            if (input.Length > 2 && input[0] == '0' && (input[1] == 'x' || input[1] == 'X'))
            {
                input = input.Substring(2);
            }
            else if (input.Length > 1 && input[0] == '$')
            {
                input = input.Substring(1);
            }
            if (!ulong.TryParse(input, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
            {
                return Error(Texts.ValidateHexCharError);
            }
            return true;
        }

        /// <summary>
        /// A hexadecimal number from minimum to maximum.
        /// </summary>
        public static ResultClass ValidateHexInput(string input, ulong minimum, ulong maximum)
        {
            ulong value;
            ResultClass result = ParseHex(input, out value);
            if (!result)
            {
                return result;
            }
            if (value < minimum)
            {
                return Error(string.Format(Texts.ValidateHexMinError, minimum.ToString("X")));
            }
            if (value > maximum)
            {
                return Error(string.Format(Texts.ValidateHexMaxError, maximum.ToString("X")));
            }
            return true;
        }

        /// <summary>
        /// A hexadecimal number that fits into bitLength bits.
        /// </summary>
        public static ResultClass ValidateHexInput(string input, int bitLength)
        {
            ulong maximum = bitLength >= 64 ? ulong.MaxValue : (1UL << bitLength) - 1;
            return ValidateHexInput(input, 0, maximum);
        }

        /// <summary>
        /// A text of at least minimumLength characters (its callers check port names, parity and stop
        /// bits for a minimum length).
        /// </summary>
        public static ResultClass ValidateInputLength(string input, int minimumLength)
        {
            return ValidateInputLength(input, minimumLength, -1);
        }

        /// <summary>
        /// A text of minimumLength to maximumLength characters; a maximum below the minimum means
        /// no maximum.
        /// </summary>
        public static ResultClass ValidateInputLength(string input, int minimumLength, int maximumLength)
        {
            int length = (input ?? string.Empty).Length;
            if (length < minimumLength)
            {
                return Error(minimumLength == 1 ? Texts.ValidateEmptyError : string.Format(Texts.ValidateLengthMinError, minimumLength));
            }
            if (maximumLength >= minimumLength && length > maximumLength)
            {
                return Error(string.Format(Texts.ValidateLengthMaxError, maximumLength));
            }
            return true;
        }

        /// <summary>
        /// A name of letters, digits and underscores, starting with a letter or underscore.
        /// </summary>
        public static ResultClass ValidateStrictName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return Error(Texts.ValidateEmptyError);
            }
            if (char.IsDigit(name[0]))
            {
                return Error(Texts.ValidateNameError);
            }
            foreach (char c in name)
            {
                if (!(c == '_' || (c < 128 && char.IsLetterOrDigit(c))))
                {
                    return Error(Texts.ValidateNameError);
                }
            }
            return true;
        }

        /// <summary>
        /// A name that is not empty, does not start or end with a space and holds no control
        /// characters.
        /// </summary>
        public static ResultClass ValidateName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return Error(Texts.ValidateEmptyError);
            }
            if (name.Trim().Length != name.Length)
            {
                return Error(Texts.ValidateNameBeginEndError);
            }
            foreach (char c in name)
            {
                if (char.IsControl(c))
                {
                    return Error(Texts.ValidateNameError);
                }
            }
            return true;
        }

        /// <summary>
        /// A file name without invalid characters.
        /// </summary>
        public static ResultClass ValidateFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return Error(Texts.ValidateEmptyError);
            }
            if (!PathClass.IsValidFileName(fileName))
            {
                return Error(Texts.ValidateFileNameError);
            }
            return true;
        }

        /// <summary>
        /// A bus address of 6 bytes, written as 12 hexadecimal characters.
        /// </summary>
        public static ResultClass ValidateBusAddress(string address)
        {
            return ValidateBusAddress(address, true);
        }

        /// <summary>
        /// A bus address in hexadecimal characters, exactly 12 (6 bytes); without fullLength the
        /// one character of an HSI bus address.
        /// </summary>
        public static ResultClass ValidateBusAddress(string address, bool fullLength)
        {
            address = (address ?? string.Empty).Trim();
            if (!fullLength)
            {
                return ValidateInputLength(address, 1, 1);
            }
            foreach (char c in address)
            {
                if (!Uri.IsHexDigit(c))
                {
                    return Error(Texts.ValidateBusAddressError);
                }
            }
            if (address.Length > 12 || (fullLength && address.Length != 12) || address.Length == 0)
            {
                return Error(Texts.ValidateBusAddressLengthError);
            }
            return true;
        }

        /// <summary>
        /// A date.
        /// </summary>
        public static ResultClass ValidateDateInput(string input)
        {
            input = (input ?? string.Empty).Trim();
            if (input.Length == 0)
            {
                return Error(Texts.ValidateDateMissingError);
            }
            DateTime value;
            if (!input.TryParseDate(out value))
            {
                return Error(Texts.ValidateDateTimeInvalidCharError);
            }
            return true;
        }

        /// <summary>
        /// A date with time.
        /// </summary>
        public static ResultClass ValidateDateTimeInput(string input)
        {
            return ValidateDateTimeInput(input, DateTime.MinValue, DateTime.MaxValue);
        }

        /// <summary>
        /// A date with time from minimum to maximum.
        /// </summary>
        public static ResultClass ValidateDateTimeInput(string input, DateTime minimum, DateTime maximum)
        {
            input = (input ?? string.Empty).Trim();
            if (input.Length == 0)
            {
                return Error(Texts.ValidateDateMissingError);
            }
            DateTime value;
            if (!input.TryParseDateTime(out value))
            {
                return Error(Texts.ValidateDateWithTimeError);
            }
            return CheckRange(value, minimum, maximum, minimum.Format(), maximum.Format());
        }

        /// <summary>
        /// A time span (e.g. "1 h 20 m") from minimum to maximum seconds.
        /// </summary>
        public static ResultClass ValidateTimeSpanInput(string input, double minimum, double maximum)
        {
            input = (input ?? string.Empty).Trim();
            if (input.Length == 0)
            {
                return Error(Texts.ValidateEmptyError);
            }
            double value;
            if (!input.TryParseTimeSpan(out value))
            {
                return Error(Texts.ValidateTimeSpanInvalidCharError);
            }
            return CheckRange(value, minimum, maximum, minimum.FormatTimeSpan(), maximum.FormatTimeSpan());
        }
    }
}
