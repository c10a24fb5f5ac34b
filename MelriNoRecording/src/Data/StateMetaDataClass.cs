/*
 * Holds whether the recording carries state data and a uint Key, saved to and loaded from a State
 * XML element. Both stay false and 0 until ReadFromXml runs, and RecordingDataClass reads Exists
 * to decide the size of the state array.
 */
using MelriNo.Io;

namespace MelriNo.Recording.Data {
  public sealed class StateMetaDataClass  {

    public readonly RecordingMetaDataClass Parent;
    private bool exists;
    private uint key;

    public StateMetaDataClass(RecordingMetaDataClass parent) {
      this.Parent = parent;
    }

    public bool Exists {
      get { return this.exists; }
    }

    public uint Key {
      get { return this.key; }
    }

    public override string ToString() {
      return "StateMetaData";
    }
    public void WriteToXml(XmlWriterClass writer) {
      writer.WriteStartElement("State");
      writer.WriteBoolean32Element("Exists", this.exists);
      writer.WriteUInt32Element("Key", this.key);
      writer.WriteEndElement();
    }

    public void ReadFromXml(XmlReaderClass reader) {
      reader.ReadStartElement("State");
      // Exists and Key are read in sequence, so the file must list them in the order WriteToXml
      // writes them.
      this.exists = reader.ReadBoolean32Element("Exists");
      this.key = reader.ReadUInt32Element("Key");
      reader.ReadEndElement();
    }
  }
}
