using System;
using System.Collections.Generic;
using MelriNo.Io;

namespace MelriNo.Hsi.Device.Sections
{
    /// <summary>
    /// Base class for all elements that can be visualized inside the HSI.
    /// It also provides methods for the creation of the respective subclasses.
    /// </summary>
    public abstract class ElementClass
    {
        /// <summary>
        /// Number of known element types.
        /// </summary>
        public const int ElementCount = 25;

        /// <summary>
        /// List of strings allowed for XML attribute "Type" in V3 Configfiles.
        /// Doesn't include meta-types as linkout or divider (thay aren't allowed).
        /// </summary>
        public static readonly List<string>[] ElementTypes = new List<string>[]{
            new List<string>() { "Label"             },        //     0
            new List<string>() { "Link"              },        //     1
            new List<string>() { "Divider"           },        //     2
            new List<string>() { "String"            },        //     3
            new List<string>() { ""                  },        //     4   Password (obsolete)
            new List<string>() { "Int8"              },        //     5
            new List<string>() { "Int16"             },        //     6
            new List<string>() { "Int32",            },        //     7
            new List<string>() { "Uint8",            },        //     8
            new List<string>() { "Uint16"            },        //     9
            new List<string>() { "Uint32"            },        //    10
            new List<string>() { "Date"              },        //    11
            new List<string>() { "Time"              },        //    12
            new List<string>() { "Bool"              },        //    13
            new List<string>() { "List"              },        //    14
            new List<string>() { "ListItem"          },        //    15
            new List<string>() { ""                  },        //    16   Send link (obsolete)
            new List<string>() { ""                  },        //    17   Timer (obsolete)
            new List<string>() { ""                  },        //    18   Flash (obsolete)
            new List<string>() { "Float32"           },        //    19
            new List<string>() { "DateTime"          },        //    20
            new List<string>() { "Float64"           },        //    21
            new List<string>() { "UnterminatedString"},        //    22
            new List<string>() { "CheckList"         },        //    23
            new List<string>() { "CheckListItem"     }         //    24
        };

        /// <summary>
        /// List of strings corresponding to the elements in <see cref="ElementTypes"/> that should
        /// be used for additional info.
        /// </summary>
        private static readonly string[] additionalInfo = new string[] {
            "Kind",     //     0
            "",         //     1
            "",         //     2
            "Size",     //     3
            "",         //     4
            "Decimals", //     5
            "Decimals", //     6
            "Decimals", //     7
            "Decimals", //     8
            "Decimals", //     9
            "Decimals", //    10
            "",         //    11
            "",         //    12
            "",         //    13
            "Length",   //    14
            "",         //    15
            "",         //    16
            "",         //    17
            "",         //    18
            "Decimals", //    19
            "",         //    20
            "Decimals", //    21
            "Size",     //    22
            "Length",   //    23
            ""          //    24
        };

        /// <summary>
        /// List of types indexed by item number that should be used for new instances -
        /// called when reading deviceConfig file binary or XMLv3 format.
        /// </summary>
        internal static Type[] classTypes = new Type[] {
            typeof(LabelElementClass),              //         0
            typeof(LinkElementClass),               //         1
            typeof(DividerElementClass),            //         2
            typeof(StringElementClass),             //         3
            typeof(PasswordElementClass),           //         4
            typeof(Int8ElementClass),               //         5
            typeof(Int16ElementClass),              //         6
            typeof(Int32ElementClass),              //         7
            typeof(UInt8ElementClass),              //         8
            typeof(UInt16ElementClass),             //         9
            typeof(UInt32ElementClass),             //        10
            typeof(DateElementClass),               //        11   DefaultValue: Convert to 01.01.1970 converted in localtime
            typeof(TimeElementClass),               //        12   DefaultValue: Convert to 00:00 in localtime
            typeof(CheckBoxElementClass),           //        13
            typeof(ListElementClass),               //        14   DefaultValue: 0
            typeof(ListItemElementClass),           //        15
            typeof(SendLinkElementClass),           //        16
            typeof(TimerElementClass),              //        17
            typeof(FlashElementClass),              //        18
            typeof(Float32ElementClass),            //        19
            typeof(DateTimeElementClass),           //        20   DefaultValue: Convert to 01.01.1970 00:00 in localtime
            typeof(Float64ElementClass),            //        21
            typeof(UnterminatedStringElementClass), //        22
            typeof(CheckListElementClass),          //        23   DefaultValue: 0
            typeof(CheckListItemElementClass)       //        24
        };

