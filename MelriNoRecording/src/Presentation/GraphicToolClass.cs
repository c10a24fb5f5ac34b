/*
 * Stores one selected GraphicToolEnum value in Mode, with no other state.
 */
namespace MelriNo.Recording.Presentation
{
	public class GraphicToolClass
	{		
		private GraphicToolEnum mode;
		public GraphicToolEnum Mode
		{
			get { return this.mode; }
			set
			{
				// Assigning the current value again skips the write.
				if (this.mode != value)
				{
					this.mode = value;
				}
			}
		}
	}
}
