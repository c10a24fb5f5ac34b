/*
 * Wraps a single path string that is trimmed of surrounding whitespace and quotes and checked for
 * invalid file-name characters when constructed. Every operation that yields a new path builds its
 * result as a string and converts it back through the implicit string-to-PathClass operator, so
 * each result passes through the same constructor validation. Directory-ness is decided purely by
 * a trailing platform separator, which governs Directory, IsFileName, ReplaceFileName and Append.
 * Equality by == and CompareTo ignores case via ToLower, while Equals and GetHashCode compare the
 * raw string exactly.
 */
using System;
using System.Text;
using System.IO;


namespace MelriNo.Io
{
    /// <summary>
    /// Implements a path
    /// </summary>
    public class PathClass : IComparable<PathClass>, IComparable
    {
       #region Variables
        /// <summary>
        /// Path contained by this instance. 
        /// </summary>
        private string path;
       #endregion

       #region Constructors
        /// <summary>
        /// Creates a new path instance.
        /// </summary>
        /// <param name="path">Initial value for the path of the new, created instance.</param>
        public PathClass(string path)
        {
            // A null path is rejected outright, so after construction the path field is never null
            // and the properties may dereference it freely.
            if (path == null) 
            {
                throw new ArgumentNullException("path");
            }

            // prepare the input string
            string preparedName = this.PrepareString(path);

            // check if the filename does not contain any wrong characters
            string filename = System.IO.Path.GetFileName(preparedName);

            // Only the last segment is checked against the invalid file-name set, which includes
            // separators; the directory part before it is not validated here. Example: "
            // \"C:\temp\a.txt\" " is prepared to C:\temp\a.txt and its file name a.txt passes.
            if(filename.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ArgumentException("Invalid chars in filename.", "path");
            }

            // set the new value to the members
            this.path = preparedName;
        }
       
       #endregion
       
       #region Properties
        /// <summary>
        /// Specifies, if the path is a directory.
        /// </summary>
        public bool IsDirectory 
        {
 	        get
            {
                // Only DirectorySeparatorChar counts, not the alternate separator; on Windows
                // "C:\temp\" is a directory but "C:/temp/" is not.
                return this.path.EndsWith(PathClass.Separator.ToString());
            }
        }
       
        /// <summary>
        /// Returns true if the path is a filename (does not end with PathClass.Separator and no filename is part of it), otherwise false
        /// </summary>
        public bool IsFileName
        {
            get
            {
                // A directory path such as "C:\temp\" yields false, as does an empty path whose
                // FileName is empty.
                return !IsDirectory && this.FileName != string.Empty;
            }
        }

        #region IComparable<PathClass> Members

        /// <summary>
        /// The argument is cast directly, so a non-PathClass object raises an InvalidCastException.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            return CompareTo((PathClass)obj);
        }

        public int CompareTo(PathClass other)
        {
            // Case-insensitive ordering using culture-sensitive ToLower on both sides; other must
            // not be null.
            return this.path.ToLower().CompareTo(other.path.ToLower());
        }
        #endregion

        /// <summary>
        /// Returns true if the path is empty, otherwise false.
        /// </summary>
        public bool IsEmpty 
        {
 	        get
            {
                // Because the constructor rejects null, this is true only for a path that was
                // empty or became empty after trimming whitespace and quotes.
                return string.IsNullOrEmpty(this.path);
            }
        }
        /// <summary>
        /// Returns the extension of the contained path.
        /// </summary>
        public string Extension 
        {
 	        get 
            {
                return System.IO.Path.GetExtension(this.path);
            }
        }
        
