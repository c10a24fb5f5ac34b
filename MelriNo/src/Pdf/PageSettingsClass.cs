/*
 * Holds a page size and four margins in a chosen unit, saves them to an application settings
 * section under a key prefix, and converts margins to pixels with a converter built for 72.
 * Defaults and limits come in millimetre and inch forms, chosen by MarginUnit.
 */
using System;
using ComponentPro.Pdf.Graphics;
using static MelriNo.Io.ApplicationSettings;

namespace MelriNo.Pdf
{
    public class PageSettingsClass
    {
        #region members

        public const float MaxMarginValueInMm = 50f;
        /// <summary>
        /// 50 mm expressed in inches: 50 / 25.4 = 1.9685.
        /// </summary>
        private const float MaxMarginValueInInch = 1.9685f;
        private const float DefaultMarginValueInMm = 15f;
        /// <summary>
        /// 15 mm expressed in inches: 15 / 25.4 ≈ 0.590551.
        /// </summary>
        private const float DefaultMarginValueInInch = 0.590551f;
        private const float MillimetersPerInch = 25.4f;

        private readonly PdfUnitConvertor unitConverter = new PdfUnitConvertor(72);
        
        #endregion

        #region methods & functions
        
        public static float GetMaxMarginValue(MarginUnitEnum marginUnit)
        {
            return (marginUnit == MarginUnitEnum.Milimeter) ? MaxMarginValueInMm : MaxMarginValueInInch;
        }

        #endregion

        #region properties
        
        public SizeEnum Size { get; set; }

        public MarginUnitEnum MarginUnit { get; set; }

        /// <summary>
        /// Fallback used when a margin key is missing. It follows the current MarginUnit, so
        /// MarginUnit must be set first.
        /// </summary>
        private float DefaultMarginValue
        {
            get
            {
                return (MarginUnit == MarginUnitEnum.Milimeter) ? DefaultMarginValueInMm : DefaultMarginValueInInch;
            }
        }

        private PdfGraphicsUnit MarginUnitPdfGraphics
        {
            get
            {
                return (MarginUnit == MarginUnitEnum.Milimeter) ? PdfGraphicsUnit.Millimeter : PdfGraphicsUnit.Inch;
            }
        }

        public float MarginLeft { get; set; }

        public float MarginRight { get; set; }

        public float MarginTop { get; set; }

        public float MarginBottom { get; set; }

        /// <summary>
        /// Margins are stored as plain numbers in MarginUnit, so switching MarginUnit without
        /// converting them changes every pixel value.
        /// </summary>
        public float MarginLeftPixel
        {
            get
            {
                return unitConverter.ConvertToPixels(MarginLeft, MarginUnitPdfGraphics);
            }
        }

        public float MarginRightPixel
        {
            get
            {
                return unitConverter.ConvertToPixels(MarginRight, MarginUnitPdfGraphics);
            }
        }

        public float MarginTopPixel
        {
            get
            {
                return unitConverter.ConvertToPixels(MarginTop, MarginUnitPdfGraphics);
            }
        }

        public float MarginBottomPixel
        {
            get
            {
                return unitConverter.ConvertToPixels(MarginBottom, MarginUnitPdfGraphics);
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Rounds to three decimals. For example, 15 mm gives 15 / 25.4 = 0.59055…, which is stored
        /// as 0.591.
        /// </summary>
        public static float ConvertMmToIn(float mm)
        {
            return (float)Math.Round(mm / MillimetersPerInch, 3);
        }

        /// <summary>
        /// Rounds to whole millimetres. For example, 0.591 in gives 15.0114, which is stored as 15,
        /// so a mm→in→mm round trip returns 15.
        /// </summary>
        public static float ConvertInToMm(float inch)
        {
            return (float)Math.Round(inch * MillimetersPerInch, 0);
        }

        /// <summary>
        /// Keys are the prefix plus the field name, so prefix "Print" reads "PrintMarginLeft".
        /// Missing keys fall back to A4, millimetres and the unit's default margin.
        /// </summary>
        public void ReadFromApplicationSettings(string sectionName, string prefix)
        {
            Ini.SelectSection(sectionName);

            Size = Ini.ReadEnum(prefix + "Size", SizeEnum.A4);

            // MarginUnit is read before the margins because their defaults depend on it.
            MarginUnit = Ini.ReadEnum(prefix + "MarginUnit", MarginUnitEnum.Milimeter);          
            MarginLeft = Ini.ReadSingle(prefix + "MarginLeft", DefaultMarginValue);
            MarginRight = Ini.ReadSingle(prefix + "MarginRight", DefaultMarginValue);
            MarginTop = Ini.ReadSingle(prefix + "MarginTop", DefaultMarginValue);
            MarginBottom = Ini.ReadSingle(prefix + "MarginBottom", DefaultMarginValue);
        }

        /// <summary>
        /// Writes the same keys that ReadFromApplicationSettings reads, into the selected section.
        /// </summary>
        public void WriteToApplicationSettings(string sectionName, string prefix)
        {
            Ini.SelectSection(sectionName);

            Ini.WriteEnum(prefix + "Size", Size);

            Ini.WriteEnum(prefix + "MarginUnit", MarginUnit);
            Ini.WriteSingle(prefix + "MarginLeft", MarginLeft);
            Ini.WriteSingle(prefix + "MarginRight", MarginRight);
            Ini.WriteSingle(prefix + "MarginTop", MarginTop);
            Ini.WriteSingle(prefix + "MarginBottom", MarginBottom);
        }

        #endregion
    }    
}
