/*
 * Holds one firmware memory segment: its inclusive address range, an EmptyState value, its binary
 * data and an optional CRC descriptor. A segment is built directly or read back by CreateFromXml,
 * which expects the same element layout and order that WriteToXml writes. VerifyCrc computes a 16-
 * or 32-bit CRC over the data from CrcStartAddress to CrcEndAddress. It compares that with the CRC
 * stored inside the data at CrcAddress, and on a match copies the stored value into CrcValue.
 */
using System;
using MelriNo.Io;

namespace MelriNo.Firmware
{
	public class SegmentClass
	{
		public BinaryDataClass Data;

		/// <summary>
		/// Builds a segment with no CRC: the type is None and every CRC field is zero, so VerifyCrc
		/// does no check.
		/// </summary>
		public SegmentClass(uint startAddress, uint endAddress, BinaryDataClass data, uint emptyState)
			: this(startAddress, endAddress, data, CrcTypeEnum.None, 0, 0, 0, 0, emptyState)
		{
		}

		public SegmentClass(uint startAddress, uint endAddress, BinaryDataClass data, CrcTypeEnum crcSize, uint crcValue, uint crcAddress, uint crcStartAddress, uint crcEndAddress, uint emptyState)
		{
			this.StartAddress = startAddress;
			this.EndAddress = endAddress;
			this.Data = data;
			this.CrcType = crcSize;
			this.CrcValue = crcValue;
			this.CrcAddress = crcAddress;
			this.CrcStartAddress = crcStartAddress;
			this.CrcEndAddress = crcEndAddress;
			this.EmptyState = emptyState;
		}

		public CrcTypeEnum CrcType { get; set; }
		public uint CrcValue { get; set; }
		public uint CrcStartAddress { get; set; }
		public uint CrcEndAddress { get; set; }
		public uint CrcAddress { get; set; }

		public uint StartAddress { get; set; }
		public uint EndAddress { get; set; }
		public uint EmptyState { get; set; }

		/// <summary>
		/// Taken from Data rather than computed from StartAddress and EndAddress.
		/// </summary>
		public int Size
		{
			get
			{
				return Data.Size;
			}
		}

		public void WriteToXml(XmlWriterClass writer)
		{
			writer.WriteStartElement("Segment");
			writer.WriteUInt32Element("StartAddress", StartAddress);
			writer.WriteUInt32Element("EndAddress", EndAddress);
			writer.WriteUInt32Element("EmptyState", EmptyState);
			Data.WriteToXml(writer, "Data");
			// CRC fields sit in their own nested Crc element, with the type written as its numeric
			// enum value.
			writer.WriteStartElement("Crc");
			writer.WriteUInt32Element("Type", (UInt32)CrcType);
			writer.WriteUInt32Element("Value", CrcValue);
			writer.WriteUInt32Element("Address", CrcAddress);
			writer.WriteUInt32Element("StartAddress", CrcStartAddress);
			writer.WriteUInt32Element("EndAddress", CrcEndAddress);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		public static SegmentClass CreateFromXml(XmlReaderClass reader)
		{
			uint startAddress, endAddress, emptyState;
			CrcTypeEnum crcSize;
			uint crcAddress, crcStartAddress, crcEndAddress, crcValue;
			BinaryDataClass data;

			reader.ReadStartElement("Segment");
			startAddress = reader.ReadUInt32Element("StartAddress");
			endAddress = reader.ReadUInt32Element("EndAddress");
			emptyState = reader.ReadUInt32Element("EmptyState");
			// The length counts both ends of the range, so start 0x1000 and end 0x1FFF give 0x1000
			// (4096) bytes.
			data = BinaryDataClass.CreateFromXml(reader, "Data", startAddress, (int)(endAddress - startAddress) + 1);
			reader.ReadStartElement("Crc");
			crcSize = (CrcTypeEnum)reader.ReadUInt32Element("Type");
			crcValue = reader.ReadUInt32Element("Value");
			crcAddress = reader.ReadUInt32Element("Address");
			crcStartAddress = reader.ReadUInt32Element("StartAddress");
			crcEndAddress = reader.ReadUInt32Element("EndAddress");
			reader.ReadEndElement();
			reader.ReadEndElement();

			return new SegmentClass(startAddress, endAddress, data, crcSize, crcValue, crcAddress, crcStartAddress, crcEndAddress, emptyState);
		}

		public ResultClass VerifyCrc()
		{
			// Returned unchanged when the CRC type is neither Crc16 nor Crc32, so such segments
			// pass without a check.
			ResultClass result = (ResultClass)true;

			if(CrcType == CrcTypeEnum.Crc16)
			{
				ushort calcedCrc = Data.CalcCrc16(CrcStartAddress, CrcEndAddress);
				ushort readCrc = Data.GetCrc16(CrcAddress);

				if(readCrc != calcedCrc)
				{
					result.ErrorMessage = Texts.FwuCrcError;
					result.Details = string.Format(Texts.SegmentCrc + ": {0:X04}   " + Texts.SegmentCalcedCrc + ": {1:X04}", readCrc, calcedCrc);
					return result;
				}
				// CrcValue is overwritten only after the stored and computed CRCs agree; on a
				// mismatch it keeps its earlier value.
				CrcValue = readCrc;
			}
			else if(CrcType == CrcTypeEnum.Crc32)
			{
				uint calcedCrc = Data.CalcCrc32(CrcStartAddress, CrcEndAddress);
				uint readCrc = Data.GetCrc32(CrcAddress);

				if(readCrc != calcedCrc)
				{
					result.ErrorMessage = Texts.FwuCrcError;
					result.Details = string.Format(Texts.SegmentCrc + ": {0:X08}   " + Texts.SegmentCalcedCrc + ": {1:X08}", readCrc, calcedCrc);
					return result;
				}
				CrcValue = readCrc;
			}
			return result;
		}
	}
}
