// Part of the ComponentPro.Pdf stand-in (commercial library, served by no registry): PDFsharp's platform-independent
// build finds no fonts by itself, so this resolver reads the family names and styles of the machine's TrueType files
// (Windows font folder, /usr/share/fonts and the like) and hands their bytes to PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PdfSharp.Fonts;

namespace ComponentPro.Pdf.Graphics
{
    /// <summary>
    /// Resolves font families to the machine's .ttf files; an unknown family falls back to DejaVu Sans,
    /// Liberation Sans, Arial or else the first font found.
    /// </summary>
    internal sealed class FontResolverClass : IFontResolver
    {
        private static readonly object sync = new object();
        private static bool installed;

        private static readonly string[] fallbackFamilies = { "DejaVu Sans", "Liberation Sans", "Arial" };

        private readonly List<FaceClass> faces = new List<FaceClass>();

        private sealed class FaceClass
        {
            public string Family;
            public bool Bold;
            public bool Italic;
            public string Path;
        }

        /// <summary>
        /// Sets this resolver as PDFsharp's font resolver, unless one is set already.
        /// </summary>
        public static void Install()
        {
            lock (sync)
            {
                if (!installed)
                {
                    if (GlobalFontSettings.FontResolver == null)
                    {
                        GlobalFontSettings.FontResolver = new FontResolverClass();
                    }
                    installed = true;
                }
            }
        }

        private FontResolverClass()
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            string[] folders =
            {
                Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
                "/usr/share/fonts",
                "/usr/local/share/fonts",
                Path.Combine(home, ".fonts"),
                Path.Combine(home, ".local/share/fonts")
            };
            foreach (string folder in folders)
            {
                if (folder.Length == 0 || !Directory.Exists(folder))
                {
                    continue;
                }
                foreach (string file in Directory.GetFiles(folder, "*.ttf", SearchOption.AllDirectories))
                {
                    FaceClass face = ReadFace(file);
                    if (face != null)
                    {
                        faces.Add(face);
                    }
                }
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            List<FaceClass> family = GetFamily(familyName);
            foreach (string fallback in fallbackFamilies)
            {
                if (family.Count > 0)
                {
                    break;
                }
                family = GetFamily(fallback);
            }
            if (family.Count == 0)
            {
                family = faces;
            }
            if (family.Count == 0)
            {
                return null;
            }
            FaceClass best = family[0];
            foreach (FaceClass face in family)
            {
                if (Score(face, isBold, isItalic) > Score(best, isBold, isItalic))
                {
                    best = face;
                }
            }
            return new FontResolverInfo(best.Path, isBold && !best.Bold, isItalic && !best.Italic);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(faceName);
        }

        /// <summary>
        /// Rates how well a face fits the asked style: a style the face lacks can be simulated,
        /// one it has too many cannot be taken away.
        /// </summary>
        private static int Score(FaceClass face, bool isBold, bool isItalic)
        {
            return ((face.Bold == isBold) ? 2 : 0) + ((face.Italic == isItalic) ? 1 : 0)
                - ((face.Bold && !isBold) ? 4 : 0) - ((face.Italic && !isItalic) ? 4 : 0);
        }

        private List<FaceClass> GetFamily(string familyName)
        {
            return faces.FindAll(face => string.Equals(face.Family, familyName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Reads the family name (name table, name 1) and the bold and italic bits (head table, macStyle)
        /// of a TrueType file; null when the file cannot be read.
        /// </summary>
        private static FaceClass ReadFace(string path)
        {
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    int tableCount = ReadUInt16(stream, 4);
                    long nameOffset = -1;
                    long headOffset = -1;
                    for (int i = 0; i < tableCount; i++)
                    {
                        string tag = Encoding.ASCII.GetString(Read(stream, 12 + i * 16, 4));
                        long offset = ReadUInt32(stream, 12 + i * 16 + 8);
                        if (tag == "name")
                        {
                            nameOffset = offset;
                        }
                        else if (tag == "head")
                        {
                            headOffset = offset;
                        }
                    }
                    if (nameOffset < 0 || headOffset < 0)
                    {
                        return null;
                    }
                    int macStyle = ReadUInt16(stream, headOffset + 44);
                    int count = ReadUInt16(stream, nameOffset + 2);
                    long strings = nameOffset + ReadUInt16(stream, nameOffset + 4);
                    string family = null;
                    for (int i = 0; i < count && family == null; i++)
                    {
                        long record = nameOffset + 6 + i * 12;
                        int platform = ReadUInt16(stream, record);
                        int nameId = ReadUInt16(stream, record + 6);
                        int length = ReadUInt16(stream, record + 8);
                        int offset = ReadUInt16(stream, record + 10);
                        if (nameId == 1 && (platform == 3 || platform == 0))
                        {
                            family = Encoding.BigEndianUnicode.GetString(Read(stream, strings + offset, length));
                        }
                        else if (nameId == 1 && platform == 1)
                        {
                            family = Encoding.ASCII.GetString(Read(stream, strings + offset, length));
                        }
                    }
                    if (family == null)
                    {
                        return null;
                    }
                    return new FaceClass { Family = family, Bold = (macStyle & 1) != 0, Italic = (macStyle & 2) != 0, Path = path };
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static byte[] Read(Stream stream, long position, int length)
        {
            byte[] buffer = new byte[length];
            stream.Position = position;
            if (stream.Read(buffer, 0, length) != length)
            {
                throw new EndOfStreamException();
            }
            return buffer;
        }

        private static int ReadUInt16(Stream stream, long position)
        {
            byte[] b = Read(stream, position, 2);
            return (b[0] << 8) | b[1];
        }

        private static long ReadUInt32(Stream stream, long position)
        {
            byte[] b = Read(stream, position, 4);
            return ((long)b[0] << 24) | ((long)b[1] << 16) | ((long)b[2] << 8) | b[3];
        }
    }
}
