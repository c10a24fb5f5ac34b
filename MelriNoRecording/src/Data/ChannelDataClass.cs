/*
 * Holds one channel's samples as a typed value array, plus optional minimum and maximum arrays of
 * the same type and length, and passes writing, extraction, reading and trimming on to each array
 * that exists. The constructor picks the concrete array class from the recording data type and
 * builds the min/max arrays only when asked. The other methods then skip the null ones. Reading
 * expects the same Channel element layout that writing produces (Values, then MinValues, then
 * MaxValues), so a channel being read must be built with the same min/max choice as the one that
 * was written.
 */
using System;
using System.Linq;
using MelriNo.Io;

namespace MelriNo.Recording.Data
{
    public class ChannelDataClass
    {
        public ValueDataClass Values
        {
            get; protected set;
        }
        public ValueDataClass MinValues
        {
            get; protected set;
        }
        public ValueDataClass MaxValues
        {
            get; protected set;
        }

        /// <summary>
        /// Int32, Int64, Single and Double each map to their own array class; any other enum value
        /// throws, so construction fails rather than producing a channel without values.
        /// </summary>
        private static ValueDataClass CreateValues(RecordingDataTypeEnum dataType, int count, int decimals)
        {
            ValueDataClass values = null;

            switch (dataType)
            {
                case RecordingDataTypeEnum.Int32:
                    values = new Int32DataClass(count, decimals);
                    break;
                case RecordingDataTypeEnum.Int64:
                    values = new Int64DataClass(count, decimals);
                    break;
				case RecordingDataTypeEnum.Single:
                	values = new Float32DataClass(count, decimals);
                    break;
				case RecordingDataTypeEnum.Double:
                	values = new Float64DataClass(count, decimals);
                    break;
                default:
                    throw new Exception("Invalid data type");
            }
            return values;
        }

        /// <summary>
        /// The min and max arrays share the value array's type, count and decimals, so any index
        /// refers to the same record in all three.
        /// </summary>
        public ChannelDataClass(RecordingDataTypeEnum dataType, int count, int decimals, bool withMinMax)
        {
            Values = CreateValues(dataType, count, decimals);
            if (withMinMax)
            {
                MinValues = CreateValues(dataType, count, decimals);
                MaxValues = CreateValues(dataType, count, decimals);
            }
            else
            {
                MinValues = null;
                MaxValues = null;
            }
        }

        public void WriteToXml(XmlWriterClass writer)
        {
            writer.WriteStartElement("Channel");
            Values.Write(writer, "Values");
            if (MinValues != null)
            {
                MinValues.Write(writer, "MinValues");
            }
            if (MaxValues != null)
            {
                MaxValues.Write(writer, "MaxValues");
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Gives every present array the same startIndex and recordCount, so the extracted arrays
        /// stay aligned record for record.
        /// </summary>
        public void ExtractToXml(XmlWriterClass writer, int startIndex, int recordCount)
        {
            writer.WriteStartElement("Channel");
            Values.WriteExtracted(writer, "Values", startIndex, recordCount);
            if (MinValues != null)
            {
                MinValues.WriteExtracted(writer, "MinValues", startIndex, recordCount);
            }
            if (MaxValues != null)
            {
                MaxValues.WriteExtracted(writer, "MaxValues", startIndex, recordCount);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads in the written order; whether the min/max elements are expected depends only on
        /// how this instance was constructed, not on the input.
        /// </summary>
        public void ReadFromXml(XmlReaderClass reader)
        {
            reader.ReadStartElement("Channel");
            Values.Read(reader, "Values");
            if (MinValues != null)
            {
                MinValues.Read(reader, "MinValues");
            }
            if (MaxValues != null)
            {
                MaxValues.Read(reader, "MaxValues");
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// A Min or Max selection reads the min or max array, which exists only when the channel
        /// was built with withMinMax; any other selection uses the plain values.
        /// </summary>
        public RangeStruct GetActualRange(int index, int count, MinMaxVisibleEnum minMaxSelection)
        {
            if (minMaxSelection == MinMaxVisibleEnum.Min)
            {
                return MinValues.GetActualRange(index, count);
            }
            else if (minMaxSelection == MinMaxVisibleEnum.Max)
            {
                return MaxValues.GetActualRange(index, count);
            }
            else
            {
                return Values.GetActualRange(index, count);
            }
        }

        /// <summary>
        /// Trims all present arrays with the same start and count to keep them index-aligned.
        /// </summary>
        public void Adjust(int start, int count)
        {
            Values.Adjust(start, count);
            if (MinValues != null)
            {
                MinValues.Adjust(start, count);
            }
            if (MaxValues != null)
            {
                MaxValues.Adjust(start, count);
            }
        }
    }
}
