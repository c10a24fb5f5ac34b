using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.Collections.Generic;
using MelriNo.Io;

namespace MelriNo.Forms
{
	/// <summary>
	/// Definitions for standard window library.
	/// </summary>
	public static class StandardWindows
	{
		/// <summary>
		/// Shows a message box with the given text.
		/// </summary>
		/// <param name="text">The text to display.</param>
		/// <returns>Returns the message result to the caller.</returns>
		public static MessageResultEnum ShowMessage(string text)
		{
			return ShowMessage(MessageIconEnum.Nothing, "", text, MessageButtonsEnum.Ok);
		}
	
		/// <summary>
		/// Shows a message box with an Ok button.
		/// </summary>
		/// <param name="messageIcon">Defines the icon to use next to the text.</param>
		/// <param name="caption">Caption of the window.</param>
		/// <param name="text">Text to display in the window.</param>
		/// <returns>Returns the selected MessasgeResult after window closig.</returns>
		public static MessageResultEnum ShowMessage(MessageIconEnum messageIcon, string caption, string text)
		{
			return ShowMessage(messageIcon, caption, text, MessageButtonsEnum.Ok);
		}

		/// <summary>
		/// Shows a message box with all needed parameter.
		/// </summary>
		/// <param name="messageIcon">Defines the icon to use next to the text.</param>
		/// <param name="caption">Caption of the window.</param>
		/// <param name="text">Text to display in the window.</param>
		/// <param name="messageButtons">Buttons to contain in the message.</param>
		/// <returns>Returns the selected MessasgeResult after window closig.</returns>
		public static MessageResultEnum ShowMessage(MessageIconEnum messageIcon, string caption, string text, MessageButtonsEnum messageButtons)
		{
			return ShowMessage(messageIcon, caption, text, messageButtons, null);
		}
		
		
		/// <summary>
		/// Shows a message with the selectable owner window.
		/// </summary>
		/// <param name="messageIcon">Defines the icon to use next to the text.</param>
		/// <param name="caption">Caption of the window.</param>
		/// <param name="text">Text to display in the window.</param>
		/// <param name="messageButtons">Buttons to contain in the message.</param>
		/// <param name="owner">The owner window of the message.</param>
		/// <returns>Returns the selected MessasgeResult after window closig.</returns>
		public static MessageResultEnum ShowMessage(MessageIconEnum messageIcon, string caption, string text, MessageButtonsEnum messageButtons, Form owner)
		{
			if( text == null)
				throw new ArgumentNullException("text");

			DialogClass dialog=new DialogClass();
			dialog.Header.Caption=caption;
			dialog.Header.SetMessageIcon(messageIcon);
			PageClass page=new PageClass("","",1);
			page.InsertLabel("", WordWrap(text, 80));

			dialog.PageBox.Add(page);
			dialog.Footer.InsertMessageButtons(messageButtons);
			dialog.Form.TopMost=true;
			dialog.Form.Owner=owner;
			dialog.Form.StartPosition=FormStartPosition.CenterParent;
			return dialog.ShowModal();
		}
		
