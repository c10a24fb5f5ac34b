/*
 * Wraps System.IO.Directory calls so that failures come back as a ResultClass instead of as thrown
 * exceptions. Each wrapping method starts from a success result converted from true and runs the
 * Directory call inside try. On any exception it maps the exception type to a message template
 * from Texts and, where a path is involved, formats the path into it. It then attaches the message
 * and the exception through AssignException. The listing methods set their out array to null on
 * failure, so callers must check the result before using it.
 */
using System;
using System.IO;

namespace MelriNo.Io
{

	/// <summary>
	/// Encapsulates all static methods around System.IO.Directory including
	/// wrapping around exceptions.
	/// </summary>
	public static class DirectoryUtilities
	{
		
		//query
		public static ResultClass GetDirectories(PathClass path, out PathClass[] directories)
		{
			// The "*" pattern matches every name, and TopDirectoryOnly leaves out subdirectories
			// of subdirectories.
			return GetDirectories(path, "*", SearchOption.TopDirectoryOnly, out directories);
		}
		public static ResultClass GetDirectories(PathClass path, string searchPattern, SearchOption searchOption, out PathClass[] directories)
		{
			// Only the catch branch changes this result, so it stays a success whenever the
			// Directory call returns normally.
			ResultClass functionReturnValue = true;
			try
			{
				string[] temp = Directory.GetDirectories(path, searchPattern, searchOption);
				directories = new PathClass[temp.Length];
				for (int i = 0; i < temp.Length; i++)
				{
					// Each entry is built by calling ReplaceDirectory on an empty PathClass,
					// whereas GetFiles assigns each found string directly.
					directories[i] = "";
					directories[i] = directories[i].ReplaceDirectory(temp[i]);
				}
			}
			catch (Exception exception)
			{
				// A failed listing leaves no partial array; the out value is null rather than
				// empty.
				directories = null;
				string tempString;
				// PathTooLongException and DirectoryNotFoundException both derive from
				// IOException, so they must be tested before the IOException branch, or they would
				// get the general I/O message.
				if (exception is UnauthorizedAccessException)
				{
					tempString = Texts.ErrorUnauthorizedAccess;
				}
				else if (exception is ArgumentException)
				{
					tempString = Texts.ErrorIllegalCharsInPath;
				}
				else if (exception is PathTooLongException)
				{
					tempString = Texts.ErrorPathTooLong;
				}
				else if (exception is DirectoryNotFoundException)
				{
					tempString = Texts.ErrorPathNotFound;
				}
				else if (exception is IOException)
				{
					tempString = Texts.ErrorGetDirectoriesIo;	
				}
				else
				{
					tempString = Texts.ErrorGetDirectoriesUnexpected;
				}
				// The path object is passed as the format argument, so a template can show it
				// through its {0} placeholder.
				tempString = string.Format(tempString, path);
				functionReturnValue.AssignException(tempString, exception);
			}
			return functionReturnValue;
		}
		public static ResultClass GetFiles(PathClass path, out PathClass[] files)
		{
			// This overload takes no SearchOption, so Directory.GetFiles searches only the given
			// directory.
			return GetFiles(path, "*", out files);
		}
		public static ResultClass GetFiles(PathClass path, string searchPattern, out PathClass[] files)
		{
			ResultClass functionReturnValue = true;
			try
			{
				string[] temp = Directory.GetFiles(path, searchPattern);
				files = new PathClass[temp.Length];
				for (int i = 0; i < temp.Length; i++)
				{
					// Unlike GetDirectories, each found string is converted straight to a
					// PathClass.
					files[i] = temp[i];
				}
			}
			catch (Exception exception)
			{
				files = null;
				string tempString;
				if(exception is UnauthorizedAccessException)
				{
					tempString = Texts.ErrorUnauthorizedAccess;
				}
				else if(exception is ArgumentException)
				{
					tempString = Texts.ErrorIllegalCharsInPath;
				}
				else if(exception is PathTooLongException)
				{
					tempString = Texts.ErrorPathTooLong;
				}
				else if(exception is DirectoryNotFoundException)
				{
					tempString = Texts.ErrorPathNotFound;
				}
				else if (exception is IOException)
				{
					// File listing reuses the I/O and unexpected-error texts of GetDirectories.
					tempString = Texts.ErrorGetDirectoriesIo;	
				}
				else
				{
					tempString = Texts.ErrorGetDirectoriesUnexpected;
				}
				tempString = string.Format(tempString, path);
				functionReturnValue.AssignException(tempString, exception);
			}
			return functionReturnValue;
		}
		public static bool Exists(PathClass path)
		{
			bool functionReturnValue = false;
			// Directory.Exists returns false instead of throwing for invalid paths, missing
			// permission or a null path, so no try block is needed here.
			functionReturnValue = Directory.Exists(path);
			return functionReturnValue;
		}
		// modifing
		public static ResultClass Delete(PathClass path)
		{
			ResultClass functionReturnValue = true;
			try
			{
				// The true argument deletes recursively; without it a non-empty directory would
				// throw an IOException.
				Directory.Delete(path, true);
			}
			catch (Exception exception)
			{
				string tempString;
				if(exception is UnauthorizedAccessException)
				{
					tempString = Texts.ErrorUnauthorizedAccess;
				}
				else if(exception is ArgumentException)
				{
					tempString = Texts.ErrorIllegalCharsInPath;
				}
				else if(exception is PathTooLongException)
				{
					tempString = Texts.ErrorPathTooLong;
				}
				else if(exception is DirectoryNotFoundException)
				{
					tempString = Texts.ErrorPathNotFound;
				}
				else if (exception is IOException)
				{
					tempString = Texts.ErrorDeleteIo;	
				}
				else
				{
					tempString = Texts.ErrorDeleteDirectoryUnexpected;
				}
				tempString = string.Format(tempString, path);
				functionReturnValue.AssignException(tempString, exception);
			}
			return functionReturnValue;
		}
		public static ResultClass CreateDirectory(PathClass path)
		{
			ResultClass functionReturnValue = true;
			try
			{
				// Directory.CreateDirectory also creates missing parent directories and does
				// nothing if the directory already exists.
				Directory.CreateDirectory(path);
			}
			catch (Exception exception)
			{
				string tempString;
				if(exception is UnauthorizedAccessException)
				{
					tempString = Texts.ErrorUnauthorizedAccess;
				}
				else if (exception is ArgumentException)
				{
					tempString = Texts.ErrorIllegalCharsInPath;
				}
				else if (exception is PathTooLongException)
				{
					tempString = Texts.ErrorPathTooLong;
				}
				else if (exception is DirectoryNotFoundException)
				{
					tempString = Texts.ErrorPathNotFound;
				}
				else if(exception is IOException)
				{
					tempString = Texts.ErrorCreateDirectoryIo;	
				}
				else if(exception is NotSupportedException)
				{
					tempString = Texts.ErrorCreateDirectoryNotSupported;
				}
				else
				{
					tempString = Texts.ErrorCreateDirectoryUnexpected;
				}
				tempString = string.Format(tempString, path);
				functionReturnValue.AssignException(tempString, exception);
			}
			return functionReturnValue;
		}
		public static ResultClass SetCurrentDirectory(PathClass value)
		{
			ResultClass functionReturnValue = true;
			try
			{
				// Only the Directory part of value is passed on, not the whole path.
				Directory.SetCurrentDirectory(value.Directory);
			}
			catch (Exception exception)
			{
				string tempString;
				if(exception is ArgumentException)
				{
					tempString = Texts.ErrorIllegalCharsInPath;
				}
				else if(exception is DirectoryNotFoundException)
				{
					tempString = Texts.ErrorPathNotFound;
				}
				else if (exception is FileNotFoundException)
				{
					// A FileNotFoundException is reported with the same not-found text as a
					// missing directory.
					tempString = Texts.ErrorPathNotFound;
				}
				else if (exception is PathTooLongException)
				{
					tempString = Texts.ErrorPathTooLong;
				}
				else if (exception is System.Security.SecurityException)
				{
					tempString = Texts.ErrorSecurity;
				}
				else
				{
					tempString = Texts.ErrorSetCurrentDirectoryUnexpected;
				}
				tempString = string.Format(tempString, value);
				functionReturnValue.AssignException(tempString, exception);
			}
			return functionReturnValue;
		}
		public static ResultClass GetCurrentDirectory(out PathClass value)
		{
			// Presetting value gives the out parameter a defined value even when the Directory
			// call throws.
			value = "";
			ResultClass functionReturnValue = true;
			try
			{
				value = value.ReplaceDirectory(Directory.GetCurrentDirectory());
			}
			catch (Exception exception)
			{
				string tempString;
				if (exception is UnauthorizedAccessException)
				{
					tempString = Texts.ErrorGetCurrentDirectoryUnauthorized;
				}
				else if (exception is NotSupportedException)
				{
					tempString = Texts.ErrorGetCurrentDirectoryNotSupported;
				}
				else
				{
					tempString = Texts.ErrorGetCurrentDirectoryUnexpected;
				}
				// These messages are not formatted because there is no path argument to insert.
				functionReturnValue.AssignException(tempString, exception);
			}
			return functionReturnValue;
		}

		// get specific directories
		///<summary>
		/// Returns the current systems temporary path.
		///</summary>
		public static PathClass GetTempPath()
		{
			return new PathClass(Path.GetTempPath());
		}
		
		public static ResultClass GetAttributes(PathClass path, out FileAttributes attributes)
		{
			// This delegates entirely to FileUtilities.GetAttributes, with no directory-specific
			// handling here.
			return FileUtilities.GetAttributes(path, out attributes);
		}
		
	}
}