        /// <summary>
        /// Replaces the extension of the path with a new one.
        /// </summary>
        /// <param name="newExtension">New extension.</param>
        /// <returns>A copy of this instance (PathClass) with the new extension set.</returns>
        public PathClass ReplaceExtension(string newExtension) 
        {
            // The new extension is trimmed and checked like a file name, then applied by
            // ChangeExtension, which accepts it with or without a leading dot. Example: C:\a\b.log
            // with "txt" becomes C:\a\b.txt.
            if(newExtension == null)
                throw new ArgumentNullException("newExtension");

            // prepare the extension
            string ext = this.PrepareString(newExtension);

            // check, if the extension does not contain any wrong characters
            if(ext.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ArgumentException("Invalid chars in extension.", "newExtension");
            }

            // generate a new PathClass instance
            PathClass newPath = new PathClass(System.IO.Path.ChangeExtension(this.path, ext));
            
            // return the new Pathclass instance
            return newPath;
        }
        
        /// <summary>
        /// Gets the filename of contained path without extension.
        /// </summary>
        public string FileNameWithoutExtension 
        {
 	        get
            {
                return System.IO.Path.GetFileNameWithoutExtension(this.path);
            }
        }
        
        /// <summary>
        /// Gets the filename of contained path including the extension.
        /// </summary>
        public string FileName 
        { 
 	        get 
            {
                return System.IO.Path.GetFileName(this.path);
            }
        }

        /// <summary>
        /// Replaces the filename in the path with a new one.
        /// </summary>
        /// <param name="newFileName">New filename.</param>
        /// <returns>A copy of this instance (PathClass) with the new filename set.</returns>
        public PathClass ReplaceFileName(string newFileName) 
        {

            // The new name is prepared and validated like a file name, so a name containing a
            // separator is rejected instead of silently adding folders.
            if(newFileName == null)
                throw new ArgumentNullException("newFileName");

            // prepare the string
            string str = this.PrepareString(newFileName);

            // check, if the filename does not contain any wrong characters
            if(str.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ArgumentException("Invalid chars in filename.", "newFileName");
            }

            // generate a new PathClass instance
            PathClass newPath = new PathClass((string)this.Directory + str);
            
            // return the new Pathclass instance
            return newPath;
        }
        
        /// <summary>
        /// Gets the directory path of contained path.
        /// If the contained path points to a file, the directory path is the path without the filename.
        /// If the contained path ends with the character PathClass.Separator it points to a directory.
        /// Since GetDirectoryName() trims the ending separator char it is included again.
        /// </summary>
        /// <returns>Directory or <see langword="null"/> if no root found</returns>
        public PathClass Directory 
        { 
 	        get 
            { 
                // GetDirectoryName drops the last segment and its separator: C:\temp\a.txt gives
                // C:\temp, and C:\temp\ also gives C:\temp, so a directory path maps to itself
                // once the separator is re-added.
                string dir = System.IO.Path.GetDirectoryName(this.path);
                
                // if the GetDirectoryName comes back without any value (means the string is null, empty or there is no directory information)
                // then check the root information and return this (maybe there is some information)
                if (string.IsNullOrEmpty(dir))
                {
                    // A root such as C:\ yields no directory name, so the root itself is used; a
                    // bare relative name like a.txt has an empty root.
                    dir = System.IO.Path.GetPathRoot(this.path);

                    // obvious, there is no more interesting information
                    if(dir == null)
                        return dir;
                }
                
                // This if the directory is an empty string this means that a relative or absolute directory is not included
                if(dir == string.Empty)
                {
                    // The empty string is converted to a PathClass holding an empty path rather
                    // than to null.
                    return dir;
                }
                else
                {
                    // return the complete path with a trailing directory separator
                    return IncludeTrailingSeperator(dir);
                }
            }
        }
        
        /// <summary>
        /// Replaces the directory in the path with a new one.
        /// </summary>
        /// <param name="newDirectory">New directory.</param>
        /// <returns>A copy of this instance (PathClass) with the new directory set.</returns>
        public PathClass ReplaceDirectory(PathClass newDirectory) 
        {
            // newDirectory is converted to its string and re-prepared; whether it ends with a
            // separator does not matter because one is added. Example: C:\old\a.txt with D:\new
            // gives D:\new\a.txt; for a directory path FileName is empty, so only the new folder
            // remains.
            if(newDirectory == null)
                throw new ArgumentNullException("newDirectory");

            // prepare the path string
            string dir = this.PrepareString(newDirectory);
            
            // generate a new PathClass instance
            PathClass newPath = new PathClass(IncludeTrailingSeperator(dir) + this.FileName);
            
            // return the new Pathclass instance
            return newPath;
        }
        #endregion
       
