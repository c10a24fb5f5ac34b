using System;
using System.Linq;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// A date is represented as an integer value 
    /// </summary>
    class DateElementClass : DateTimeElementClass
    {
        /// <inheritdoc/>
        public override ResultClass ValidateData(string data)
        {
            return Validator.ValidateDateInput(data);
        }

        /// <inheritdoc/>
        protected override string GetData()
        {
            var unixTime = this.data.ToDateTime();

            // Shows only the date part of the stored Unix time.
            return unixTime.FormatDate();//Convert to local time as output
        }

        /// <inheritdoc/>
        protected override void SetData(string value)
        {
            _ = value ?? throw new ArgumentNullException(nameof(value));
            var unixTime = value.ParseDate().ToUInt32();
            //Remove time from UnixTime
            this.data = ValueUtilities.ExtractDate(unixTime);
        }
    }
}
