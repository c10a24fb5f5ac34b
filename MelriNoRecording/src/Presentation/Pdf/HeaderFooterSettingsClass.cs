/*
 * Keeps the PDF page header and footer layout as a tree: one settings object holds a header row
 * and a footer row, and each row holds a left, middle and right part. Each part stores a content
 * type, a user text and a path to a user graphic, and loads that graphic as a bitmap on demand,
 * falling back to one shared embedded logo when no path is set. Settings are read from and written
 * to the application INI under keys built by appending "_Header" or "_Footer", then "_Left",
 * "_Middle" or "_Right", then the field name to the caller's prefix. DeepCopy at each level yields
 * parts with their own path object and no loaded image.
 */
using MelriNo.Io;
using DrawingImage = System.Drawing.Image;
using DrawingBitmap = System.Drawing.Bitmap;

namespace MelriNo.Recording.Presentation.Pdf
{
	/// <summary>
	/// One slot of a header or footer row; the image in usergraphicImage belongs to this instance
	/// unless it is the shared logo.
	/// </summary>
	public class HeaderFooterPartClass
	{
		#region Construction

		/// <summary>
		/// Konstruiert eine neue Instanz dieser Klasse.
		/// </summary>
		/// <param name="defaultPartType">Der Standard-Header- bzw. Footer-Typ, der bei Instanziierung im entsprechenden Part verwendet wird.</param>
		public HeaderFooterPartClass(HeaderFooterPartTypeEnum defaultPartType)
		{
			// Only used as the fallback when the INI has no PartType key for this slot.
			this.defaultPartType = defaultPartType;
		}

		#endregion

		#region Properties

		public HeaderFooterPartTypeEnum PartType
		{
			get;
			set;
		}

		public string UserText
		{
			get;
			set;
		}

		public PathClass UserGraphic
		{
			set
			{
				// Only when the new path compares unequal is the loaded image released and
				// cleared, so the next LoadUserGraphic reads the new file; the shared logo is
				// never disposed because every part without a path points to the same object.
				if (value != userGraphic)
				{
					userGraphic = value;
					if (usergraphicImage != null && usergraphicImage != JalnonixLogo)
						usergraphicImage.Dispose();
					usergraphicImage = null;
				}
			}
			get { return userGraphic; }
		}

		/// <summary>
		/// Null until LoadUserGraphic runs, null again after the path changes, and still null if
		/// the path is set but the file does not exist.
		/// </summary>
		public DrawingImage UserGraphicImage
		{
			get { return usergraphicImage; }
		}

		#endregion

		#region Methoden

        /// <summary>
		/// Erstellt von diesem Settings-Objekt eine Flach-Kopie (Shallow Copy).
		/// Nur innerhalb dieser Klasse verwenden, nach außen hin durch DeepCopy kapseln.
		/// </summary>
		private HeaderFooterPartClass ShallowCopy()
		{
			// MemberwiseClone copies references, so the result still shares the path object and
			// the loaded image with this instance.
			return (HeaderFooterPartClass)MemberwiseClone();
		}

		public HeaderFooterPartClass DeepCopy()
		{
			HeaderFooterPartClass clone = ShallowCopy();
			// Clearing first matters: assigning the new path below may run the setter's disposal,
			// which would otherwise dispose the bitmap the original instance is still using.
			clone.usergraphicImage = null;
			// The path is rebuilt from its string form so the clone does not share the path
			// object.
			clone.UserGraphic = new PathClass((string)UserGraphic);
			return clone;
		}

		public void ReadFromApplicationSettings(string prefix)
		{
			// Missing keys give the constructor's default type, an empty text and an empty path,
			// which LoadUserGraphic turns into the logo; with prefix "Pdf_Header_Left" the type
			// key is "Pdf_Header_LeftPartType".
			PartType = ApplicationSettings.Ini.ReadEnum(prefix + "PartType", defaultPartType);
			UserText = ApplicationSettings.Ini.ReadString(prefix + "UserText", "");
			// Goes through the setter, so an image loaded for an earlier path is released.
			UserGraphic = (PathClass)ApplicationSettings.Ini.ReadString(prefix + "UserGraphic", "");
		}