        /// <summary>
        /// Validates a data (that was entered by user) returns the result in an <see cref="ResultClass"/>.
        /// </summary>
        /// <param name="data">Data that should be validated.</param>
        public abstract ResultClass ValidateData(string data);

        /// <summary>
        /// Get's the number of bytes an element needs in the dataStream.
        /// </summary>
        public abstract int GetDataSize();

        /// <summary>
        /// Counts the objects created by <see cref="CreateInstance"/>.
        /// </summary>
        private static int createdCount;

        /// <summary>
        /// Indicates whether the element is hidden inside a group.
        /// Virtual to allow change of behaviour in descendants, eg. DividerElementClass
        /// </summary>
        public virtual bool HiddenInGroup
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the data of the represented element from a given <see cref="BufferReaderClass"/>.
        /// </summary>
        /// <param name="reader">BufferReader to be used to read the data.</param>
        internal abstract void ReadDataFromBuffer(BufferReaderClass reader);

        /// <summary>
        /// Writes the data of the represented element to a given <see cref="BufferWriterClass"/>.
        /// </summary>
        /// <param name="writer">BufferWriter that the data should be written to.</param>
        internal abstract void WriteDataToBuffer(BufferWriterClass writer);

        /// <summary>
        /// Returns the data as string representation the same format the user would get/enter to/from
        /// the HSI display.
        /// </summary>
        protected abstract string GetData();

        /// <summary>
        /// Try to set the data by converting it from a string in the users format.
        /// </summary>
        /// <param name = "value" > contains data the way as it should be converted and set in the element. </param>
        protected abstract void SetData(string value);

        /// <summary>
        /// Retrieves the type of the represented element as an number used internally.
        /// </summary>
        private byte GetKindOfElement()
        {
            // Gives 255 when the type is not in classTypes, because -1 is cast to a byte.
            return (byte)Array.IndexOf(classTypes, this.GetType());
        }

        /// <summary>
        /// Creates a new instance of the class that represents the element with number <paramref name="elementNumber"/>.
        /// </summary>
        /// <param name="elementNumber">Number of the element the new object should represent.</param>
        public static ElementClass CreateInstance(int elementNumber)
        {
            ElementClass retVal = null;

            //Create instance of respective class
            if (elementNumber >= classTypes.Length || elementNumber < 0)
            {
                throw new ArgumentOutOfRangeException("elementNumber", FormatExtensions.Format("{0} is out of Range.", elementNumber));
            }

            var returnType = classTypes[elementNumber];
            if (returnType != null)
            {
                object obj = Activator.CreateInstance(returnType);
                retVal = obj as ElementClass;
                retVal.elementNumber = elementNumber;

                // The counter is static and shared; Ids are unique per process, not per file.
                // Example: element 5, 12th created, gives "05-012".
                createdCount++;
                retVal.id = FormatExtensions.Format(elementNumber, 2) + "-" + FormatExtensions.Format(createdCount, 3);
            }
            return retVal;
        }

        /// <summary>
        /// Creates an element from the data in the specified stream (<paramref name="reader"/>) containing a binary
        /// display file for the HSI V3.
        /// </summary>
        /// <param name="reader">A <see cref="BufferReaderClass"/> that contains a binary display V3 file.</param>
        /// <returns>The created element - either a new instance of a subclass or the element is <c>null</c> if creation
        ///          failed.</returns>
        public static ElementClass CreateFromBuffer(BufferReaderClass reader)
        {
            ushort textID = reader.ReadUInt16();
            byte kindOfElement = reader.ReadByte();
            byte additionalInfo = reader.ReadByte();

            //Create instance of respective class

            ElementClass retVal = ElementClass.CreateInstance(kindOfElement);

            retVal.TextId = textID;
            retVal.AdditionalInfo = additionalInfo;

            return retVal;
        }