		/// <summary>
		/// Carriage return a string for best visual appearance.
		/// </summary>
		/// <param name="text">The string to insert carriage return.</param>
		/// <param name="lineLength">The maximum length of a line.</param>
		/// <returns>Returns the string with carriage returns.</returns>
		/// <exception cref="ArgumentNullException">Occurs when some required parameter is missing (null).</exception>
		/// <exception cref="ArgumentOutOfRangeException">Occurs when some parameter is out of the expected values.</exception>
		public static string WordWrap(string text, int lineLength)
		{
			if( text == null)
				throw new ArgumentNullException("text");
			if( lineLength < 1)
				throw new ArgumentOutOfRangeException("lineLength","lineLength < 1");

			StringParserClass parser=new StringParserClass(text);
			StringBuilder builder=new StringBuilder();
			
			string line=null;
			string part=null;
			string subpart=null;
			int breakIndex=0;
			int length=0;
			int pos=0;
			int minpos;
			
			// minpos is taken from the requested length before it is raised to 30; e.g. lineLength
			// 80 gives a minimum break position of 53.
			minpos=lineLength/3*2;

			if(lineLength < 30)
				lineLength=30;
			
			line=parser.GetNextLine();
			while( line != null)
			{
				// Source lines are handled one by one; existing line breaks are kept, and only
				// lines longer than lineLength are split.
				if( line.Length <= lineLength)
				{
					// short line
					builder.AppendLine(line);
				}
				else
				{
					// long line
					breakIndex=0;
					length=line.Length;
					
					for(pos=0; pos < length;pos+=breakIndex)
					{
						// Takes the next chunk of at most lineLength characters starting at pos.
						if(length - pos > lineLength)
							part=line.Substring(pos,lineLength);
						else
							part=line.Substring(pos);

						breakIndex=lineLength;

						if( part.Length > 0)
						{
							// Breaks after the last separator in the chunk; the separator itself
							// stays on the current line.
							breakIndex=part.LastIndexOfAny(seperatorArray);
							
							subpart=part.Substring(0,breakIndex+1).TrimStart();
							// A break is used only if the trimmed text before it is at least
							// minpos long; otherwise the whole chunk is written, and words may be
							// cut at lineLength.
							if( breakIndex > -1 && subpart.Length >= minpos)
							{
								builder.AppendLine(subpart);
								// Moves past the separator so the next chunk starts just after it.
								breakIndex++;
							}
							else
							{
								breakIndex=part.Length;
								part=part.TrimStart();
								if(part.Length > 0) builder.AppendLine(part);
							}
						}
					}
				}

				line=parser.GetNextLine();
			}
			
			return builder.ToString();
		}
		
		/// <summary>
		/// Analyses a string for line quantity and the longest line width.
		/// </summary>
		/// <param name="text">The string to analyse.</param>
		/// <param name="lineCount">Returns the count of lines.</param>
		/// <param name="lineWidth">Returns the width of the longest line.</param>
		public static void GetTextMetrics(string text, out int lineCount, out int lineWidth)
		{
			if( text == null)
				throw new ArgumentNullException("text");

			lineCount=0;
			int length=0;
			StringParserClass parser=new StringParserClass(text);
			string line=null;
			
			lineWidth=0;
			line=parser.GetNextLine();
			while( line != null)
			{
				length=line.Length;
				if(lineWidth < length) lineWidth=length;
				// Counts each line as one row per started 80 characters, e.g. a 170 character line
				// counts as 3.
				lineCount+=((length/80)+1);
				line=parser.GetNextLine();
			}
		}
		
		/// <summary>
		/// Shows a message box with all needed parameter where the text part
		/// is a multiline text box (only readonly).
		/// </summary>
		/// <param name="messageIcon">Defines the icon to use next to the text.</param>
		/// <param name="caption">Caption of the window.</param>
		/// <param name="text">Text to display in the window.</param>
		/// <param name="messageButtons">Buttons to contain in the message.</param>
		/// <returns>Returns the selected MessasgeResult after window closig.</returns>
		public static MessageResultEnum ShowMemoMessage(MessageIconEnum messageIcon, string caption, string text, MessageButtonsEnum messageButtons)
		{
			if( text == null)
				throw new ArgumentNullException("text");

			DialogClass dialog=new DialogClass();
			dialog.Header.Caption=caption;
			dialog.Header.SetMessageIcon(messageIcon);

			PageClass page=new PageClass("","",1);

			int lineCount=0;
			int lineWidth=0;
			GetTextMetrics(text, out lineCount, out lineWidth);
			// The memo box is held between 5 and 20 rows and 30 and 80 columns; longer text
			// scrolls in the box.
			if(lineCount < 5)
				lineCount=5;
			else if(lineCount > 20)
				lineCount=20;
			if(lineWidth < 30)
				lineWidth=30;
			else if(lineWidth > 80)
				lineWidth=80;
			
			page.InsertReadOnlyMultilineTextBox("", text,lineWidth, lineCount);
			page.Anchor();
			page.AnchorVertical();
			
			dialog.PageBox.Add(page);
			dialog.Footer.InsertMessageButtons(messageButtons);
			return dialog.ShowModal();
		}