		public void WriteToApplicationSettings(string prefix)
		{
			ApplicationSettings.Ini.WriteEnum(prefix + "PartType", PartType);
			ApplicationSettings.Ini.WriteString(prefix + "UserText", UserText);
			ApplicationSettings.Ini.WriteString(prefix + "UserGraphic", (string)UserGraphic);
		}
		
		/// <summary>
		/// Must run before UserGraphicImage is read for drawing; once an image is held, later calls
		/// do nothing.
		/// </summary>
		public void LoadUserGraphic()
		{
			// Benutzer-Grafik nur laden wenn sie noch nicht im entsprechenden Feld vorhanden ist
			if (usergraphicImage != null)
				return;
			
			if (PathClass.IsNullOrEmpty(UserGraphic))
			{
				usergraphicImage = JalnonixLogo;
			}
			else
			{
				// A missing file leaves the field null, so the early return does not apply and
				// every later call tries again.
				if (FileUtilities.Exists(UserGraphic))
				{
					// The bitmap is loaded straight from the file; at the forced 72 DPI below, a
					// 144 pixel wide image counts as 2 inches.
					usergraphicImage = new DrawingBitmap((string)UserGraphic);
					// Hier DPI des Bildes auf das des verwendeten Ausgabegeräts skalieren
					// normalerweise scheint das GDI+-Plus-Gerät mit 72 DPI zu arbeiten
					(usergraphicImage as DrawingBitmap).SetResolution(72, 72);
				}
			}
		}

		#endregion
		
		#region Fields
		
		/// <summary>
		/// Created once from the embedded resource and shared by all parts; the parts never dispose
		/// it.
		/// </summary>
		private static DrawingImage JalnonixLogo = new DrawingBitmap(Resources.JALNONIX_mit_Outline);
		private HeaderFooterPartTypeEnum defaultPartType;
		private PathClass userGraphic;
		private DrawingImage usergraphicImage;
		
		#endregion
	}

	/// <summary>
	/// Root of the tree; by default the header shows the user graphic, page caption and file name,
	/// and the footer shows the start time, nothing, and the page number.
	/// </summary>
	public class HeaderFooterSettingsClass
	{
		#region Construction

		public HeaderFooterSettingsClass()
		{
			Header = new HeaderFooterPartSettingsClass(
				HeaderFooterPartTypeEnum.UserGraphic,
				HeaderFooterPartTypeEnum.PageCaption,
				HeaderFooterPartTypeEnum.FileName);
			Footer = new HeaderFooterPartSettingsClass(
				HeaderFooterPartTypeEnum.StartTime,
				HeaderFooterPartTypeEnum.None, 
				HeaderFooterPartTypeEnum.PageNumber);
		}

		#endregion

		#region Properties

		public HeaderFooterPartSettingsClass Header
		{
			get;
			private set;
		}

		public HeaderFooterPartSettingsClass Footer
		{
			get;
			private set;
		}

		public bool WithGraphic
		{
			get
			{
				// True as soon as any of the six slots is set to show the user graphic.
				bool bActivated =
					(Header.Left.PartType   == HeaderFooterPartTypeEnum.UserGraphic)
					|| (Header.Middle.PartType == HeaderFooterPartTypeEnum.UserGraphic)
					|| (Header.Right.PartType  == HeaderFooterPartTypeEnum.UserGraphic)
					|| (Footer.Left.PartType   == HeaderFooterPartTypeEnum.UserGraphic)
					|| (Footer.Middle.PartType == HeaderFooterPartTypeEnum.UserGraphic)
					|| (Footer.Right.PartType  == HeaderFooterPartTypeEnum.UserGraphic);

				return bActivated;
			}
		}

		#endregion

		#region Methoden

