
/*
 * Defines an immutable language entry that pairs a one-byte ID with an ISO code and a display
 * name, and provides three ready-made instances.
 */
namespace MelriNo.Hsi.Device {
    /// <summary>
    /// Representation of a language entry.
    /// </summary>
    public sealed class LanguageEntryClass {
        /// <summary>
        /// The predefined entries take IDs 0, 1 and 2 in order. Equality is not overridden, so
        /// entries compare by reference.
        /// </summary>
        public static readonly LanguageEntryClass English = new LanguageEntryClass(0, "en", "English");
        public static readonly LanguageEntryClass German = new LanguageEntryClass(1, "de", "Deutsch");
        public static readonly LanguageEntryClass French = new LanguageEntryClass(2, "fr", "Français");

        private readonly byte id;
        private readonly string isoCode;
        private readonly string name;

        /// <summary>
        /// Internal, so only code in this assembly can create more entries. Arguments are stored as
        /// given, without checks.
        /// </summary>
        internal LanguageEntryClass(byte id, string isoCode, string name) {
            this.id = id;
            this.isoCode = isoCode;
            this.name = name;
        }

        /// <summary>Language ID.</summary>
        public byte Id { get { return id; } }
        /// <summary>Language ISO code.</summary>
        public string IsoCode { get { return isoCode; } }
        /// <summary>Language name.</summary>
        public string Name { get { return name; } }

        public override string ToString() {
            return "{0}={1}:{2}".Format(Id, IsoCode, Name);
        }
    }
}
