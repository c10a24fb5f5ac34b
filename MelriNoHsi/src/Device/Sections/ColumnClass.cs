using System;
using System.Collections.Generic;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// A column represents a single Value-Column inside a TableElement inside the RecordedDataSection.
    /// </summary>
    public class ColumnClass
    {
        /// <summary>
        /// Caption of the tablecolumns
        /// </summary>
        public string Caption { get; private set; }

        /// <summary>
        /// type of column
        /// </summary>
        public byte Type { get; private set; }

        /// <summary>
        /// Number of decimals used for display
        /// </summary>
        public int Decimals { get; private set; }

        /// <summary>
        /// Contains the <see name="TextLinkSection.Texts"/> index of the columns Caption.
        /// Only valid if this column was created by <see cref="CreateFromXmlV03"/>.
        /// </summary>
        public ushort TextId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ColumnClass
        /// </summary>
        /// <param name="caption">Displayed caption of the column. Same as in ConfigFile.</param>
        /// <param name="type">data type of the column</param>
        /// <param name="decimals">Decimals that should be displayed</param>
        public ColumnClass(string caption, byte type, int decimals)
        {
            Caption = caption;
            Type = type;
            Decimals = decimals;
        }

        /// <summary>
        /// Initializes a new instance of the ColumnClass
        /// </summary>
        public ColumnClass()
        {
        }

        /// <summary>
        /// Helperfunction, especially abstracted to make Version 3 easier to implement.
        /// Creates a new instance of a ColumnClass from a deviceconfig file.
        /// </summary>
        /// <param name = "reader" > The <see name="CommonXmlReader"/> that should be used to read the data.
        /// The <see name="CommonXmlReader"/> must be in the correct position. </param>
        /// <returns> Returns a new Instance of <see name="ColumnClass"/> </returns>
        public static ColumnClass CreateFromXmlV03(CommonXmlReaderClass reader, TextsClass text)
        {
            // Fields are filled only after every attribute has passed its check, so a
            // FormatException leaves no half-built column behind.
            ColumnClass result = new ColumnClass();

            // Read Parameters
            // Column-Type
            string typeStr = reader.ReadStringAttribute("Type", string.Empty);
            // The attribute defaults to an empty string, so an empty value here means the Type
            // attribute was absent or empty.
            if (typeStr == "")
            {
                throw new FormatException("Missing Item-Type");
            }

            // Find index of column type - e.g. "Int8" -> 5
            int typeIndex = -1;
            for (int i = 0; i < ElementClass.ElementTypes.Length; i++)
            {
                // Lookup goes by list membership; the first matching index wins and becomes the
                // stored type byte.
                if (ElementClass.ElementTypes[i].Contains(typeStr))
                {
                    typeIndex = i;
                    break;
                }
            }

            // Check if column type is valid table column type.
            // Table column type are: Int8 (5), Int16 (6), Int32 (7), 
            //      Uint8 (8), Uint16 (9), Uint32 (10), Float32 (19), Float64 (21).
            List<int> validColumnTypes = new List<int>() { 5, 6, 7, 8, 9, 10, 19, 21 };
            // An unknown name leaves typeIndex at -1, which is not in the list, so unknown and
            // non-numeric types fail the same way.
            if (!validColumnTypes.Contains(typeIndex))
            {
                throw new FormatException("Invalid ColumnType: " + typeStr);
            }

            // Column-Caption
            string caption = reader.ReadStringAttribute("Caption", "");
            if (caption == "")
            {
                throw new FormatException("missing caption in Column");
            }

            // Column-Decimals
            int decimals = reader.ReadIntAttribute("Decimals", 0);
            // Decimals must lie in 0 to 10; a missing attribute defaults to 0, which passes.
            if (decimals < 0 || decimals > 10)
            {
                throw new FormatException("Decimals out of Range");
            }

            // Now fill result with data
            result.Caption = caption;
            // The cast is lossless because only indices up to 21 get past the check above.
            result.Type = (byte)typeIndex;
            result.Decimals = decimals;

            // ...and add caption to texts section
            result.TextId = (ushort)text.AddText(result.Caption);

            // The caption is added to the texts only when every check has passed, so a rejected
            // column adds no text.
            return result;
        }
    }
}
