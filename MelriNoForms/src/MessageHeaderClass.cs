using System;
using System.Windows.Forms;
using System.Drawing;


namespace MelriNo.Forms
{
	/// <summary>
	/// Defines a header on a message box.
	/// </summary>
	public class MessageHeaderClass
	{
		HeaderClass header;
		/// <summary>
		/// Initializes a new instance of the MessageHeaderClass class when
		/// the given HeaderClass instance is used for the visual appearance.
		/// </summary>
		/// <param name="dialog">The DialogClass instance to reference for graphical operations.</param>
		/// <exception cref="ArgumentNullException">Occurs when one of the arguments equals null.</exception>
		public MessageHeaderClass(DialogClass dialog)
		{
			if( dialog == null)
				throw new ArgumentNullException("dialog");

			header=dialog.Header;

			panel=new Panel();
			// Layout stays suspended until Fix calls ResumeLayout, so children added and
			// positioned in Fix are laid out once.
			panel.SuspendLayout();

			timer=new Timer();
			timer.Tick+=new EventHandler(TimerTick);
			// Only an initial value; StartProgress and TimerTick replace it with the 20 to 100 ms
			// polling interval.
			timer.Interval=300; // polling every 300 msecs after progress
			
			picture=new PictureBox();
			picture.Size=new Size(32,32);
			picture.SizeMode=PictureBoxSizeMode.Normal;
			picture.Image=Icons.Loader_24;
			
			button=new Button();

			// Makes the abort button square using the default button height.
			button.Width=button.Height;
			button.TextAlign=ContentAlignment.MiddleCenter;
			button.Text="X";
			button.Font=new Font(button.Font,FontStyle.Bold);
			button.ForeColor=Color.White;
			button.BackColor=Color.Red;

			label=new Label();
			label.TextAlign=ContentAlignment.MiddleLeft;

			bar=new ProgressBarClass();
			bar.ForeColor=Color.Black;
			bar.HasFrame=false;
		}

		/// <summary>
		/// Initializes a new instance of the MessageHeaderClass class when
		/// the given HeaderClass instance is used for the visual appearance.
		/// </summary>
		/// <param name="header">The HeaderClass instance to use for graphical operations.</param>
		/// <exception cref="ArgumentNullException">Occurs when one of the arguments equals null.</exception>
		public MessageHeaderClass(HeaderClass header)
		{
			if( header == null)
				throw new ArgumentNullException("header");

			this.header=header;

			panel=new Panel();
			panel.SuspendLayout();

			timer=new Timer();
			timer.Tick+=new EventHandler(TimerTick);
			timer.Interval=300; // polling every 300 msecs after progress
			
			picture=new PictureBox();
			picture.Size=new Size(32,32);
			picture.SizeMode=PictureBoxSizeMode.Normal;
			picture.Image=Icons.Loader_24;
			
			button=new Button();

			button.Width=button.Height;
			button.TextAlign=ContentAlignment.MiddleCenter;
			button.Text="X";
			button.Font=new Font(button.Font,FontStyle.Bold);
			button.ForeColor=Color.White;
			button.BackColor=Color.Red;

			label=new Label();
			label.TextAlign=ContentAlignment.MiddleLeft;

			bar=new ProgressBarClass();
			bar.ForeColor=Color.Black;
			bar.HasFrame=false;
		}

		Panel panel;
		/// <summary>
		/// Gets the displayed panel.
		/// </summary>
		public Panel Panel
		{
			get{return panel;}
		}
		
		/// <summary>
		/// Gets or sets wether the operation should be cancelled.
		/// </summary>
		public bool CloseRequest
		{
			get;set;
		}
		
		/// <summary>
		/// Gets or sets the text which should be displayed.
		/// </summary>
		public string Text
		{
			get{return label.Text;}
			set{label.Text=value;}
		}

		/// <summary>
		/// Displays the message header.
		/// </summary>
		public void Show()
		{
			panel.Visible=true;
		}
		
		/// <summary>
		/// Hides the message header.
		/// </summary>
		public void Hide()
		{
			panel.Visible=false;
		}
		
