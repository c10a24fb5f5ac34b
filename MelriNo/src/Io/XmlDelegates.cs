namespace MelriNo.Io
{
    /// <summary>
    /// Writes a document through the given writer (see XmlWriterClass.SaveTo...).
    /// </summary>
    public delegate void XmlWriteDelegate(XmlWriterClass writer);

    /// <summary>
    /// Reads a document through the given reader (see XmlReaderClass.LoadFrom...).
    /// </summary>
    public delegate void XmlReadDelegate(XmlReaderClass reader);

    /// <summary>
    /// Reads a plain XML document through the given reader (see CommonXmlReaderClass).
    /// </summary>
    public delegate void CommonXmlReadDelegate(CommonXmlReaderClass reader);
}
