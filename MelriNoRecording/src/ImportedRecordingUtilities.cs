/*
 * Static helpers for imported recordings: null markers for 16- and 32-bit samples, a colour table,
 * range conversion, and handling of a "[Channels]"…"[End]" block inside a recording's info text.
 * GetExtChannelNames reads one name per line of that block, and DeleteExtChannelNames cuts the
 * block out, so a caller can apply the names and then strip them from the text.
 */
using System.Collections.Generic;
using System;
using System.IO;

namespace MelriNo.Recording
{
    /// <summary>
    /// contains definitions which the old trigC.dll or the old hsi.dll uses, you can find them under MelriNo.Data Library\Recording
    /// </summary>
    public static class ImportedRecordingUtilities
    {
        /// <summary>
        /// Null marker for 32-bit samples: the hex string parses to the value with only the sign
        /// bit set, which is the smallest int.
        /// </summary>
        public readonly static int NullValue = Convert.ToInt32("0x80000000", 16);
        /// <summary>
        /// Null marker for 16-bit samples, -32768 as a short; ReadDataFromBuffer compares it after
        /// widening to int.
        /// </summary>
        public readonly static short SmallNullValue = Convert.ToInt16("0x8000", 16);

        public static uint[] ColorTable = new uint[] { 16711680, 160, 32768, 16755200, 13631696, 6316287, 65535, 14737408, 11579568, 0 };

        /// <summary>
        /// Converts both integer bounds with the given decimal count into a double range.
        /// </summary>
        public static RangeStruct ConvertRange(int lowerValue, int upperValue, int decimals)
        {
            double lowerRange = lowerValue.ToDouble(decimals);
            double upperRange = upperValue.ToDouble(decimals);

            return new RangeStruct(lowerRange, upperRange);
        }

        /// <summary>
        /// Collects the lines between a "[Channels]" line and the next "[End]" line, each cut to at
        /// most 31 characters and then trimmed. Markers must match whole lines exactly. Empty lines
        /// give empty entries, which keeps positions aligned with channel indices. A null string
        /// makes StringReader throw.
        /// </summary>
        public static IList<string> GetExtChannelNames(string infoString)
        {
            StringReader strReader = new StringReader(infoString);

            string strLine = strReader.ReadLine();
            bool channelFound = false;

            List<string> names = new List<string>();

            while (strLine != null)
            {
                
                if (strLine == "[Channels]")
                    channelFound = true;
                else
                {
                    // Without an "[End]" line, every line after "[Channels]" is collected until
                    // the text runs out.
                    if (strLine == "[End]")
                    {
                        channelFound = false;
                        break;
                    }
                    else
                    {

                        if (channelFound)
                        {
                            string name = strLine.Substring(0, Math.Min(strLine.Length, 31)).Trim();
                            names.Add(name);
                        }
                    }
                }

                strLine = strReader.ReadLine();
            }

            return names;
        }

        /// <summary>
        /// Takes the text from the first "[Channels]" through the end of the first "[End]" (5
        /// characters) and deletes every occurrence of that exact text, leaving the surrounding
        /// line breaks in place. If either marker is missing, the string is left unchanged.
        /// </summary>
        public static void DeleteExtChannelNames(ref string infoString)
        {

            int startIndex = infoString.IndexOf("[Channels]");
            int endIndex = infoString.IndexOf("[End]");

            if (startIndex == -1 || endIndex == -1)
                return;

            string toDel = infoString.Substring(startIndex, endIndex - startIndex + 5);
            infoString = infoString.Replace(toDel, "");
        }

        public enum RecordingTypeEnum
        {
            SimpleCurv,
            TriggerCurv,
            Protocol,
            HsiLog,
            Textfile
        }

    }

}
