using System;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// A time of day is represented as an integer value: the seconds since midnight.
    /// </summary>
    class TimeElementClass : DateTimeElementClass
    {
        /// <inheritdoc/>
        public override ResultClass ValidateData(string data)
        {
            DateTime value;
            return data.TryParseTime(out value) ? (ResultClass)true : new ResultClass(Texts.InvalidTime);
        }

        /// <inheritdoc/>
        protected override string GetData()
        {
            return this.data.ToDateTime().FormatTime();
        }

        /// <inheritdoc/>
        protected override void SetData(string value)
        {
            _ = value ?? throw new ArgumentNullException(nameof(value));
            this.data = (uint)value.ParseTime().TimeOfDay.TotalSeconds;
        }
    }
}