		public HeaderFooterSettingsClass DeepCopy()
		{
			// The defaults from the constructor are thrown away at once, because both rows are
			// replaced by deep copies.
			HeaderFooterSettingsClass clone = new HeaderFooterSettingsClass();
			clone.Header = this.Header.DeepCopy();
			clone.Footer = this.Footer.DeepCopy();
			return clone;
		}

		/// <summary>
		/// The sectionName argument is not used; keys come only from prefix.
		/// </summary>
		public void ReadFromApplicationSettings(string sectionName, string prefix)
		{
			Header.ReadFromApplicationSettings(prefix + "_Header");
			Footer.ReadFromApplicationSettings(prefix + "_Footer");
		}

		public void WriteToApplicationSettings(string sectionName, string prefix)
		{
			Header.WriteToApplicationSettings(prefix + "_Header");
			Footer.WriteToApplicationSettings(prefix + "_Footer");
		}

		#endregion
	}

	/// <summary>
	/// One header or footer row with three slots; the row objects are fixed after construction and
	/// only replaced inside DeepCopy.
	/// </summary>
	public class HeaderFooterPartSettingsClass
	{
		#region Construction

		/// <summary>
		/// Konstruiert eine neue Instanz dieser Klasse.
		/// </summary>
		/// <param name="defaultPartTypeLeft">Der Standard-Header- bzw. Footer-Typ, der im linken Teil verwendet wird.</param>
		/// <param name="defaultPartTypeMiddle">Der Standard-Header- bzw. Footer-Typ, der im mittleren Teil verwendet wird.</param>
		/// <param name="defaultPartTypeRight">Der Standard-Header- bzw. Footer-Typ, der im rechten Teil verwendet wird.</param>
		public HeaderFooterPartSettingsClass(HeaderFooterPartTypeEnum defaultPartTypeLeft, HeaderFooterPartTypeEnum defaultPartTypeMiddle, HeaderFooterPartTypeEnum defaultPartTypeRight)
		{
			Left = new HeaderFooterPartClass(defaultPartTypeLeft);
			Middle = new HeaderFooterPartClass(defaultPartTypeMiddle);
			Right = new HeaderFooterPartClass(defaultPartTypeRight);
		}

		#endregion

		#region Properties

		public bool HasUserText
		{
			get{
				// Checks only this row, not the whole header and footer.
				return (Left.PartType   == HeaderFooterPartTypeEnum.UserText)
					|| (Middle.PartType == HeaderFooterPartTypeEnum.UserText)
					|| (Right.PartType  == HeaderFooterPartTypeEnum.UserText);
			}
		}
		
		public HeaderFooterPartClass Left
		{
			get;
			private set;
		}
		
		public HeaderFooterPartClass Middle
		{
			get;
			private set;
		}
		
		public HeaderFooterPartClass Right
		{
			get;
			private set;
		}
		
		#endregion
		
		#region Methoden

		public HeaderFooterPartSettingsClass DeepCopy()
		{
			// The None types are placeholders, since all three slots are replaced on the next
			// lines.
			HeaderFooterPartSettingsClass clone = new HeaderFooterPartSettingsClass(HeaderFooterPartTypeEnum.None, HeaderFooterPartTypeEnum.None, HeaderFooterPartTypeEnum.None);
			clone.Left = Left.DeepCopy();
			clone.Middle = Middle.DeepCopy();
			clone.Right = Right.DeepCopy();
			return clone;
		}

		public void ReadFromApplicationSettings(string prefix)
		{
			// Prefix "Pdf_Header" becomes "Pdf_Header_Left", "Pdf_Header_Middle" and
			// "Pdf_Header_Right" for the three slots.
			Left.ReadFromApplicationSettings(prefix + "_Left");
			Middle.ReadFromApplicationSettings(prefix + "_Middle");
			Right.ReadFromApplicationSettings(prefix + "_Right");
		}

		public void WriteToApplicationSettings(string prefix)
		{
			Left.WriteToApplicationSettings(prefix + "_Left");
			Middle.WriteToApplicationSettings(prefix + "_Middle");
			Right.WriteToApplicationSettings(prefix + "_Right");
		}

		#endregion
	}
}