		/// <summary>
		/// Shows a message box with the given ResultClass information
		/// </summary>
		/// <param name="result">The result to display.</param>
		public static void ShowResultMessage(ResultClass result)
		{
			ResultDialog.Execute(null, null, result);
		}

		/// <summary>
		/// Shows a message box with the given ResultClass information
		/// </summary>
		/// <param name="caption">Caption of the window.</param>
		/// <param name="result">The result to display.</param>
		public static void ShowResultMessage(string caption, ResultClass result)
		{
			ResultDialog.Execute(caption, null, result);
		}

		/// <summary>
		/// Shows a message box with the given ResultClass information
		/// </summary>
		/// <param name="icon">The icon to display.</param>
		/// <param name="caption">Caption of the window.</param>
		/// <param name="result">The result to display.</param>
		public static void ShowResultMessage(Image icon, string caption, ResultClass result)
		{
			// Only this overload checks for null; the other ShowResultMessage overloads pass the
			// result straight on.
			if(result==null)
				throw new ArgumentNullException("text");

			ResultDialog.Execute(caption, icon, result);
		}

		/// <summary>
		/// Prompts the user default file for select a file to save.
		/// </summary>
		/// <param name="defaultFilePath">The default file path.</param>
		/// <param name="defaultExtension">The default extension.</param>
		/// <param name="filter">The filter string.</param>
		/// <returns>Returns the selected file name or empty string.</returns>
		public static PathClass PromptForSave(PathClass defaultFilePath, string defaultExtension, string filter)
		{
			// An empty PathClass is returned when the user cancels.
			PathClass path=(PathClass)"";
			SaveFileDialog saveFileDialog=new SaveFileDialog();

			string fileName=defaultFilePath.FileNameWithoutExtension;
			string directory=(string)defaultFilePath.Directory;

			// InitialDirectory is set only when the default path has a directory part.
			if( directory != "")
				saveFileDialog.InitialDirectory=directory;
			saveFileDialog.DefaultExt=defaultExtension;
			saveFileDialog.Filter=filter;
			saveFileDialog.Title=Texts.StandardWindowSaveAsTitle;
			saveFileDialog.FileName=fileName;

			if (saveFileDialog.ShowDialog() == DialogResult.OK)
				path=(PathClass)saveFileDialog.FileName;

			return path;
		}

		/// <summary>
		/// Prompts the user for multiselect folders and files to open.
		/// </summary>
		/// <param name="defaultExtension">The default extension for file selection.</param>
		/// <param name="filter">The filter for file selection.</param>
		/// <returns>Returns path objects containing the selected file or empty string.</returns>
		public static IList<PathClass> PromptForMultipleOpen(string defaultExtension, string filter)
		{
			return PromptForMultipleOpen(defaultExtension, filter, null);
		}

		/// <summary>
		/// Prompts the user for multiselect folders and files to open.
		/// </summary>
		/// <param name="defaultExtension">The default extension for file selection.</param>
		/// <param name="filter">The filter for file selection.</param>
		/// <param name="initalDirectory">The initial directory path.</param>
		/// <returns>Returns path objects containing the selected file or empty string.</returns>
		public static IList<PathClass> PromptForMultipleOpen(string defaultExtension, string filter, PathClass initalDirectory)
		{
			List<PathClass> paths=new List<PathClass>();
			OpenFileDialog openFileDialog=new OpenFileDialog();

		
			openFileDialog.DefaultExt=defaultExtension;
			openFileDialog.Filter=filter;
			openFileDialog.Title=Texts.StandardWindowOpenTitle;
			openFileDialog.Multiselect=true;
			if( initalDirectory != null)
				openFileDialog.InitialDirectory=(string)initalDirectory;

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				int count=openFileDialog.FileNames.Length;
				for(int i=0; i < count; i++)
					paths.Add((PathClass)openFileDialog.FileNames[i]);
			}

