using System.Collections.Generic;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Hpg
{
    /// <summary>
    /// What the HPG jobs read from a configurable device: its texts, material number, group and
    /// section ids, the measured value, the measurement ranges and the menu.
    /// </summary>
    public class HpgManagerClass
    {
        public HpgManagerClass()
        {
            Texts = new HpgTextsClass();
            SectionIds = new List<int>();
            Measurement = new HpgMeasurementClass();
            MeasurementRanges = new MeasurementRangeClass[0];
            Menu = new MenuClass();
        }

        public HpgTextsClass Texts { get; private set; }
        public uint MaterialNumber { get; set; }
        public ushort GroupId { get; set; }
        public IList<int> SectionIds { get; set; }
        public HpgMeasurementClass Measurement { get; private set; }
        public MeasurementRangeClass[] MeasurementRanges { get; set; }
        public MenuClass Menu { get; private set; }
    }

    /// <summary>
    /// The device's texts, numbered from 0 in the order of the text segment: zero terminated
    /// strings one after the other.
    /// </summary>
    public class HpgTextsClass
    {
        private readonly List<string> texts = new List<string>();

        public void ReadFromBuffer(BufferReaderClass reader)
        {
            texts.Clear();
            while (reader.UnreadBytes > 0)
            {
                texts.Add(reader.ReadString(StringStreamingEnum.ModBusHsiBp));
            }
        }

        public int Count
        {
            get { return texts.Count; }
        }

        public string Get(int id)
        {
            return id >= 0 && id < texts.Count ? texts[id] : "";
        }
    }

    /// <summary>
    /// The measured values of the device: Int16 raw values one after the other.
    /// </summary>
    public class HpgMeasurementClass
    {
        private readonly List<short> values = new List<short>();

        public void ReadFromBuffer(BufferReaderClass reader)
        {
            values.Clear();
            while (reader.UnreadBytes >= 2)
            {
                values.Add(reader.ReadInt16());
            }
        }

        public IList<short> Values
        {
            get { return values; }
        }
    }

    /// <summary>
    /// One measurement range: Int32 lower and upper value (scaled by the decimals), the decimals
    /// and the text id of the unit.
    /// </summary>
    public class MeasurementRangeClass
    {
        public double LowerValue { get; private set; }
        public double UpperValue { get; private set; }
        public int Decimals { get; private set; }
        public int UnitTextId { get; private set; }

        public void ReadFromBuffer(BufferReaderClass reader)
        {
            int lower = reader.ReadInt32();
            int upper = reader.ReadInt32();
            Decimals = reader.ReadByte();
            UnitTextId = reader.ReadByte();
            LowerValue = lower.ToDouble(Decimals);
            UpperValue = upper.ToDouble(Decimals);
        }
    }

    /// <summary>
    /// The menu: the entry ids of the standard and the user menu, each with its item once read.
    /// </summary>
    public class MenuClass
    {
        private readonly List<MenuEntryClass> entries = new List<MenuEntryClass>();

        public IList<MenuEntryClass> Entries
        {
            get { return entries; }
        }

        /// <summary>
        /// Takes the standard menu: one entry id per byte; replaces the earlier entries.
        /// </summary>
        public void ReadStandarEntriesFromBuffer(BufferReaderClass reader)
        {
            entries.Clear();
            ReadEntries(reader);
        }

        /// <summary>
        /// Adds the user menu: one entry id per byte.
        /// </summary>
        public void ReadExtendedEntriesFromBuffer(BufferReaderClass reader)
        {
            ReadEntries(reader);
        }

        private void ReadEntries(BufferReaderClass reader)
        {
            while (reader.UnreadBytes > 0)
            {
                entries.Add(new MenuEntryClass(reader.ReadByte()));
            }
        }

        public IList<int> GetEntryIds()
        {
            return entries.ConvertAll(e => e.EntryId);
        }

        public void SetMenuItem(int entryId, MenuItemClass item)
        {
            foreach (MenuEntryClass entry in entries)
            {
                if (entry.EntryId == entryId)
                {
                    entry.Item = item;
                }
            }
        }
    }

    public class MenuEntryClass
    {
        public MenuEntryClass(int entryId)
        {
            EntryId = entryId;
        }

        public int EntryId { get; private set; }
        public MenuItemClass Item { get; set; }
    }

    /// <summary>
    /// One menu item: a type byte (low 5 bits the type id), the text id of its caption and its
    /// value bytes, kept as they are and written back unchanged unless Value is set.
    /// </summary>
    public class MenuItemClass
    {
        public MenuItemClass(int typeId, HpgManagerClass hpgManager)
        {
            TypeId = typeId;
            HpgManager = hpgManager;
            Value = new byte[0];
        }

        public static MenuItemClass CreateFromBuffer(BufferReaderClass reader, HpgManagerClass hpgManager)
        {
            MenuItemClass item = new MenuItemClass(reader.ReadByte() & 0x1F, hpgManager);
            item.ReadFromBuffer(reader);
            return item;
        }

        public int TypeId { get; private set; }
        public HpgManagerClass HpgManager { get; private set; }
        public int TextId { get; private set; }
        public byte[] Value { get; set; }

        public string Caption
        {
            get { return HpgManager.Texts.Get(TextId); }
        }

        /// <summary>
        /// Reads what follows the type byte.
        /// </summary>
        public void ReadFromBuffer(BufferReaderClass reader)
        {
            TextId = reader.ReadByte();
            Value = reader.ReadData(reader.UnreadBytes);
        }

        public void WriteValueToBuffer(BufferWriterClass writer)
        {
            writer.WriteData(Value, 0, Value.Length);
        }
    }
}
