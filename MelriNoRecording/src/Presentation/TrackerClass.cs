/*
 * Turns mouse positions into one or two cursor positions and draws them over the chart. MouseDown
 * and MouseMove store pixel points and convert each x into a fraction of the display width, then
 * into a time through recordingView.Time, and then into a fractional sample index. MouseUp calls
 * Snap, which replaces each index with a whole sample index and moves the pixel x onto that
 * sample. Draw works only from the stored indices. Configure and SetDisplayArea must run before
 * any mouse or draw call, because every conversion reads recordingView and divides by
 * displayArea.Width.
 */
using System;
using MelriNo.Graphic;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Presentation
{
	public class TrackerClass 
	{
		RecordingViewClass recordingView;

		public void Configure(RecordingViewClass recordingView)
		{
			this.recordingView = recordingView;
			Mode = TrackerModeEnum.None;
		}

		public bool CanDraw { get; set; }

		TrackerModeEnum mode;
		/// <summary>
		/// Changing to a different mode hides the cursors until the next MouseDown sets CanDraw
		/// again. Setting the same mode returns early and keeps the current state.
		/// </summary>
		public TrackerModeEnum Mode
		{
			set
			{
				if (mode == value)
					return;

				mode = value;
				CanDraw = false;
				MouseIsOverDeltaBar = false;
			}

			get { return mode; }
		}

		public float InterpolatedIndex1 { get; set; }
		public float InterpolatedIndex2 { get; set; }

		PointStruct measurementPoint1;
		PointStruct measurementPoint2;

		bool draggingMode;

		RectangleStruct displayArea;

		/// <summary>
		/// While a drag is active, this updates the point being moved and its index. Otherwise it
		/// only hit-tests the two delta bars. The tolerance is 2 pixels each side, so a bar at
		/// x=100 is hit from 98 to 102.
		/// </summary>
		public void MouseMove(PointStruct p)
		{
			if(draggingMode)
			{
				if(Mode == TrackerModeEnum.Single)
				{
					measurementPoint1 = p;
					// Pixel-to-fraction example: Left=50, Width=400 and p.X=150 pass 0.25 to
					// CustomizeValue.
					double time = recordingView.Time.CustomizeValue((float) ((p.X - displayArea.Left) / displayArea.Width));
					InterpolatedIndex1 = recordingView.Time.GetInterpolatedIndex(time);
				}

				if(Mode == TrackerModeEnum.Delta)
				{
					// When point 1 is being dragged, this uses the current mouse position, which
					// the branch below stores as point 1.
					double time = recordingView.Time.CustomizeValue((float) (((dragMeasurementPoint1 ? p.X : measurementPoint1.X) - displayArea.Left) / displayArea.Width));
					InterpolatedIndex1 = recordingView.Time.GetInterpolatedIndex(time);
					
					if(dragMeasurementPoint1)
					{
						measurementPoint1 = p;
					}
					else
					{
						measurementPoint2 = p;
						time = recordingView.Time.CustomizeValue((float) ((measurementPoint2.X - displayArea.Left) / displayArea.Width));
						InterpolatedIndex2 = recordingView.Time.GetInterpolatedIndex(time);
					}
				}
			}
			else
			{
				MouseIsOverDeltaBar = false;
				
				if(Mode == TrackerModeEnum.Delta)
				{
					if(p.X >= measurementPoint1.X - 2.0f && p.X <= measurementPoint1.X + 2.0f)
						MouseIsOverDeltaBar = true;

					else if(p.X >= measurementPoint2.X - 2.0f && p.X <= measurementPoint2.X + 2.0f)
						MouseIsOverDeltaBar = true;
				}
			}
		}

		bool dragMeasurementPoint1;

		/// <summary>
		/// In Delta mode, a press near bar 1 grabs bar 1, and a press near bar 2 grabs bar 2. A
		/// press anywhere else puts both cursors on the click point and drags point 2, so the span
		/// opens outward from the click.
		/// </summary>
		public void MouseDown(PointStruct p)
		{
			CanDraw = true;
			draggingMode = true;

			if(Mode == TrackerModeEnum.Single)
			{
				measurementPoint1 = p;
				double time = recordingView.Time.CustomizeValue((float) ((measurementPoint1.X - displayArea.Left) / displayArea.Width));
				InterpolatedIndex1 = recordingView.Time.GetInterpolatedIndex(time);
				return;
			}

			if(Mode == TrackerModeEnum.Delta)
			{
				// Bar 1 is tested first, so when both bars lie within 2 pixels of the press,
				// cursor 1 is grabbed.
				if(p.X >= measurementPoint1.X - 2.0f && p.X <= measurementPoint1.X + 2.0f)
				{
					dragMeasurementPoint1 = true;
					return;
				}
				
				if(p.X >= measurementPoint2.X - 2.0f && p.X <= measurementPoint2.X + 2.0f)
				{
					dragMeasurementPoint1 = false;
					return;
				} 
				
				dragMeasurementPoint1 = false;
				measurementPoint1 = p;
				measurementPoint2 = p;
				double time = recordingView.Time.CustomizeValue((float) ((measurementPoint1.X - displayArea.Left) / displayArea.Width));
				InterpolatedIndex1 = recordingView.Time.GetInterpolatedIndex(time);
				time = recordingView.Time.CustomizeValue((float) ((measurementPoint2.X - displayArea.Left) / displayArea.Width));
				InterpolatedIndex2 = recordingView.Time.GetInterpolatedIndex(time);
			}
		}

		/// <summary>
		/// Snapping happens only after a drag begun by MouseDown. A MouseUp without a preceding
		/// MouseDown does nothing.
		/// </summary>
		public void MouseUp(PointStruct p)
		{
			if(draggingMode)
			{
				draggingMode = false;

				if(Mode != TrackerModeEnum.None)
					Snap();
			}
		}

		/// <summary>
		/// The x position is measured from Left, and Left is added back when the point is stored.
		/// If the snapped sample falls outside the width, the index moves one step inward, and only
		/// once. For example, with Width=400, a normalized value of 1.01 gives 404, so the index is
		/// decreased by one. After snapping, the interpolated indices are whole numbers.
		/// </summary>
		void Snap()
		{
			if(Mode != TrackerModeEnum.None)
			{
				double time = recordingView.Time.CustomizeValue((float) ((measurementPoint1.X - displayArea.Left) / displayArea.Width));
				int index = recordingView.Time.GetIndex(time, TimeViewClass.FitModeEnum.BestFit);
				float xPosition = (float) recordingView.Time.GetNormalizedInterpolatedValue(index) * displayArea.Width;
				
				// Verschiebungsausgleich durchführen, wenn berechneter x-Wert außerhalb der Anzeige liegt
				if(xPosition < 0)
				{
					++index;
					xPosition = (float) recordingView.Time.GetNormalizedInterpolatedValue(index) * displayArea.Width;
				}
				if(xPosition > displayArea.Width)
				{
					--index;
					xPosition = (float) recordingView.Time.GetNormalizedInterpolatedValue(index) * displayArea.Width;
				}

				InterpolatedIndex1 = index;
				measurementPoint1.X = displayArea.Left + xPosition;
			}

			if(Mode == TrackerModeEnum.Delta)
			{
				double time = recordingView.Time.CustomizeValue((float) ((measurementPoint2.X - displayArea.Left) / displayArea.Width));
				int index = recordingView.Time.GetIndex(time, TimeViewClass.FitModeEnum.BestFit);
				float xPosition = (float) recordingView.Time.GetNormalizedInterpolatedValue(index) * displayArea.Width;

				// Verschiebungsausgleich durchführen, wenn berechneter x-Wert außerhalb der Anzeige liegt
				if(xPosition < 0)
				{
					++index;
					xPosition = (float) recordingView.Time.GetNormalizedInterpolatedValue(index) * displayArea.Width;
				}
				if(xPosition > displayArea.Width)
				{
					--index;
					xPosition = (float) recordingView.Time.GetNormalizedInterpolatedValue(index) * displayArea.Width;
				}

				InterpolatedIndex2 = index;
				measurementPoint2.X = displayArea.Left + xPosition;
			}
		}

		public void SetDisplayArea(RectangleStruct displayArea)
		{
			this.displayArea = displayArea;
		}

		public bool MouseIsOverDeltaBar { get; private set; }

		#region Draw

		/// <summary>
		/// Nothing is drawn until the first MouseDown, because only MouseDown sets CanDraw.
		/// </summary>
		public void Draw(CanvasClass canvas)
		{
			if(CanDraw)
			{
				canvas.ForeGroundColor = 0u;
			
				if(Mode == TrackerModeEnum.Single || Mode == TrackerModeEnum.Delta)
				{
					DrawTrackingBar(canvas, InterpolatedIndex1);

					if(Mode == TrackerModeEnum.Delta)
						DrawTrackingBar(canvas, InterpolatedIndex2);
				}
			}
		}

		/// <summary>
		/// The vertical bar always spans the full height, even for an index outside the recording.
		/// A channel's y is Bottom minus its normalized value times Height, because screen y grows
		/// downward. Each marker is a 6x6 square clipped to the display area.
		/// </summary>
		void DrawTrackingBar(CanvasClass canvas, float interpolatedIndex)
		{
			canvas.ForeGroundColor = 0u;

			float position = displayArea.Left + (float) recordingView.Time.GetNormalizedInterpolatedValue(interpolatedIndex) * displayArea.Width;
			canvas.DrawLine(position, displayArea.Top, position, displayArea.Bottom);

			// The cast truncates, so with RecordCount=5 an index of 4.7 passes as 4. The separate
			// check for a value of zero or more is needed because (int)-0.5 is also 0.
			if(interpolatedIndex >= 0 && (int) interpolatedIndex <= recordingView.Recording.MetaData.Common.RecordCount - 1)
			{
				foreach(var channelView in recordingView.VisibleYSeries())
				{
					if(channelView.IsVisible)
					{
						canvas.ForeGroundColor = channelView.Color;
						float value = displayArea.Bottom - (float) channelView.GetNormalizedInterpolatedValue(interpolatedIndex) * displayArea.Height;
						RectangleStruct handle = new RectangleStruct(new PointStruct(position - 3.0f, value - 3.0f), new PointStruct(position + 3.0f, value + 3.0f));

						canvas.DrawClippedFilledRectangle(displayArea, handle);
					}
				}
			}
		}

		#endregion
	}
}