        /// <summary>
        /// Creates a new instance from the XML data provided in <paramref name="reader"/>.
        /// </summary>
        /// <param name="reader">Contains the (XML) data that should be converted to an instance of
        /// an element class.</param>
        public static ElementClass CreateFromXml(CommonXmlReaderClass reader)
        {
            int textLinkId = reader.ReadIntAttribute("TextId", 0);
            int kindOfElement = reader.ReadIntAttribute("Type", -1);

            ElementClass result = CreateInstance(kindOfElement);
            // UnterminatedString is rejected in this older XML format even though its type number
            // exists.
            if (result == null || result is UnterminatedStringElementClass)
            {
                throw new FormatException("Unknown element type " + kindOfElement.ToString());
            }

            result.TextId = (ushort)textLinkId;
            result.AdditionalInfo = (byte)reader.ReadIntAttribute("AdditionalInfo", 0);
            result.Name = reader.ReadStringAttribute("Name", "");
            result.Hint = reader.ReadStringAttribute("Hint", "");
            result.ReadOnly = reader.ReadBooleanAttribute("ReadOnly", false);
            result.Hidden = reader.ReadBooleanAttribute("Hidden", false);
            //Properties that are not written to the device
            result.AsHex = false;
            return result;
        }

        /// <summary>
        /// Creates a new instance from the XML data provided in <paramref name="reader"/>.
        /// </summary>
        /// <param name="reader">Contains the (XML) data that should be converted to an instance of
        /// an element class.</param>
        /// <param name="text">This function adds all text (like caption) of read element to the textfield
        /// to obtain a valid textLink.</param>
        public static ElementClass CreateFromXmlV03(CommonXmlReaderClass reader, TextsClass text)
        {
            //Find additional Info - e.g Decimals for numbers
            string typeItem = reader.ReadStringAttribute("Type", string.Empty);
            if (typeItem == "")
            {
                throw new FormatException("Missing Item-Type");
            }

            //Find index of typeItem - e.g. "Label" -> 0
            int kindOfElement = -1;
            for (int i = 0; i < ElementClass.ElementTypes.Length; i++)
            {
                if (ElementClass.ElementTypes[i].Contains(typeItem))
                {
                    kindOfElement = i;
                    break;
                }
            }

            //Check if type is valid
            if (kindOfElement == -1)
            {
                throw new FormatException("Unknown element type: " + typeItem);
            }

            //Determine right class
            ElementClass result = CreateInstance(kindOfElement);

            //Check if an instance was created
            if (result == null)
            {
                throw new FormatException("Unknown element type: " + typeItem);
            }

            result.Caption = reader.ReadStringAttribute("Caption", "");
            // The attribute name depends on the type, such as "Decimals" for numbers or "Size" for
            // strings.
            result.AdditionalInfo = (byte)reader.ReadIntAttribute(additionalInfo[kindOfElement], 0); //Possible readable entries: Decimals, Size, Kind
            result.Name = reader.ReadStringAttribute("Name", "");
            result.Hint = reader.ReadStringAttribute("Hint", "");
            result.ReadOnly = reader.ReadBooleanAttribute("ReadOnly", false);
            result.Hidden = reader.ReadBooleanAttribute("Hidden", false);
            result.AsHex = reader.ReadBooleanAttribute("AsHex", false);

            //Basic Consistency Test
            if (result is DividerElementClass)
            {
                // A divider must have no caption; every other element must have one.
                if (result.Caption != "")
                {
                    throw new FormatException("Divider with Caption");
                }
            }
            else
            {
                if (result.Caption == "")
                {
                    throw new FormatException("missing caption in Element");
                }
            }
            // Labels and dividers are not referenced by name, so only other elements need a strict
            // name.
            if (!(result is LabelElementClass) && !(result is DividerElementClass))
            {
                if (result.Name == "")
                {
                    throw new FormatException("missing name in Element: " + result.Caption);
                }
                ResultClass r1 = Validator.ValidateStrictName(result.Name);
                if (!r1)
                {
                    throw new FormatException("invalid name \"" + result.Name + "\" in Element: " + result.Caption);
                }
            }

            //Test additional Info
            switch (additionalInfo[kindOfElement])
            {
                case "Decimals":
                    if (result.AdditionalInfo < 0 || result.AdditionalInfo > 10)
                    {
                        throw new FormatException("Decimals out of Range in Element: " + result.Name);
                    }
                    break;
                case "Size":
                    // Size is 1 to 249; 0 is rejected because a missing attribute reads as 0.
                    if (result.AdditionalInfo < 1 || result.AdditionalInfo > 249)
                    {
                        throw new FormatException("Size don't exists, or out of Range in Element: " + result.Name);
                    }
                    break;

                case "Kind":
                    if (result.AdditionalInfo < 0 || result.AdditionalInfo > 2)
                    {
                        throw new FormatException("Kind out of Range in Element: " + result.Name);
                    }
                    break;

                case "Length":
                    //Length of CheckList is limitd to 8
                    if (result is CheckListElementClass && (result.AdditionalInfo < 0 || result.AdditionalInfo > 8))
                    {
                        throw new FormatException("Length out of Range in Element: " + result.Name);
                    }
                    break;
            }

            //Only some elements may be displayed in Hex-Mode
            //All other ones must be excluded!
            //Currently only uint ones are including
            if (result.AsHex)
            {
                if (!(result is UInt32ElementClass || result is UInt16ElementClass || result is UInt8ElementClass))
                {
                    throw new FormatException("Only Uint-Datatype can be displayed in Hex-Format Element: " + result.Name);

                }
                // Hex output requires no decimals, so AdditionalInfo must be 0.
                if (result.AdditionalInfo != 0)
                {
                    throw new FormatException("Only data without decimals can be displayed in Hex-Format Element: " + result.Name);
                }
            }
            // The caption is added to the texts only after every check has passed.
            result.TextId = (ushort)text.AddText(result.Caption);

            return result;
        }

