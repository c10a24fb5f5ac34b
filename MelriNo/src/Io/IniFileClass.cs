#region Using Directives

using System;
using System.IO;
using System.Text;

using MelriNo.Document;

#endregion

namespace MelriNo.Io
{
   /// <summary> This class implements the storing of ini-files</summary>
   public class IniFileClass : IniClass, IDocument
   {
      #region Public members

      /// <summary> This property contains the path of a [*.ini] file</summary>
      public PathClass FilePath { get; set; }

      /// <summary> This property is true if the file was successfully loaded or saved</summary>
      public bool HasEverBeenSaved { get; private set; }
      #endregion

      #region Public methods

      #region Loading and saving

      /// <summary> This method loads the content of a [*.ini] file</summary>
      public ResultClass LoadFromFile()
      {
         return LoadFromFile(Encoding.UTF8);
      }

      /// <summary> This method loads the content of a [*.ini] file</summary>
      public ResultClass LoadFromFile(Encoding encoding)
      {
         // The stream is closed after both success and failure; an exception thrown before it is
         // created leaves it null.
         FileStream inStream = null;
         ResultClass result = true;
         try
         {
            // create a stream to read from
            inStream = new FileStream(FilePath.ToAbsolutePath(), FileMode.Open, FileAccess.Read);
            // extract the data from the file
            result = LoadFromStream(inStream, encoding);
         }
         catch (Exception ex)
         {
            // Any exception, such as a missing file, becomes a failed result instead of being
            // thrown.
            result = FileUtilities.GetLoadFromFileExceptionResult(ex, this.FilePath);
         }

         if (inStream != null)
         {
            inStream.Close();
         }

         if (result)
         {
            // Set after a successful load as well, because the file then exists on disk.
            HasEverBeenSaved = true;
         }

         return result;
      }

      /// <summary> This method saves the [*.ini] file</summary>
      public ResultClass SaveToFile()
      {
         FileStream outStream = null;
         ResultClass result = true;
         try
         {
            // create a stream to write to
            outStream = new FileStream(FilePath, FileMode.Create);
            // save data to the file
            this.SaveToStream(outStream, Encoding.UTF8);
         }
         catch (Exception ex)
         {
            // If saving fails, the modified flag stays set so the changes are not reported as
            // saved.
            result = FileUtilities.GetSaveToFileExceptionResult(ex, this.FilePath);
         }

         if (outStream != null)
         {
            outStream.Close();
         }

         if (result)
         {
            HasEverBeenSaved = true;
         }

         return result;
      }
      #endregion

      #region IDocument methods

      /// <summary> This method closes the [*.ini] file</summary>
      public void Close()
      {
         //atthis time there is no implementation
      }

      /// <summary> This method returns true, if the file cen close</summary>
      public ResultClass CanClose()
      {
         // Always allows closing, even when IsModified is true.
         return true;
      }

      #endregion
      #endregion
   }
}