       /// <summary>
       /// Returns the standard character to separate path components.
       /// </summary>
       /// /// <returns>The platform-specific path component separator character.</returns>
        public static char Separator 
        { 
 	        get
            {
                // On Windows this is the backslash; the alternate forward slash is never returned
                // here.
                return System.IO.Path.DirectorySeparatorChar;
            }
        }
       
       /// <summary>
       /// Indicates whether the PathClass is absolute.
       /// </summary>
       /// <returns>true if the contained path is absolute; otherwise, false.</returns>
        public bool IsAbsolute  
        { 
 	        get
            {
                // Rooted paths count as absolute, so on Windows a path such as \temp without a
                // drive also reports true.
                return System.IO.Path.IsPathRooted(this.path);
            }
        }
        
       /// <summary>
       /// Converts a path to an absolute path.
       /// </summary>
       /// <returns>An absolute path. If the path is empty it will be returned even if the path is set to relative path.</returns>
        public PathClass ToAbsolutePath()
        {
            string path = this.path;

            // An empty path is returned unchanged because GetFullPath does not accept an empty
            // string.
            if ((this.IsAbsolute == false) && (this.path != string.Empty))
            {
                // Relative paths are resolved against the current working directory of the
                // process, so the result depends on process state at call time.
                path = System.IO.Path.GetFullPath(this.path);
            }

            return path;
        }

        public PathClass ToAbsolutePath(PathClass directory)
        {
            string path = this.path;

            if ((this.IsAbsolute == false) && (this.path != string.Empty))
            {
                // The directory is examined only when this path is relative and not empty; for an
                // already absolute path it is ignored entirely.
                if (!directory.IsAbsolute)
                {
                    throw new ArgumentException("Directory is not absolute", "directory");
                }
                else
                {
                    // GetFullPath after Combine collapses dot segments. Example: ..\b.txt with
                    // C:\x\y\ combines to C:\x\y\..\b.txt and resolves to C:\x\b.txt.
                    path = System.IO.Path.GetFullPath(System.IO.Path.Combine(directory, this.path));
                }
            }

            return path;
        }

        public PathClass ToRelativePath(PathClass directory)
        {
            // Both strings are split on either separator, so mixed slashes are treated alike; a
            // trailing separator leaves an empty final segment.
            string[] dirParts = directory.ToString().Split(new char[] { '\\', '/' });
            string[] pathParts = this.path.ToString().Split(new char[] { '\\', '/' });
            int n = (dirParts.Length < pathParts.Length ? dirParts.Length : pathParts.Length);
            int matching = -1;
            for (int i = 0; i < n; i++)
            {
                // Segments are compared exactly, so unlike == this step is case-sensitive;
                // matching ends as the index of the last equal leading segment.
                if (dirParts[i] == pathParts[i])
                {
                    matching = i;
                }
                else
                {
                    break;
                }
            }

            if (matching == -1)
            {
                // Paths whose very first segments differ, such as different drives, have no shared
                // prefix and cannot be related.
                throw new ArgumentException("Paths do not have a common base");
            }

            StringBuilder relative = new StringBuilder();
            for (int i = matching + 1; i < dirParts.Length; i++)
            {
                // Empty segments, such as the one left by a trailing separator, add no parent
                // step. Example: directory C:\a\b\ splits to C:, a, b and an empty segment;
                // against C:\a\c\d.txt the match stops at index 1, so only b adds one ..\ entry.
                if (dirParts[i].Length > 0)
                {
                    relative.Append("..\\");
                }
            }

            // The remaining path segments are joined with backslashes, whatever separator the
            // input used; continuing the example gives c\ and then d.txt, so the result is
            // ..\c\d.txt.
            for (int i = matching + 1; i < pathParts.Length - 1; i++)
            {
                relative.Append(pathParts[i] + "\\");
            }
            // If every segment of this path matches the directory, the last segment is not
            // appended, so a path equal to the directory gives an empty relative path.
            if (matching < pathParts.Length - 1)
            {
                relative.Append(pathParts[pathParts.Length - 1]);
            }

            PathClass result = relative.ToString();

            return result;
        }
        /// <summary>
        /// Compares this absolute path with the parameter obj
        /// </summary>
        /// <param name="obj">Path to be compared</param>
        /// <returns>True if this absolute path equals the parameters absolute, otherwise false</returns>
        public bool CompareAbsolutePath(PathClass obj)
        {
            // Path_Absolute and Obj_Absolute are null
            if (null == obj)
            {
                // A null argument never equals this path.
                return false;
            }
            // the paths are not equal
            else if (obj.ToAbsolutePath() != this.ToAbsolutePath())
            {
                // Both sides are resolved with the parameterless ToAbsolutePath, so relative paths
                // depend on the current directory, and the comparison uses the case-insensitive !=
                // operator.
                return false;
            }

            return true;
        }