        /// <summary>
        /// Protects against instanzation of the class ElementClass.
        /// </summary>
        protected ElementClass()
        {
        }

        /// <summary>
        /// Number of the kind of element this object represents.
        /// </summary>
        protected int ElementNumber
        {
            get
            {
                return elementNumber;
            }
        }

        /// <summary>
        /// Number of the kind of element (index in <see cref="classTypes"/>).
        /// </summary>
        protected int elementNumber;

        /// <summary>
        /// Id of the element built from element number and a counter, like 03-012.
        /// </summary>
        protected string id;

        /// <summary>
        /// Returns a string that represents the id of the element as XX-XXX.
        /// </summary>
        public string Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Indicates whether an element is shown as readonly.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Indicates whether an element is hidden.
        /// </summary>
        public bool Hidden { get; set; }

        /// <summary>
        /// A name for referncing an item or line inside a actor - only text no specialsigns  allowed. 
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Tipptext for an item in an Actor.
        /// </summary>
        public string Hint { get; set; }

        /// <summary>
        /// Contains the <see name="TextLinkSection.Texts"/> index of the Element's Caption.
        /// Only valid if this element was created by <see cref="CreateFromXmlV03"/>.</summary>
        public ushort TextId { get; set; }

        /// <summary>
        /// Defines the kind of the element as index in <see cref="classTypes"/>.
        /// </summary>
        public byte KindOfElement
        {
            get
            {
                return GetKindOfElement();
            }
        }

        /// <summary>
        /// <para>Has different functions in dependence of elementKind.</para>
        /// <para>Indicaten kind of number, string, nothing, list, label. For example: Int32, ASCII, ...</para>
        /// <para>Indicates e.g. length of a string, decimals for a number, or additional kind of number.</para>
        /// </summary>
        public byte AdditionalInfo { get; set; }

        /// <summary>
        /// Caption of an item or line inside an actor - any text allowed.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Holds the representative data of an item or line inside an actor - any numbers allowed.
        /// Note that the data is read and written in the user's format (like localized, metric, imperial).
        /// Thus also the hole object must be initialized if this property is written.
        /// </summary>
        public string Data
        {
            get
            {
                return GetData();
            }
            set
            {
                SetData(value);
            }
        }

        /// <summary>
        /// Property to controll if an element should be displayed in hex representation.
        /// </summary>
        public bool AsHex { get; set; }

        /// <summary>
        /// Returns data how it would/should be printed to the HSI display or in a file.
        /// </summary>
        public virtual string GetPrintData()
        {
            return GetData();
        }

        /// <summary>
        /// Writes important data of an element to a buffer.
        /// </summary>
        /// <param name="writer">The buffer the data should be written to.</param>
        public void WriteToElementList(BufferWriterClass writer)
        {
            // Four bytes per entry, in the same order CreateFromBuffer reads them: text id, kind,
            // additional info.
            writer.WriteUInt16(TextId);
            writer.WriteByte(KindOfElement);
            writer.WriteByte(AdditionalInfo);
        }
    }
}