			// Returned read-only; the list is empty when the dialog is cancelled.
			return paths.AsReadOnly();
		}

		/// <summary>
		/// Prompts the user for a single file to open.
		/// </summary>
		/// <param name="defaultExtension">The default extension for file selection.</param>
		/// <param name="filter">The filter for file selection.</param>
		/// <returns>Returns the selected file name or empty string.</returns>
		public static PathClass PromptForSingleOpen(string defaultExtension, string filter)
		{
			return PromptForSingleOpen(defaultExtension, filter, null);
		}
		
		/// <summary>
		/// Prompts the user for a single file to open.
		/// </summary>
		/// <param name="defaultExtension">The default extension for file selection.</param>
		/// <param name="filter">The filter for file selection.</param>
		/// <param name="initalDirectory">The initial directory path.</param>
		/// <returns>Returns the selected file name or empty string.</returns>
		public static PathClass PromptForSingleOpen(string defaultExtension, string filter, PathClass initalDirectory)
		{
			PathClass path=(PathClass)"";
			OpenFileDialog openFileDialog=new OpenFileDialog();

		
			openFileDialog.DefaultExt=defaultExtension;
			openFileDialog.Filter=filter;
			openFileDialog.Title=Texts.StandardWindowOpenTitle;
			openFileDialog.Multiselect=false;
			if( initalDirectory != null)
				openFileDialog.InitialDirectory=(string)initalDirectory;

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				path=(PathClass)openFileDialog.FileName;
			}

			return path;
		}

		/// <summary>
		/// Prompts the user for a folder.
		/// </summary>
		/// <param name="defaultPath">The preselected folder path.</param>
		/// <param name="description">The description displayed in the dialog.</param>
		/// <returns>Returns the selected folder path or empty string.</returns>
		public static PathClass PromptForFolder(string defaultPath, string description)
		{
			PathClass path=(PathClass)"";
			FolderBrowserDialog folderBrowserDialog=new FolderBrowserDialog();

			folderBrowserDialog.Description = description;
			folderBrowserDialog.ShowNewFolderButton = true;
			folderBrowserDialog.SelectedPath = defaultPath;

			if( folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				// A separator is appended so the result is a directory path.
				path=(PathClass)(folderBrowserDialog.SelectedPath+PathClass.Separator);
			}
			return path;
		}

		/// <summary>
		/// Prompts the user for a string.
		/// </summary>
		/// <param name="caption">The caption of the prompt window.</param>
		/// <param name="text">The text to display above the text input.</param>
		/// <param name="defaultValue">The text to preset the text input.</param>
		/// <returns>Returns the entered text or empty string when cancelled.</returns>
		public static string Prompt(string caption, string text, string defaultValue="")
		{
			if( text == null)
				throw new ArgumentNullException("text");

			DialogClass dialog=new DialogClass();
			dialog.Header.Caption=caption;
			dialog.Header.SetMessageIcon(MessageIconEnum.Question);
			
			PageClass page=new PageClass("","",1);
			page.InsertLabel("", WordWrap(text, 80));
			page.InsertTextBox("Input","",20);
			page.Stretch();
			page.SetText("Input", defaultValue);
			dialog.PageBox.Add(page);
			dialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
			
			MessageResultEnum messageResult=dialog.ShowModal();
			
			// Cancel or closing the dialog gives an empty string, the same as an empty entry.
			string result="";
			if(messageResult==MessageResultEnum.Ok)
				result=page.GetText("Input");
			return result;
		}



		/// <summary>
		/// Characters after which WordWrap may break a long line.
		/// </summary>
		static readonly char[] seperatorArray=".;:,)/\\-+ !?}*>".ToCharArray();
	}
}
