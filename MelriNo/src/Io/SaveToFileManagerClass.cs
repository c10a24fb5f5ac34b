using System;
using System.Collections.Generic;

namespace MelriNo.Io
{
	/// <summary>
	/// This manager class can be used in windows that save files (including those
	/// that save to same name in different folder).
	/// </summary>
	public class SaveToFileManagerClass
	{
		
		// fields
		public IList<FileEntryClass> FileEntries;
		
		// options
		private List<PathClass> newFileNames = new List<PathClass>();

		// methods
		public SaveToFileManagerClass()
		{
			// set defaults
			DefineNewFileName = false;
			
			// If the current directory cannot be read the result is ignored and the destination
			// stays an empty path.
			DirectoryUtilities.GetCurrentDirectory(out PathClass temporary);
			DestinationFolder = temporary;
			Extension = "";
			NewFileNamePattern = "";
			// Computed once here so NewFileNames is never stale before the caller sets entries and
			// options.
			UpdateNewFileNames();
		}

		// properties: options
		public bool DefineNewFileName { get; set; } // if true file names are built from NewFileNamePattern, else from the entry name and number
		public string NewFileNamePattern { get; set; } // pattern to define the new file name
		public PathClass DestinationFolder { get; set; } // destination folder for all new file names
		public string Extension { get; set; } // new extension for the new file names (might be "" for not changing the extension)
		public int ResolveConflict { get; set; } // conflict resolution
		// properties: behaviour
		public IList<PathClass> NewFileNames { get { return newFileNames.AsReadOnly(); } } // new file name for the file entry according to destination path and extension
		public void UpdateNewFileNames()
		{
			// all new file names
			Result = true;
			// On error the loop stops early, so the list then holds only the names built before
			// the failing entry.
			newFileNames.Clear();
			if (FileEntries != null)
			{
				for (int i = 0; i < FileEntries.Count; i++)
				{
					PathClass newFileName = new PathClass(DestinationFolder);
					if (DefineNewFileName)
					{
						// name of entry replaced with new pattern
						string newFileNameText = FileEntries[i].GetNewFileName(i, NewFileNamePattern);

						if (PathClass.IsValidFileName(newFileNameText))
						{
							newFileName = newFileName.ReplaceFileName(newFileNameText);
						}
						else
						{
							Result.ErrorMessage = Texts.SaveToFileInvalidChars;
							break;
						}
					}
					else
					{
						// Without a pattern the name is the entry name plus its number formatted
						// to 5 places, for example "Scan-00042".
						string newFileNameText = FileEntries[i].Name + "-" + FileEntries[i].Number.Format(5);
						newFileName = newFileName.ReplaceFileName(newFileNameText);
					}
					// The extension is replaced after the name so that both naming branches get it
					// and the duplicate test compares full names.
					newFileName = newFileName.ReplaceExtension(Extension);
					// Two entries producing the same target name make the whole set ambiguous, so
					// building stops with an error.
					if (newFileNames.Contains(newFileName))
					{
						Result.ErrorMessage = Texts.SaveToFileNameNotClearly;
						break;
					}
					else
					{
						newFileNames.Add(newFileName);
					}
				}
			}
		}
		public ResultClass Result { get; private set; }
		/// <summary>
		/// Only checks whether a file already exists at the target; index must be below
		/// NewFileNames.Count.
		/// </summary>
		public bool NewFileNameHasConflict(int index)
		{
			return FileUtilities.Exists(NewFileNames[index]);
		}
		public bool AnyNewFileNameHasConflict()
		{
			bool flag = false;
			for (int i = 0; i < newFileNames.Count; i++)
			{
				// Stops at the first existing file, so the result is true as soon as one target
				// would be overwritten.
				flag = NewFileNameHasConflict(i);
				if (flag)
				{
					break;
				}
			}
			return flag;
		}
		/// <summary>
		/// Extension is not stored, so after reading it keeps whatever value it had before.
		/// </summary>
		public void WriteToApplicationSettings(string sectionName, string prefix)
		{
			// section
			ApplicationSettings.Ini.SelectSection(sectionName);
			
			// values
			ApplicationSettings.Ini.WriteBoolean(prefix + "DefineNewFileName", DefineNewFileName);
			ApplicationSettings.Ini.WriteString(prefix + "NewFileNamePattern", NewFileNamePattern);
			ApplicationSettings.Ini.WriteString(prefix + "DestinationFolder", DestinationFolder);
			ApplicationSettings.Ini.WriteInt32(prefix + "ResolveConflict", ResolveConflict);
		}
		public void ReadFromApplicationSettings(string sectionName, string prefix)
		{
			// section
			ApplicationSettings.Ini.SelectSection(sectionName);
			
			// values
			DefineNewFileName = ApplicationSettings.Ini.ReadBoolean(prefix + "DefineNewFileName", false);
			NewFileNamePattern = ApplicationSettings.Ini.ReadString(prefix + "NewFileNamePattern", "");
			DirectoryUtilities.GetCurrentDirectory(out PathClass temporary);
			// Falls back to the current directory when no folder was saved.
			DestinationFolder = (PathClass)ApplicationSettings.Ini.ReadString(prefix + "DestinationFolder", temporary);
			ResolveConflict = ApplicationSettings.Ini.ReadInt32(prefix + "ResolveConflict", 0);
		}
		
	}
	
}
