/*
 * Keeps an ordered list of named binary entries and stores it either as XML or as entries of an
 * INI section. Add copies the caller's stream bytes into a new read-only MemoryStream and enforces
 * a name length of 1 to 63. Every new entry draws its Number from a static counter shared by all
 * lists, and Remove(int) uses that number to find the entry. Both read methods clear the list
 * first and re-add what they read through Add, so the length check and the copying apply to loaded
 * data as well.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MelriNo.Io
{

	#region FavoritesClass
	/// <summary>
	/// A favorites object is a list of univeral applicable data.
	/// While the data itself is stored as memory stream the member functions
	/// WriteToIni() und ReadFromIni() allow for reading and writing favorites to disk.
	/// </summary>
	public class FavoritesClass
	{
				
		// public constants
		public const int MaxNameLength = 63; // to avoid the same existing entries in the list, the name field has a defined length
		/// <summary>
		/// Both Add overloads reject names shorter than this or longer than MaxNameLength through
		/// Validator.ValidateInputLength.
		/// </summary>
		public const int MinNameLength = 1;	
		
		// protected fields
		protected List<EntryClass> entries = new List<EntryClass>();
		
		#region EntryClass
		/// <summary>
		/// Holds one favorite: a name, a separately settable display text, the data stream and a
		/// process-wide number.
		/// </summary>
		public class EntryClass
		{
			// intenal static
			internal static int internalNumberCounter;
			
			public EntryClass(string name, MemoryStream data)
			{
				Name = name;
				Data = data;
				DisplayName = name;
				// The counter is read and then incremented, so the first entry created in the
				// process gets 0 and the next gets 1, whichever list they belong to.
				Number = internalNumberCounter++;
			}

			public int Number { get; set; } // runtime constant
			public string Name { get; set; }
			public string DisplayName { get; set; }
			/// <summary>
			/// Data can be swapped only through ReplaceData, which also rewinds the stream.
			/// </summary>
			public MemoryStream Data { get; private set; }
			public void ReplaceData(MemoryStream data)
			{
				Data = data;
				// Rewinding makes later readers start at the first byte of the new data.
				Data.Position = 0;
			}
			public override string ToString()
			{
				// DisplayName starts equal to Name but can be set on its own, so list displays may
				// differ from the stored key.
				return DisplayName;
			}
		}
		#endregion
		
		// properties
		public IList<EntryClass> Entries { get { return entries.AsReadOnly(); } }
		public int Count { get { return entries.Count; } }
		/// <summary>
		/// A linear search with exact, case-sensitive comparison that returns the first match, or
		/// -1 if there is none.
		/// </summary>
		public int IndexOf(string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			int index = -1;
			for (int i = 0; i < entries.Count; i++)
			{
				if (entries[i].Name == name)
				{
					index = i;
					break;
				}
			}

			return index;
		}
		
		// methods
		public void Add(string name, MemoryStream data)
		{
			// check argument
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			if(!Validator.ValidateInputLength(name, MinNameLength, MaxNameLength))
			{
				throw new System.FormatException("Name has no valid Format");
			}
				
			// copy memory stream
			byte[] buffer = data.ToArray();
			
			// ToArray copies the whole buffer regardless of Position, and the new stream is not
			// writable, so later changes to the caller's stream do not reach the entry.
			EntryClass entry = new EntryClass(name, new MemoryStream(buffer, false));

			// add item
			entries.Add(entry);
		}
		/// <summary>
		/// This overload stores the given object itself without copying its data.
		/// </summary>
		public void Add(EntryClass entry)
		{
			if (entry == null)
			{
				throw new ArgumentNullException("entry");
			}
			if(!Validator.ValidateInputLength(entry.Name, MinNameLength, MaxNameLength))
			{
				throw new System.FormatException("Name has no valid Format");
			}
			
			entries.Add(entry);
		}
		/// <summary>
		/// This searches by Number rather than by index and does nothing if no entry has that
		/// number.
		/// </summary>
		public void Remove(int number)
		{
			for (int i = 0; i < Count; i++)
			{
				if (entries[i].Number == number)
				{
					entries.RemoveAt(i);
					break;
				}
			}
		}
		public void RemoveAt(int index)
		{
			if (index < 0 || !(index < entries.Count))
			{
				throw new ArgumentOutOfRangeException("index", "index is " + index.ToString());
			}
			entries.RemoveAt(index);
		}
		public void Clear()
		{
			// The shared number counter goes on, so entries of other lists keep unique numbers.
			entries.Clear();
		}

		public void WriteToXml(XmlWriterClass writer)
		{
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			
			writer.WriteStartElement("Favorites", true);
			// The Count attribute tells ReadFromXml how many Favorite elements to read.
			writer.WriteInt32Attribute("Count", entries.Count);
			
			foreach(EntryClass entry in entries)
			{
				writer.WriteStartElement("Favorite", false);
				writer.WriteStringElement("Caption", entry.Name);
				writer.WriteMemoryStreamElement("Data", entry.Data);
				writer.WriteEndElement(false);
			}
			
			writer.WriteEndElement(true);
		}
		public void ReadFromXml(XmlReaderClass reader)
		{
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			
			// Existing entries are dropped before reading.
			Clear();
			
			reader.ReadStartElement("Favorites", true);
			int totalCount = 0;
			totalCount = reader.ReadInt32Attribute("Count");
			// Exactly Count entries are read, so any further Favorite elements are not consumed.
			for (int i = 0; i < totalCount; i++)
			{
				reader.ReadStartElement("Favorite", false);
				string name = reader.ReadStringElement("Caption");
				MemoryStream data = reader.ReadMemoryStreamElement("Data");
				reader.ReadEndElement(false);
				Add(name, data);
			}
			reader.ReadEndElement(true);
		}
		
		// serialization -> to temporary memory first!
		public void WriteToIni(IniClass ini, string sectionName)
		{
			if (ini == null)
			{
				throw new ArgumentNullException("ini");
			}
			if (sectionName == null)
			{
				throw new ArgumentNullException("sectionName");
			}
			ini.SelectSection(sectionName);

			// add entries sequential
			foreach (EntryClass entry in entries)
			{
				// Each entry is serialized into its own stream, and the CRC covers both the name
				// and the data so that ReadFromIni can detect damaged values.
				MemoryStream outputStream = new MemoryStream();
				BufferWriterClass bufferWriter = new BufferWriterClass(outputStream);
				bufferWriter.BeginCrc();
				bufferWriter.WriteString(entry.Name, StringStreamingEnum.Dynamic);
				bufferWriter.WriteMemoryStream(entry.Data);
				bufferWriter.EndCrc(true);
				// The INI key is the entry name, which ReadFromIni compares with the name stored
				// inside the value.
				ini.WriteMemoryStream(entry.Name, outputStream);
			}
		}
		
		public bool ReadFromIni(IniClass ini, string sectionName)
		{
			bool result = true;
			if(ini == null)
			{
				throw new ArgumentNullException("ini");
			}
			if(sectionName == null)
			{
				throw new ArgumentNullException("sectionName");
			}
			// Clearing first means that a missing section leaves an empty list and still returns
			// true.
			Clear();
			if(ini.SelectSection(sectionName))
			{
				IList<string> entryNames = ini.GetSectionEntryNames(sectionName);
				foreach(string entryName in entryNames)
				{
					try
					{
						MemoryStream inputStream = ini.ReadMemoryStream(entryName);
						BufferReaderClass bufferReader = new BufferReaderClass(inputStream);
						bufferReader.BeginCrc();
						string readEntryName = bufferReader.ReadString(StringStreamingEnum.Dynamic);
						MemoryStream data = bufferReader.ReadMemoryStream();
						// An entry with a bad CRC is skipped and marks the result false, but the
						// loop goes on with the other entries.
						if(!bufferReader.EndCrc())
						{
							result = false;
						}
						else if(entryName != readEntryName)
						{
							// A stored name that differs from its key also counts as a failure and
							// is not added.
							result = false;
						}
						else
						{
							Add(readEntryName, data);
						}
					}
					catch
					{
						// Any exception while reading one entry only marks failure; the remaining
						// entries are still read.
						result = false;
					}
				}
			}
			return result;
		}

	}
	#endregion

}
