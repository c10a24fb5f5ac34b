/*
 * Carries an IDocument and an integer index as event data; both are set only by the constructor
 * and exposed through read-only properties.
 */
using System;
using System.Windows.Forms;

namespace MelriNo.Document
{
	#region DocumentEventArgs
	public class DocumentEventArgs : EventArgs
	{
		private IDocument	document;
		private int			index;
		public DocumentEventArgs(IDocument document, int index)
		{
			this.document = document;
			this.index = index;
		}
		public IDocument Document
		{
			get{return document;}
		}
		public int Index
		{
			get{return index;}
		}
	}
	#endregion
}