        #region overloaded Object methods

        /// <summary>
        /// Returns the String containing the path. 
        /// </summary>
        /// <returns>The path in a string instance.</returns>
        public override string ToString()
        {
            // Returns the prepared string, after whitespace and quote trimming, not a normalized
            // or absolute form.
            return this.path; 
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the path.</returns>
        public override int GetHashCode()
        {
            // The hash comes from the exact string, matching the case-sensitive Equals rather than
            // the case-insensitive == operator.
            return this.path.GetHashCode(); 
        }

        /// <summary>
        /// Determines whether the current instance is equal to a given object.
        /// </summary>
        /// <param name="obj">The <see cref="PathClass"/> to compare to the current instance.</param>
        /// <returns>true if the current instance is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Equality here is an exact comparison of the path strings, so paths differing only in
            // case are not Equal although == treats them as equal.
            PathClass left = obj as PathClass;

            // the result generation is a bit more snappy that way ;)
            if (left == null)
                return false;

            return (left.path == this.path);
        }
        #endregion
        #region operators

        /// <summary>
        /// Equals-operator.
        /// </summary>
        /// <param name="left">Left operand, typically this instance.</param>
        /// <param name="right">Right operand, typically the object to be compared with this instance.</param>
        /// <returns>True if equal, otherwise false.</returns>
        public static bool operator == (PathClass left, PathClass right)
        {
            // reference equality
            if ((object)left == (object)right) 
            {
                // The casts to object force reference comparison, which avoids calling this
                // operator recursively; two nulls are equal.
                return true;
            }

            if(((object)left == null) || ((object)right == null))
            {
                return false;
            }

            // Both sides are lowered with the current culture so that case alone never makes paths
            // unequal.
            string ComparePath1 = left.path.ToLower();
            string ComparePath2 = right.path.ToLower();

            if (ComparePath1 != ComparePath2)
                return false;

            return true;
        }
        
        /// <summary>
        /// Unequals-Operator
        /// </summary>
        /// <param name="left">Left operand.</param>
        /// <param name="right">Right operand.</param>
        /// <returns>True if the <paramref name="left"/> is unequal to the <paramref name="right"/> path.</returns>
        public static bool operator != (PathClass left, PathClass right)
        {
            // Defined through == so that null handling and case insensitivity stay identical for
            // both operators.
            return !(left == right);
        }

        /// <summary>
        /// Typecast operator: Convert to string, implicitly
        /// </summary>
        /// <param name="value">Source value.</param>
        /// <returns>The destination type <see cref="String"/></returns>
        public static implicit operator string(PathClass value)
        {
            // value must not be null, since its field is read directly.
            return value.path;
        }
        
