/*
 * Shows a ResultClass in a modal dialog. The static Execute stores the optional caption and icon
 * on a new instance, then CreateDialog fills the header, a single page and an Ok footer before
 * ShowModal runs. A missing caption or icon is chosen from the result's boolean conversion: true
 * gives hint and information, false gives error.
 */
using System.Drawing;
using System.Windows.Forms;
using MelriNo.Io;

namespace MelriNo.Forms
{
	/// <summary>
	/// Displays the information of a ResultClass instance in a message dialog.
	/// </summary>
	internal sealed class ResultDialog
	{
		private ResultDialog(ResultClass result)
		{
			this.result=result;
			this.dialog=new DialogClass();
		}
				
		ResultClass result;
		DialogClass dialog;

		string caption;
		Image icon;

		void DetailsEvent(PageClass sender, PageEventArgs e)
		{
			StandardWindows.ShowMemoMessage(MessageIconEnum.Information, Texts.Details, result.Details, MessageButtonsEnum.Ok);
		}
		
		private void CreateDialog()
		{
			PageClass page=new PageClass("","",1);

			// An empty caption counts as missing, just like null.
			if( string.IsNullOrEmpty(caption))
			{
				if((bool)result)
				{
					dialog.Header.Caption=Texts.Hint;
				}
				else
				{
					dialog.Header.Caption=Texts.ErrorText;
				}
			}
			else
			{
				dialog.Header.Caption=caption;
			}

			if( icon==null)
			{
				if((bool)result)
				{
					dialog.Header.SetMessageIcon(MessageIconEnum.Information);
				}
				else
				{
					dialog.Header.SetMessageIcon(MessageIconEnum.Error);
				}
			}
			else
			{
				dialog.Header.Icon=icon;
			}

			// Error messages are wrapped at 80 characters per line by StandardWindows.WordWrap.
			if( string.IsNullOrEmpty(result.ErrorMessage))
				page.InsertLabel("Text", Texts.NoErrorText);
			else
				page.InsertLabel("Text", StandardWindows.WordWrap(result.ErrorMessage,80));

			// Any Details other than the empty string adds a link, and clicking it runs
			// DetailsEvent.
			if(result.Details!=string.Empty)
			{
				page.InsertLinkLabel("Details", Texts.Details);
				page.AddClickEvent(new PageEventHandler(DetailsEvent));
			}
			dialog.PageBox.Add(page);
			dialog.Footer.InsertMessageButtons(MessageButtonsEnum.Ok);
			
		}
		
		private void Execute()
		{
			// The page and buttons must be built before ShowModal displays the dialog.
			CreateDialog();
			dialog.ShowModal();
		}

		public static void Execute(string caption, Image icon, ResultClass result)
		{
				ResultDialog resultDialog=new ResultDialog(result);
				resultDialog.caption=caption;
				resultDialog.icon=icon;
				resultDialog.Execute();
		}
	}
}