		/// <summary>
		/// Occurs, when a progress step should be made.
		/// </summary>
		public event MelriNo.Forms.ProgressEventHandler ProgressRefresh;

		/// <summary>
		/// Fixes the MessageHeaderClass when the appearance is set 
		/// and all children and the panel wich can grow should be readjusted again.
		/// </summary>
		/// <param name="width">The assigned width of the header.</param>
		/// <param name="height">The assigned height of the header.</param>
		public void Fix(int width,int height)
		{
			// Margin of half the font height plus one pixel, used around the busy picture and
			// between picture, label and button.
			int border=panel.Font.Height/2+1;
			panel.Width=width;
			panel.Height=height;

			picture.Top=border;
			picture.Left=border;
			picture.Parent=panel;
			picture.SizeMode=PictureBoxSizeMode.CenterImage;
			
			// Right-anchored two pixels from the edge and centered vertically, so it stays in
			// place when the panel grows.
			button.Left=width-2-button.Width;
			button.Top=(height-button.Height)/2;
			button.Anchor=AnchorStyles.Top|AnchorStyles.Right;
			button.Parent=panel;
			// Fix subscribes the click handler each time it is called, so calling Fix more than
			// once makes ButtonClick run once per call.
			button.Click+=new EventHandler(ButtonClick);

			label.Left=picture.Right+border;
			label.Top=0;
			// The label takes the space between picture and button, and its right anchor lets it
			// grow with the panel.
			label.Width=button.Left-label.Left-border;
			label.Height=height-3;
			label.Anchor=AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;
			label.Parent=panel;

			bar.Left=2;
			// The progress bar is a 3 pixel strip directly under the label, which is why the label
			// height is the panel height minus 3.
			bar.Top=label.Bottom;
			bar.Width=panel.Width-4;
			bar.Height=3;
			bar.Anchor=AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;
			bar.Parent=panel;
			
			panel.Anchor=AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;
			
			panel.ResumeLayout();
		}
		
		void ButtonClick(object sender, EventArgs e)
		{
			// Only records the request; the flag reaches the ProgressRefresh handler through
			// ProgressEventArgs on the next timer tick.
			button.Enabled=false;
			abortClicked=true;
		}
		
		/// <summary>
		/// Gets a value indicating if the progress is currently underway.
		/// </summary>
		public bool Active
		{
			get{return active;}
		}
		
		/// <summary>
		/// Starts a progress sequence.
		/// </summary>
		/// <param name="sequence">Select one of the available sequences.</param>
		public void StartProgress(ProgressSequenceEnum sequence)
		{
			switch( sequence)
			{
				// DirectAnimation shows the busy icon at once and the panel after 2 s;
				// DirectProgress shows the panel at once; any other value waits 300 ms for the
				// icon.
				case ProgressSequenceEnum.DirectAnimation:		StartProgress(0,2000); break;
				case ProgressSequenceEnum.DirectProgress:		StartProgress(0,0); break;
				default:										StartProgress(300,2000); break;
			}
		}

		/// <summary>
		/// Starts the progress sequence with user defined delays.
		/// </summary>
		/// <param name="iconDelay">The icon will be displayed after this delay.</param>
		/// <param name="progressDelay">The progressbar will be displayed after this delay.</param>
		public void StartProgress(int iconDelay, int progressDelay)
		{
			// Both delays are limited to 0 to 5000 ms.
			if( iconDelay < 0 || iconDelay > 5000)
				throw new ArgumentOutOfRangeException("iconDelay","value < 0 or > 5000");
			if( progressDelay < 0 || progressDelay > 5000)
				throw new ArgumentOutOfRangeException("progressDelay", "value < 0 or > 5000");

			// A second start while a sequence is running is ignored, and the first sequence keeps
			// its delays.
			if( active)
				return;

			this.iconDelay=TimeSpan.FromMilliseconds(iconDelay);
			this.progressDelay=TimeSpan.FromMilliseconds(progressDelay);

			progressStart=DateTime.Now;
			visibleStart=progressStart;
			progressFinished=false;
			active=true;
			bar.Progress=0;
			label.Text="";
			iconIsVisible=false;
			button.Enabled=true;
			abortClicked=false;
			
			// With no progress delay the panel is shown at once and the icon step is skipped;
			// otherwise the icon is shown only here when its delay is zero.
			if( progressDelay == 0)
				Panel.Visible=true;
			else
			{
				if( iconDelay == 0)
				{
					header.TemporaryIcon=Icons.Loader_24;
					iconIsVisible=true;
				}
			}
			
			// Polling restarts fast at 20 ms and slows by 20 ms per tick up to 100 ms, e.g. 20,
			// 40, 60, 80, 100, 100...
			currentPollIntervall=startPollIntervall;
			timer.Interval=currentPollIntervall;
			timer.Enabled=true;
		}
					
