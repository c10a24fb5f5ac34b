/*
 * Owns the list of recording views shown on one sheet and keeps them in step with a single
 * recording. Channel changes are passed on to every view, and data loading reaches views created
 * later through the dataReady flag. Switching the layout grows the view list to the layout's view
 * count, and GetViewBorders tiles a rectangle into that many areas. It tracks one selected view
 * and reports changes through the LayoutChanged and SelectionChanged events. It also writes the
 * views and layout to XML and rebuilds them from XML.
 */
using System;
using MelriNo.Io;
using MelriNo.Graphic;
using System.Collections.Generic;

namespace MelriNo.Recording.View
{
	public class RecordingViewManagerClass
	{
		#region EventOnLayoutChanged

		public event EventHandler LayoutChanged;

		private void OnLayoutChanged()
		{
			EventHandler handler = LayoutChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		#endregion

		#region EventOnSelectionChanged

		public event EventHandler SelectionChanged;

		private void OnSelectionChanged()
		{
			EventHandler handler = SelectionChanged;
			if(handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
		#endregion

		private RecordingClass recording;
		private bool dataReady;
		private SheetLayoutEnum layout;
		private List<RecordingViewClass> views = new List<RecordingViewClass>(6);
		private RecordingViewClass selectedView;
		/// <summary>
		/// Gives the number of views each layout needs, looked up by the layout's integer value, so
		/// entry 5 means five views. The enum's order must match this table.
		/// </summary>
		private static readonly int[] ViewCountByLayout = new int[] {1,2,2,3,4,5,6}; 

		public RecordingViewManagerClass(RecordingClass recording)
		{
			this.recording = recording;
		}

		/// <summary>
		/// Every view gets the channel, and only the selected view is told that it is selected.
		/// </summary>
		public void AddChannel(int originalChannelNumber, uint color)
		{
			foreach (RecordingViewClass view in views )
			{
				view.AddChannel(originalChannelNumber, color, view == selectedView);
			}
		}

		public void AddChannel(RangeStruct range, uint color)
		{
			foreach (RecordingViewClass view in views )
			{
				view.AddChannel(range, color, view == selectedView);
			}
		}

		public void DeleteChannel(int channelNumber)
		{
			foreach (RecordingViewClass view in views )
			{
				view.DeleteChannel(channelNumber);
			}
		}

		public RecordingViewClass this[int index]
		{
			get
			{
				return views[index];
			}
		}

		/// <summary>
		/// Setting the current view again does nothing. A view that is not in the list, null
		/// included unless nothing is selected yet, throws before any event is raised.
		/// </summary>
		public RecordingViewClass SelectedView 
		{
			get
			{
				return selectedView;
			}
			set
			{
				if (selectedView != value)
				{
					if (views.Contains(value))
					{
						selectedView = value;
					}
					else
					{
						throw new IndexOutOfRangeException("View not in List");
					}

					OnSelectionChanged();
				}
			}
		}

		/// <summary>
		/// The getter returns -1 when nothing is selected. A negative value passes the bound check
		/// and then throws from the List indexer.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				return views.IndexOf(selectedView);
			}
			set
			{
				if (views.IndexOf(selectedView) != value)
				{
					if (value < views.Count)
					{
						selectedView = views[value];
					}
					else
					{
						throw new IndexOutOfRangeException("View not in List");
					}

					OnSelectionChanged();
				}
			}
		}

		public override string ToString()
		{
			return "RecordingViews";
		}

		/// <summary>
		/// A view created after SetData has already run gets the recording's data at once, so late
		/// views match the existing ones.
		/// </summary>
		public RecordingViewClass CreateView()
		{
			RecordingViewClass view = new RecordingViewClass(recording);

			if(dataReady)
			{
				view.SetData(recording, false);
			}

			views.Add(view);

			return view;
		}

		public void SetData()
		{
            SetData(false);
		}

        /// <summary>
        /// Also refreshes each view's common records after its data is set. The dataReady flag is
        /// set only after all current views have their data.
        /// </summary>
        public void SetData(bool useCurrentRangeForDefaultTimeFormat)
        {
            for(int i = 0; i < views.Count; i++)
            {
                views[i].SetData(recording, useCurrentRangeForDefaultTimeFormat);
                views[i].Common.UpdateCurrentRecords();
            }
            dataReady = true;
        }

		public SheetLayoutEnum Layout
		{
			get
			{
				return layout;
			}

			// Views are only ever added, never removed, so the list can hold more views than
			// CurrentCount. LayoutChanged fires before the selection is clamped, so switching from
			// six views to one with index 4 selected gives handlers index 4 first and index 0
			// afterwards.
			set
			{
				if (layout != value)
				{
					layout = value;

					int viewsInLayout = ViewCountByLayout[(int)value];
					while (views.Count < viewsInLayout)
					{
						CreateView();
					}

					OnLayoutChanged();

					if (SelectedIndex >= viewsInLayout)
					{
						SelectedIndex = viewsInLayout -1;
					}
				}
			}

		}

		public int CurrentCount
		{
			get
			{
				return ViewCountByLayout[(int)layout];
			}
		}


		/// <summary>
		/// Rectangles are returned in reading order. For example, Five splits the upper half into
		/// two parts and the lower half into three.
		/// </summary>
		public RectangleStruct[] GetViewBorders(RectangleStruct border)
		{
			int count = ViewCountByLayout[(int)layout];
			RectangleStruct[] result =  new RectangleStruct[count];

			RectangleStruct tempBorder;

			switch (layout)
			{
				case SheetLayoutEnum.One:	
					result[0] = border;
					break;
				case SheetLayoutEnum.TwoHorizontal:

					result[0] = border.LeftHalf;
					result[1] = border.RightHalf;

					break;
				case SheetLayoutEnum.TwoVertical:

					result[0] = border.UpperHalf;
					result[1] = border.LowerHalf;
					
					break;
				case SheetLayoutEnum.Three:

					result[0] = border.UpperHalf;
					tempBorder = border.LowerHalf;
					result[1] = tempBorder.LeftHalf;
					result[2] = tempBorder.RightHalf;

					break;
				case SheetLayoutEnum.Four:
                        
					tempBorder = border.UpperHalf;
					result[0] = tempBorder.LeftHalf;
					result[1] = tempBorder.RightHalf;
					tempBorder = border.LowerHalf;
					result[2] = tempBorder.LeftHalf;
					result[3] = tempBorder.RightHalf;

					break;
				case SheetLayoutEnum.Five:

					tempBorder = border.UpperHalf;
					result[0] = tempBorder.LeftHalf;
					result[1] = tempBorder.RightHalf;
					tempBorder = border.LowerHalf;
					result[2] = tempBorder.LeftThird;
					result[3] = tempBorder.MidThird;
					result[4] = tempBorder.RightThird;

					break;
				case SheetLayoutEnum.Six:

					tempBorder = border.UpperHalf;
					result[0] = tempBorder.LeftThird;
					result[1] = tempBorder.MidThird;
					result[2] = tempBorder.RightThird;
					tempBorder = border.LowerHalf;
					result[3] = tempBorder.LeftThird;
					result[4] = tempBorder.MidThird;
					result[5] = tempBorder.RightThird;

					break;
			}

			return result;
		}

		#region IO

		/// <summary>
		/// The stored Count is the full list length, which includes views beyond the current
		/// layout.
		/// </summary>
		public void WriteToXml(XmlWriterClass writer)
		{
			writer.WriteStartElement("Views", true);

			writer.WriteInt32Attribute("Count",(short) views.Count);
			writer.WriteEnum32Element("Layout", layout);

			for (int i = 0; i < views.Count; i++ )
			{
				views[i].WriteToXml(writer);
			}
			
			writer.WriteEndElement(true);
		}


		/// <summary>
		/// The layout goes straight into the field, so no LayoutChanged event fires and no views
		/// are added beyond the stored count. The list is rebuilt with at least one view, and the
		/// first view is selected without raising SelectionChanged.
		/// </summary>
		public void ReadFromXml(XmlReaderClass reader)
		{
			reader.ReadStartElement("Views", true);

			int viewCount = reader.ReadInt32Attribute("Count");
			layout = reader.ReadEnum32Element<SheetLayoutEnum>("Layout");			

			//layout of recording view is read from xml so it is equal to toolbar layout

			views.Clear();

			for (int i = 0; i < viewCount; i++ )
			{		
				RecordingViewClass view = CreateView();
				view.ReadFromXml(reader, recording.WithRemarks);
			}

			if (viewCount <= 0)
			{
				CreateView();	
			}

			selectedView = views[0];

			reader.ReadEndElement(true);
		}

		#endregion
	}
}
