/*
 * Describes a text display with a fixed line length, created from XML in a lenient format and a
 * strict one, and holds the text to show as a string. WriteDataToBuffer sends the current text,
 * optionally packing each decimal point or comma into bit 7 of the character before it.
 * ValidateData counts characters the same way, so its length check matches what is written.
 * Reading from the buffer is not supported, so the display only receives data.
 */
using System;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.TestBench
{
    public class DisplayClass : ElementClass
    {
        #region Fields
        /// <summary>
        /// Current text; the factories start it at DefaultValue, and Data, GetValue and SetValue
        /// all read or replace it.
        /// </summary>
        private string value;
        #endregion

        private DisplayClass()
            : base()
        { }

        /// <summary>
        /// Lenient format: no attribute is required, a missing LineLength gives 0, and
        /// HandleCaptionName fills an empty Name or Caption.
        /// </summary>
        public static DisplayClass CreateFromXml(CommonXmlReaderClass reader)
        {
            DisplayClass newDisplay = new DisplayClass();
            newDisplay.LineLength = reader.ReadIntAttribute("LineLength", 0);
            newDisplay.PointsAreCrunched = reader.ReadBooleanAttribute("PointsAreCrunched", false);
            newDisplay.DefaultValue = reader.ReadStringAttribute("Default", string.Empty);
            // The current text starts as the default, so Data returns it before any SetValue.
            newDisplay.value = newDisplay.DefaultValue;

            newDisplay.Hint = reader.ReadStringAttribute("Hint", string.Empty);
            newDisplay.Caption = reader.ReadStringAttribute("Caption", string.Empty);
            newDisplay.Name = reader.ReadStringAttribute("Name", string.Empty);

            newDisplay.HandleCaptionName();

            return newDisplay;
        }
        public static DisplayClass CreateFromXmlV2(CommonXmlReaderClass reader)
        {
            ResultClass result = new ResultClass();

            DisplayClass newDisplay = new DisplayClass();
            // 'Length'-Attribute
            newDisplay.LineLength = reader.ReadIntAttribute("Length", 0);
            // The strict format reads the length from 'Length' and demands at least one character.
            if(newDisplay.LineLength < 1)
                throw new FormatException("Display-LineLenght is not given.");

            // 'PointsAreCrunched'-Attribute
            newDisplay.PointsAreCrunched = reader.ReadBooleanAttribute("PointsAreCrunched", false);
            // Reads the flag with default false and then with default true; an absent attribute
            // returns each default in turn and reaches the throw, while PointsAreCrunched="false"
            // returns false both times.
            if (newDisplay.PointsAreCrunched == false)
            {
                newDisplay.PointsAreCrunched = reader.ReadBooleanAttribute("PointsAreCrunched", true);
                if (newDisplay.PointsAreCrunched == true)
                    throw new FormatException("PointsAreCrunched are missing in XML.");
            }

            // 'InitValue'-Attribute
            newDisplay.DefaultValue = reader.ReadStringAttribute("InitValue", string.Empty);
            // The strict format rejects an empty start text, so a display built this way starts
            // with non-empty text.
            if(newDisplay.DefaultValue == string.Empty)
                throw new FormatException("Init-Value is empty.");
            newDisplay.value = newDisplay.DefaultValue;

            // 'Name'- and 'Caption'-Attribute
            newDisplay.Name = reader.ReadStringAttribute("Name", string.Empty);
            newDisplay.Caption = reader.ReadStringAttribute("Caption", string.Empty);
            if(newDisplay.Name == string.Empty || newDisplay.Caption == string.Empty)
                throw new FormatException("Name or Caption are not given.");

            if (newDisplay.Name != string.Empty)
            {
                // Valid strict name?
                result = Validator.ValidateStrictName(newDisplay.Name);
                if (!result)
                    throw new FormatException(result.ErrorMessage);
            }

            // 'Hint'-Attribute
            newDisplay.Hint = reader.ReadStringAttribute("Hint", string.Empty);

            return newDisplay;
        }
        #region Properties
        /// <summary>
        /// Number of display cells; ValidateData compares against it and WriteDataToBuffer uses it
        /// as the fixed output length.
        /// </summary>
        public int LineLength
        {
            get;
            private set;
        }
        public bool PointsAreCrunched
        {
            get;
            private set;
        }
        public string DefaultValue
        {
            get;
            private set;
        }
        #endregion

        #region Methods
        public override void WriteDataToBuffer(BufferWriterClass writer)
        {
            // Goes through Data, which returns the current text via GetData.
            string val = this.Data;
            // Packing example: "1..5" first becomes "1. .5", then the merge gives three bytes: '1'
            // with bit 7 set, a space with bit 7 set, and '5'.
            if (PointsAreCrunched)
            {
                if (val.Length > 0)
                {
                    // A leading point has no character to attach to, so a space is put in front to
                    // carry it.
                    if (val[0] == '.' || val[0] == ',')
                        val = val.Insert(0, " ");
                }
                // Decimal point at one element every time a space
                for (int i = 1; i < val.Length; i++)
                {
                    // Two points in a row get a space between them so each can merge into its own
                    // carrier; the loop bound follows the growing string.
                    if ((val[i] == '.' || val[i] == ',') && (val[i - 1] == '.' || val[i - 1] == ','))
                        val = val.Insert(i, " ");
                }
                // combine all decimal points with the element before them (one character with bit7 = 1)
                byte actChar = 0;
                string newVal = "";
                for (int i = 0; i < val.Length; i++)
                {
                    // Each character is cast to a byte, so only its low eight bits are sent.
                    actChar = (byte)val[i];
                    if (i + 1 < val.Length)
                    {
                        if (val[i + 1] == '.' || val[i + 1] == ',')
                        {
                            // Dezimalpunkt gefunden
                            actChar |= 0x80;
                            // Skips the point just folded into the current character.
                            i++;
                        }
                    }
                    newVal += ((char)actChar).ToString();
                }
                val = newVal;
            }
            // Written with the fixed length LineLength, whatever the length of the packed string.
            writer.WriteString(val, StringStreamingEnum.FixLength, LineLength);
        }

        /// <summary>
        /// In this case ReadDataFromBuffer isn't needed and therefore not supported.
        /// </summary>
        /// <param name="reader">BufferReader.</param>
        public override void ReadDataFromBuffer(BufferReaderClass reader)
        {
            throw new System.NotSupportedException("method DisplayClass.ReadDataFromBuffer isn't supported.");
        }

        protected override string GetData()
        {
            return GetValue();
        }
        /// <summary>
        /// The text is stored as given and its length is not checked here; ValidateData performs
        /// that check.
        /// </summary>
        protected override void SetData(string value)
        {
            SetValue(value);
        }
        public string GetValue()
        {
            return value;
        }
        public void SetValue(string value)
        {
            this.value = value;
        }
        #endregion
        /// <summary>
        /// Counts the cells a text would use once packed, without changing the current value, and
        /// stores the outcome in HasValidData.
        /// </summary>
        public ResultClass ValidateData(string value)
        {
            ResultClass result = true;

            int compLength;
            compLength = value.Length;

            // Each point that follows a non-point character merges into it and is subtracted; a
            // leading point, or one after another point, keeps its own cell, matching the spaces
            // WriteDataToBuffer inserts. For "1..5" the count is 3, for ".5" it is 2.
            if (PointsAreCrunched)
            {
                for (int i = 0; i < value.Length; i++)
                {
                    if (i > 0)
                    {
                        if (value[i] == '.' || value[i] == ',')
                        {
                            if (value[i - 1] != '.' && value[i - 1] != ',')
                                compLength--;
                        }
                    }
                }
            }

            // An error message naming the counted length and LineLength is attached only when the
            // text needs more cells than the line has.
            if (LineLength < compLength)
                result.ErrorMessage = string.Format(Texts.DisplayErrorMessage, compLength, LineLength);

            HasValidData = result;
            return HasValidData;
        }
    }
}