		/// <summary>
		/// Occurs after each progress step and when finished.
		/// </summary>
		void TimerTick(object sender, EventArgs e)
		{
			DateTime timerTime=DateTime.Now;
			// The timer is stopped for the handler call and is started again at the end only while
			// the sequence is active, so ticks never overlap.
			timer.Enabled=false;
			
			TimeSpan timeSpan=timerTime - progressStart;
			// refresh
			ProgressEventHandler progressHandler=ProgressRefresh;
			// Without a ProgressRefresh subscriber progressFinished never becomes true, so the
			// sequence stays active and the panel keeps polling.
			if( progressHandler != null && !progressFinished)
			{
				ProgressEventArgs eventArgs=new ProgressEventArgs(abortClicked || CloseRequest);
				progressHandler(this,eventArgs);
				bar.Progress=eventArgs.ProgressValue;
				label.Text=eventArgs.ProgressText;
				if( eventArgs.Finished)
				{
					progressFinished=true;
					button.Enabled=false;
				}
			}
			
			if( !progressFinished )
			{
				currentPollIntervall+=pollIncrement;
				if( currentPollIntervall > maxPollIntervall)
					currentPollIntervall=maxPollIntervall;
			
				if( Panel.Visible)
				{
					// already visible
				}
				else
				{
					// The panel replaces the icon stage once the progress delay has passed, even
					// when the icon was never shown.
					if( timeSpan >= progressDelay)
					{
						panel.Visible=true;
						visibleStart=timerTime;
					}
					else
					{
						if( !iconIsVisible)
						{
							panel.Visible=false;
							if( timeSpan >= iconDelay)
							{
								header.TemporaryIcon=Icons.Loader_24;
								iconIsVisible=true;
								visibleStart=timerTime;
							}
						}
					}
				}
			}
			else
			{
				// Once finished, a shown panel or icon stays up for its minimum time, measured
				// from visibleStart, so it does not just flash.
				currentPollIntervall=maxPollIntervall;
				if( Panel.Visible)
				{
					// progress visible
					if( timerTime - visibleStart >= progressMinTime)
					{
						header.TemporaryIcon=null;
						panel.Visible=false;
						active=false;
					}
				}
				else
				{
					if( iconIsVisible)
					{
						// only icon visible
						if( timerTime - visibleStart >= iconMinTime)
						{
							header.TemporaryIcon=null;
							active=false;
						}
					}
					else
					{
						// progress not visible
						// icon not visible
						// no phantom progress display
						active=false;
					}
				}				
			}
			
			if( active)
			{
				timer.Interval=currentPollIntervall;
				timer.Enabled=true;
			}
				
		}
		
		/// <summary>
		/// Minimum times, measured from when it was shown, before a shown icon or panel is
		/// removed after finishing.
		/// </summary>
		static readonly TimeSpan iconMinTime=TimeSpan.FromMilliseconds(300); // 300 msecs
		static readonly TimeSpan progressMinTime=TimeSpan.FromMilliseconds(2000); // 2000 msecs

		const int startPollIntervall=20;
		const int pollIncrement=20;
		const int maxPollIntervall=100;
		int currentPollIntervall;

		TimeSpan iconDelay;
		TimeSpan progressDelay;

		Timer timer;
		bool abortClicked;

		DateTime progressStart;
		DateTime visibleStart;
		bool progressFinished;
		bool active;

		bool iconIsVisible;

		// panel children
		
		Label label;
		ProgressBarClass bar;
		PictureBox picture;
		Button button;
	}
}