        /// <summary>
        /// Typecast operator: Convert to <see cref="PathClass"/>, implicitly
        /// </summary>
        /// <param name="value">Source value.</param>
        /// <returns>Pathclass instance.</returns>
        public static implicit operator PathClass(string value)
        {
            // Every string-to-path conversion runs the full constructor, so trimming, quote
            // removal and file-name validation apply, and a null string raises
            // ArgumentNullException.
            return new PathClass(value);
        }
       #endregion

        /// <summary>
        /// Adds the platform separator only when it is missing, so applying it twice gives the same
        /// result as applying it once.
        /// </summary>
        private static string IncludeTrailingSeperator(string directory)
        {
            // if null, throw exception
            if (directory == null)
            {
                throw new ArgumentNullException(directory);
            }

            // local copy
            string returnValue = directory;

            // apply last char check -> add one if not set.
            if (!returnValue.EndsWith(Separator.ToString()))
            {
                returnValue += Separator.ToString();
            }

            // return the value
            return returnValue;
        }

        /// <summary>
        /// Adapt the input string to a common path form
        /// </summary>
        /// <param name="value">value to be adapted</param>
        /// <returns>adapted value</returns>
        private string PrepareString(string value)
        {
            // Whitespace is trimmed before quotes, so for "\" C:\x \"" the outer quotes go but the
            // spaces inside them remain. Quotes are removed from both ends in one pass, and a
            // value made only of quotes becomes empty.
            string returnValue = "";

            if (value == null)
                throw new ArgumentNullException("value");

            // clear the whitespaces from the beginning and the end of the string
            returnValue = value.Trim();
            
            // delete the quotes from the beginning and the ending
            returnValue = returnValue.Trim(new char[] { '\"' });

            // return a complete path string
            return returnValue;
        }

        /// <summary>
        /// Appends a path to the current directory.
        /// </summary>
        /// <param name="aPath">The path to append.</param>
        /// <returns>The appended path.</returns>
        public PathClass Append(PathClass aPath)
        {
            // The argument is validated first, then the target; each failure raises a different
            // exception type.
            if (aPath == null) 
            {
                throw new ArgumentNullException("aPath");
            }

            // Path.Combine would discard this path entirely if the second path were rooted, so
            // absolute arguments are refused.
            if(aPath.IsAbsolute)
                throw new ArgumentException("aPath is absolute", "aPath");

            // The receiver must end with the separator, for example C:\a\, which combined with
            // b\c.txt gives C:\a\b\c.txt.
            if(!this.IsDirectory)
                throw new InvalidOperationException("The path is not a folder");

            string returnValue = System.IO.Path.Combine(this.path, aPath);

            return returnValue;
        }

        /// <summary>
        /// Returns true if the given parameter <paramref name="path"/> is <see langword="null"/> or if the path is an empty string.
        /// In every case where this isn't true, the function returns false.
        /// </summary>
        /// <param name="path">Path to check</param>
        /// <returns>true if the given parameter <paramref name="path"/> is <see langword="null"/> or if the path is an empty string.</returns>
        public static bool IsNullOrEmpty(PathClass path)
        {
            // Uses the overloaded ==, whose reference check handles null without touching the
            // field.
            if (path == null)
            {
                return true;
            }
            else return path.IsEmpty;
        }

        /// <summary>
        /// fileName must not be null. Separators belong to the invalid file-name set, so a\b is
        /// reported as invalid.
        /// </summary>
        public static bool IsValidFileName(string fileName)
        {
            bool Result = true;
            if (-1 < fileName.IndexOfAny(Path.GetInvalidFileNameChars()))
            {
                Result = false;
            }
            return Result;
        }

        public static bool IsValidDirectory(string directory)
        {
            bool Result = true;
            // The invalid path set does not include separators, so a multi-level path such as
            // C:\a\b can pass; directory must not be null.
            if (-1 < directory.IndexOfAny(Path.GetInvalidPathChars()))
            {
                Result = false;
            }
            return Result;
        }
    }
}
