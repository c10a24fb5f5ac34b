/*
 * Draws remarks tied to record positions of a recording inside the rectangle given to
 * SetDisplayArea, and lets the user drag them with the mouse. Configure binds a recording view and
 * clears any drag in progress. Draw paints each remark either as a numbered marker square or as a
 * text box holding a value table. While drawing, it caches each box's height and column widths in
 * lists indexed like the remarks. The hit tests read those cached sizes, so text boxes and span
 * end handles only respond once Draw has sized the lists to the current remark count. MouseDown
 * picks a whole remark or one end of a span, MouseMove rewrites its record numbers from the
 * pointer, MouseUp commits the change through the remarks collection's Update, and
 * GetFullRemarkText builds a plain-text summary of one remark.
 */
using System;
using System.Drawing;
using System.Collections.Generic;



using MelriNo.Graphic;

using MelriNo.Recording.View;

namespace MelriNo.Recording.Presentation
{
	public class RemarksClass
	{
		/// <summary>
		/// Lower bound on the combined width of a point remark's two table columns; DrawRemark
		/// widens column 1 until the pair reaches it.
		/// </summary>
		private const float MinTextBoxWidth = 80;
		/// <summary>
		/// Gap added on each side of text cells and boxes; a table row is one text height plus
		/// twice this.
		/// </summary>
		private const float TextBoxPadding = 1;
		/// <summary>
		/// Side of the square marker box. It is also the y offset below the display top where
		/// marker-mode pointers and end handles sit.
		/// </summary>
		private const float MarkerWidth = 20;

		/// <summary>
		/// Index into Remarks of the remark being dragged as a whole, or -1. While it is set, Draw
		/// paints that remark last and DrawRemark stops recomputing column widths for every remark,
		/// so box sizes stay fixed during the drag.
		/// </summary>
		private int remarkIndexTracking = -1;
		/// <summary>
		/// Index of the span remark whose single end is being dragged, with spanRemarkTrackPoint
		/// naming which end, or -1. Only one of this and remarkIndexTracking is non-negative at a
		/// time.
		/// </summary>
		private int spanRemarkIndexTracking = -1;
		/// <summary>
		/// Signed offsets from the pointer's record number at mouse-down to the remark's two record
		/// numbers, so a span keeps its grab point under the pointer while dragged.
		/// </summary>
		private int recordNumberSpan1;
		private int recordNumberSpan2;
		/// <summary>
		/// Absolute length of the dragged span in records, used to keep its length when one end is
		/// clamped to the recording bounds.
		/// </summary>
		private int span;
		/// <summary>
		/// Subtracted from the pointer x before conversion; every assignment in this class sets it
		/// to 0.
		/// </summary>
		private float xOffset;
		RemarkTrackPointEnum spanRemarkTrackPoint;
		RecordingViewClass recordingView;
		private RectangleStruct displayArea;

		/// <summary>
		/// Text box height per remark from the last DrawRemark, indexed like Remarks; hit tests and
		/// end handles read it.
		/// </summary>
		private List<float> heights = new List<float>();
		/// <summary>
		/// Four column widths per remark's value table, written by DrawRemark and summed by
		/// GetTextBoxWidth.
		/// </summary>
		private List<float[]> tableWidths = new List<float[]>();

		/// <summary>
		/// Binds the view, cancels any drag, and refills heights with one zero per remark. A null
		/// view leaves heights empty. tableWidths is left as it is; Draw resizes it when its count
		/// differs from the remark count.
		/// </summary>
		public void Configure(RecordingViewClass recordingView)
		{
			this.recordingView = recordingView;

			remarkIndexTracking = -1;
			spanRemarkIndexTracking = -1;
			spanRemarkTrackPoint = RemarkTrackPointEnum.None;

			heights.Clear();
			if ( recordingView != null )
			{
				for ( int i = 0; i < recordingView.Recording.Remarks.Count; i++ )
				{
					heights.Add(0);
				}
			}
		}

		/// <summary>
		/// Converts the pointer x to a record number: NormalizeX gives a fraction of the display
		/// width, Time.CustomizeValue adjusts it, and GetIndex with BestFit picks the record. The
		/// result then moves either the whole remark or one span end, depending on which drag
		/// MouseDown started. Without a drag in progress nothing changes.
		/// </summary>
		public void MouseMove(PointStruct p)
		{
			if ( remarkIndexTracking >= 0 )
			{
				RemarkClass remark = recordingView.Recording.Remarks[remarkIndexTracking];

				double value = recordingView.Time.CustomizeValue(NormalizeX(p.X - xOffset));
				int recordNumber = recordingView.Time.GetIndex(value, TimeViewClass.FitModeEnum.BestFit);

				// Example: grabbed at record 100 on a span 90..130 gives offsets -10 and +30.
				// Moving the pointer to record 50 sets a = 40 and b = 80.
				if ( remark.IsSpanRemark() )
				{
					int a = recordNumber + recordNumberSpan1;
					int b = recordNumber + recordNumberSpan2;
					// The stored order of the ends decides which one is tested against 0 and which
					// against the last record. Equal record numbers take the else branch.
					if ( remark.RecordNumber1 < remark.RecordNumber2 )
					{
						// Clamping rebuilds the other end from span, so the length survives.
						// Example: offsets -10 and +30, pointer at record 5: a = -5, so the ends
						// become 0 and 40.
						if ( a < 0 )
						{
							a = 0;
							remark.RecordNumber1 = a;
							remark.RecordNumber2 = a + span;
						}
						else if ( b > recordingView.Recording.MetaData.Common.RecordCount - 1 )
						{
							b = recordingView.Recording.MetaData.Common.RecordCount - 1;
							remark.RecordNumber2 = b;
							remark.RecordNumber1 = b - span;
						}
						else
						{
							remark.RecordNumber1 = a;
							remark.RecordNumber2 = b;
						}
					}
					else
					{
						// Mirror of the branch above for spans stored high-to-low: b is the low
						// end and a the high end.
						if ( b < 0 )
						{
							b = 0;
							remark.RecordNumber2 = b;
							remark.RecordNumber1 = b + span;
						}
						else if ( a > recordingView.Recording.MetaData.Common.RecordCount - 1 )
						{
							a = recordingView.Recording.MetaData.Common.RecordCount - 1;
							remark.RecordNumber1 = a;
							remark.RecordNumber2 = a - span;
						}
						else
						{
							remark.RecordNumber1 = a;
							remark.RecordNumber2 = b;
						}
					}
				}
				else
				{
					// A point remark simply jumps to the record under the pointer; its range is
					// whatever GetIndex returns.
					remark.RecordNumber1 = recordNumber;
				}
			}
			else if ( spanRemarkIndexTracking >= 0 )
			{
				// Dragging one end sets only that end, so the ends may pass each other. Drawing
				// and hit tests therefore use Math.Min and Math.Abs rather than assuming an order.
				double value = recordingView.Time.CustomizeValue(NormalizeX(p.X - xOffset));
				int recordNumber = recordingView.Time.GetIndex(value, TimeViewClass.FitModeEnum.BestFit);

				if ( spanRemarkTrackPoint == RemarkTrackPointEnum.RecordNumber1 )
				{
					recordingView.Recording.Remarks[spanRemarkIndexTracking].RecordNumber1 = recordNumber;
				}
				else if ( spanRemarkTrackPoint == RemarkTrackPointEnum.RecordNumber2 )
				{
					recordingView.Recording.Remarks[spanRemarkIndexTracking].RecordNumber2 = recordNumber;
				}
			}
		}

		/// <summary>
		/// Reports whether the pointer is over any span end handle. MouseIsOverSpanTrackPoint
		/// resets xOffset when it hits, so this check has that side effect.
		/// </summary>
		public bool MouseIsOverRemarkTrackingPoint(PointStruct p)
		{
			for ( int i = 0; i < recordingView.Recording.Remarks.Count; i++ )
			{
				if ( MouseIsOverSpanTrackPoint(i, p) != RemarkTrackPointEnum.None )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Whole-remark hits take priority. End handles are searched only when no remark body or
		/// marker is under the pointer. Only one drag mode is left active on return.
		/// </summary>
		public void MouseDown(PointStruct p)
		{
			xOffset = 0;

			int index = MouseIsOverRemark(p);
			if ( index >= 0 )
			{
				remarkIndexTracking = index;
				double value = recordingView.Time.CustomizeValue(NormalizeX(p.X - xOffset));
				RemarkClass remark = recordingView.Recording.Remarks[remarkIndexTracking];
				if ( remark.IsSpanRemark() )
				{
					// Record the offsets of both ends from the grab record. MouseMove adds the new
					// pointer record to them to move the span rigidly.
					int rn = recordingView.Time.GetIndex(value, TimeViewClass.FitModeEnum.BestFit);
					recordNumberSpan1 = remark.RecordNumber1 - rn;
					recordNumberSpan2 = remark.RecordNumber2 - rn;
					span = Math.Abs(remark.RecordNumber2 - remark.RecordNumber1);
				}
			}
			else
			{
				remarkIndexTracking = -1;

				// Searches from the highest index down; the first remark with a handle under the
				// pointer wins. Returning here skips the reset below, which would otherwise clear
				// the hit just found.
				for ( int i = recordingView.Recording.Remarks.Count - 1; i >= 0; i-- )
				{
					spanRemarkTrackPoint = MouseIsOverSpanTrackPoint(i, p);
					if ( spanRemarkTrackPoint != RemarkTrackPointEnum.None )
					{
						spanRemarkIndexTracking = i;
						return;
					}
				}
			}

			// Reached after a whole-remark hit or when nothing was hit; either way no end drag is
			// active.
			spanRemarkIndexTracking = -1;
			spanRemarkTrackPoint = RemarkTrackPointEnum.None;
		}

		/// <summary>
		/// Marker-mode hits only, ignoring text boxes. Returns -1 when no view is bound.
		/// </summary>
		public int MouseIsOverMarker(PointStruct p)
		{
			if ( recordingView != null )
			{
				// Goes backwards through the GetIndex order while Draw paints forwards, so the
				// remark painted on top is tested first.
				for ( int i = recordingView.Recording.Remarks.Count - 1; i >= 0; i-- )
				{
					int index = recordingView.Recording.Remarks.GetIndex(i);
					if ( MouseIsOverSimpleMarker(index, p) )
					{
						return index;
					}
					else if ( MouseIsOverSpanMarker(index, p) )
					{
						return index;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Tests the four shapes a remark can show, in this order, for each remark from top-most
		/// painted down. Returns the first remark index hit, or -1.
		/// </summary>
		public int MouseIsOverRemark(PointStruct p)
		{
			for ( int i = recordingView.Recording.Remarks.Count - 1; i >= 0; i-- )
			{
				int index = recordingView.Recording.Remarks.GetIndex(i);
				if ( MouseIsOverSimpleText(index, p) )
				{
					return index;
				}
				else if ( MouseIsOverSimpleMarker(index, p) )
				{
					return index;
				}
				else if ( MouseIsOverSpanMarker(index, p) )
				{
					return index;
				}
				else if ( MouseIsOverSpanText(index, p) )
				{
					return index;
				}
			}

			return -1;
		}

		/// <summary>
		/// Rebuilds the span text box exactly as DrawRemark placed it. The box is centered on the
		/// middle record rn + span / 2, and integer division rounds that down: ends 90 and 131 give
		/// 110.
		/// </summary>
		private bool MouseIsOverSpanText(int index, PointStruct p)
		{
			if ( recordingView.Remarks.GetDisplay(index) == RemarkDisplayEnum.Text )
			{
				// The cached sizes are valid only when both lists match the remark count.
				// Otherwise the box counts as missed until the next Draw resizes them.
				if ( heights.Count != recordingView.Recording.Remarks.Count ) return false;
				if ( tableWidths.Count != recordingView.Recording.Remarks.Count ) return false;

				RemarkClass remark = recordingView.Recording.Remarks[index];
				if ( remark.IsSpanRemark() )
				{
					int span = Math.Abs(remark.RecordNumber2 - remark.RecordNumber1);
					int rn = Math.Min(remark.RecordNumber1, remark.RecordNumber2);
					float xx = displayArea.Left + (float)recordingView.Time.GetNormalizedValue(rn + span / 2) * displayArea.Width;

					float yb = heights[index];

					RectangleStruct r = new RectangleStruct(xx - GetTextBoxWidth(index) / 2 - TextBoxPadding, displayArea.Top, GetTextBoxWidth(index) + TextBoxPadding * 2, heights[index] + TextBoxPadding * 2);
					if ( r.Contains(p) )
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// A point text box is hit either on the box itself or on the 6 by 7 area under it where
		/// DrawRecordNumberPositionMarker draws the pointer.
		/// </summary>
		private bool MouseIsOverSimpleText(int index, PointStruct p)
		{
			if ( recordingView.Recording.Remarks[index].IsSpanRemark() )
			{
				return false;
			}
			else
			{
				if ( recordingView.Remarks.GetDisplay(index) == RemarkDisplayEnum.Text )
				{
					if ( heights.Count != recordingView.Recording.Remarks.Count ) return false;
					if ( tableWidths.Count != recordingView.Recording.Remarks.Count ) return false;

					float xx = displayArea.Left + (float)recordingView.Time.GetNormalizedValue(recordingView.Recording.Remarks[index].RecordNumber1) * displayArea.Width;
					float yb = heights[index];

					RectangleStruct r = new RectangleStruct(xx - GetTextBoxWidth(index) / 2 - TextBoxPadding, displayArea.Top, GetTextBoxWidth(index) + TextBoxPadding * 2, heights[index] + TextBoxPadding * 2);
					if ( r.Contains(p) )
					{
						return true;
					}

					// The pointer spans x - 2 to x + 2 and starts at box top plus height plus
					// twice the padding, so this rectangle from x - 3 covers it.
					r = new RectangleStruct(xx - 3, displayArea.Top + yb + TextBoxPadding * 2, 6, 7);
					if ( r.Contains(p) )
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// A point marker is the MarkerWidth square, whose left edge at xx - 10 centers it on the
		/// record's x, plus the pointer area below it.
		/// </summary>
		private bool MouseIsOverSimpleMarker(int index, PointStruct p)
		{
			RemarkClass remark = recordingView.Recording.Remarks[index];
			if ( !remark.IsSpanRemark() )
			{
				if ( recordingView.Remarks.GetDisplay(index) == RemarkDisplayEnum.Marker )
				{
					float xx = displayArea.Left + (float)recordingView.Time.GetNormalizedValue(remark.RecordNumber1) * displayArea.Width;

					RectangleStruct r = new RectangleStruct(xx - 10, displayArea.Top, MarkerWidth, MarkerWidth);
					if ( r.Contains(p) )
					{
						return true;
					}

					r = new RectangleStruct(xx - 3, displayArea.Top + MarkerWidth, 6, 7);
					if ( r.Contains(p) )
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// For spans only the center square counts. The pointers under each end are handles tested
		/// by MouseIsOverSpanTrackPoint, so MouseDown can tell a move from an end drag.
		/// </summary>
		private bool MouseIsOverSpanMarker(int index, PointStruct p)
		{
			if ( recordingView.Remarks.GetDisplay(index) == RemarkDisplayEnum.Marker )
			{
				RemarkClass remark = recordingView.Recording.Remarks[index];
				if ( remark.IsSpanRemark() )
				{
					int span = Math.Abs(remark.RecordNumber2 - remark.RecordNumber1);
					int rn = Math.Min(remark.RecordNumber1, remark.RecordNumber2);
					float xx = displayArea.Left + (float)recordingView.Time.GetNormalizedValue(rn + span / 2) * displayArea.Width;

					RectangleStruct r = new RectangleStruct(xx - 10, displayArea.Top, MarkerWidth, MarkerWidth);
					if ( r.Contains(p) )
					{
						xOffset = 0;
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Returns which end handle of a span is under the pointer. In marker mode the handles sit
		/// just below the marker square; in text mode they sit just below the cached box height.
		/// </summary>
		private RemarkTrackPointEnum MouseIsOverSpanTrackPoint(int index, PointStruct p)
		{
			RemarkClass remark = recordingView.Recording.Remarks[index];
			if ( remark.IsSpanRemark() )
			{
				if ( heights.Count != recordingView.Recording.Remarks.Count ) return RemarkTrackPointEnum.None;
				if ( tableWidths.Count != recordingView.Recording.Remarks.Count ) return RemarkTrackPointEnum.None;

				float x1 = displayArea.Left + (float)recordingView.Time.GetNormalizedValue(remark.RecordNumber1) * displayArea.Width;
				float x2 = displayArea.Left + (float)recordingView.Time.GetNormalizedValue(remark.RecordNumber2) * displayArea.Width;
				float yt = displayArea.Top + MarkerWidth;
				if ( recordingView.Remarks.GetDisplay(index) == RemarkDisplayEnum.Text )
				{
					// The + 2 equals twice TextBoxPadding, matching where DrawRemark draws the
					// pointers under a text box.
					yt = displayArea.Top + heights[index] + 2;
				}

				RectangleStruct r1 = new RectangleStruct(x1 - 3, yt, 6, 7);
				RectangleStruct r2 = new RectangleStruct(x2 - 3, yt, 6, 7);

				// RecordNumber1 is tested first, so when both ends overlap on screen the first end
				// is the one picked.
				if ( r1.Contains(p) )
				{
					xOffset = 0;
					return RemarkTrackPointEnum.RecordNumber1;
				}

				if ( r2.Contains(p) )
				{
					xOffset = 0;
					return RemarkTrackPointEnum.RecordNumber2;
				}
			}

			return RemarkTrackPointEnum.None;
		}

		/// <summary>
		/// Commits the edited remark through the collection's Update and ends whichever drag was
		/// active. Without a drag it does nothing.
		/// </summary>
		public void MouseUp(PointStruct p)
		{
			if ( remarkIndexTracking >= 0 )
			{
				recordingView.Recording.Remarks.Update(remarkIndexTracking);
				remarkIndexTracking = -1;

			}
			else if ( spanRemarkIndexTracking >= 0 )
			{
				recordingView.Recording.Remarks.Update(spanRemarkIndexTracking);
				spanRemarkIndexTracking = -1;
			}
		}

		/// <summary>
		/// Maps a pixel x to its fraction of the display width. Example: Left 50, Width 400, x 250
		/// gives 0.5. Points outside the area give values below 0 or above 1, and a zero width
		/// gives an infinite or NaN result in double arithmetic.
		/// </summary>
		private double NormalizeX(double x)
		{
			return ( x - displayArea.Left ) / displayArea.Width;
		}

		/// <summary>
		/// Stores the rectangle used both for drawing and for hit tests, so it should match the
		/// area passed to Draw's callers.
		/// </summary>
		public void SetDisplayArea(RectangleStruct displayArea)
		{
			this.displayArea = displayArea;
		}

		/// <summary>
		/// Resizes the size caches before drawing, because DrawRemark writes heights[index] and
		/// tableWidths[index] and the hit tests need the counts to match. A resize discards every
		/// cached size.
		/// </summary>
		public void Draw(CanvasClass canvas)
		{
			if ( recordingView.Recording.Remarks.Count != heights.Count )
			{
				heights.Clear();
				for ( int i = 0; i < recordingView.Recording.Remarks.Count; i++ )
				{
					heights.Add(0);
				}
			}

			if ( recordingView.Recording.Remarks.Count != tableWidths.Count )
			{
				tableWidths.Clear();
				for ( int i = 0; i < recordingView.Recording.Remarks.Count; i++ )
				{
					tableWidths.Add(new float[4]);
				}
			}

			// Paints in GetIndex order and skips the dragged remark, which is painted last so it
			// lies on top of the others.
			for ( int i = 0; i < recordingView.Recording.Remarks.Count; i++ )
			{
				int index = recordingView.Recording.Remarks.GetIndex(i);
				if ( index != remarkIndexTracking )
				{
					DrawRemark(index, canvas, displayArea);
				}
			}

			if ( remarkIndexTracking != -1 )
			{
				DrawRemark(remarkIndexTracking, canvas, displayArea);
			}
		}

		/// <summary>
		/// Counts visible channels. For an All remark this gives the number of channel rows its
		/// table will hold.
		/// </summary>
		private int GetVisibleChannelCount()
		{
			int count = 0;
			for ( int i = 0; i < recordingView.Recording.MetaData.Common.ChannelCount; i++ )
			{
				if ( recordingView.GetChannel(i).IsVisible )
				{
					count++;
				}
			}

			return count;
		}

		/// <summary>
		/// Total table width as the sum of all four columns. Point remarks only have columns 0 and
		/// 1 written by DrawRemark, so columns 2 and 3 add whatever they hold, which is zero for a
		/// freshly allocated array.
		/// </summary>
		private float GetTextBoxWidth(int index)
		{
			return tableWidths[index][0] + tableWidths[index][1] + tableWidths[index][2] + tableWidths[index][3];
		}

		#region draw remark

		/// <summary>
		/// Draws one remark: tracking squares on the channel curves, then either a text box with a
		/// value table or a numbered marker, plus pointers at the remark's record positions.
		/// Nothing at all is drawn for a One remark whose channel is hidden, or for an All remark
		/// when no series is visible.
		/// </summary>
		private void DrawRemark(int index, CanvasClass canvas, RectangleStruct border)
		{
			#region draw remark

			// The backup is taken after this assignment, so every restore to foreColorBackup sets
			// the color back to 0.
			canvas.ForeGroundColor = 0;
			uint foreColorBackup = canvas.ForeGroundColor;

			RemarkClass remark = recordingView.Recording.Remarks[index];

			float xn1 = border.Left + (float)recordingView.Time.GetNormalizedValue(remark.RecordNumber1) * border.Width;

			// For a One remark the channel color stays as the foreground color, so the marker
			// square or box outline is drawn in that color.
			if ( remark.ChannelOption == ChannelOptionEnum.One )
			{
				if ( recordingView.GetChannel(remark.Channel).IsVisible )
				{
					canvas.ForeGroundColor = recordingView.GetChannel(remark.Channel).Color;
					DrawChannelTrackingPoint(remark.Channel, remark.RecordNumber1, canvas, border);
					if ( remark.IsSpanRemark() )
					{
						DrawChannelTrackingPoint(remark.Channel, remark.RecordNumber2, canvas, border);
					}
				}
				else
				{
					return;
				}
			}
			else if ( remark.ChannelOption == ChannelOptionEnum.All )
			{
				if ( recordingView.AnyYSeriesVisible() )
				{
					// DrawChannelTrackingPoint changes the color per channel, so the backup is
					// restored afterwards for the marker or outline.
					for ( int ci = 0; ci < recordingView.Recording.MetaData.Common.ChannelCount; ci++ )
					{
						DrawChannelTrackingPoint(ci, remark.RecordNumber1, canvas, border);
						if ( remark.IsSpanRemark() )
						{
							DrawChannelTrackingPoint(ci, remark.RecordNumber2, canvas, border);
						}
					}

					canvas.ForeGroundColor = foreColorBackup;
				}
				else
				{
					return;
				}
			}

		    // A span is anchored at its middle record, found the same way as in the hit tests, so
		    // box and hit area line up.
		    if (remark.IsSpanRemark())
		    {
                int rangeSpan = Math.Abs(remark.RecordNumber2 - remark.RecordNumber1);
                int rangeNumber = Math.Min(remark.RecordNumber1, remark.RecordNumber2);
                xn1 = border.Left + (float)recordingView.Time.GetNormalizedValue(rangeNumber + rangeSpan / 2) * border.Width;
		    }

		    // Text mode fills the box white (uint.MaxValue) and then outlines it in the color
		    // saved here.
		    if ( recordingView.Remarks.GetDisplay(index) == RemarkDisplayEnum.Text )
			{
				uint foreColor2 = canvas.ForeGroundColor;
				canvas.ForeGroundColor = uint.MaxValue;

                // Height counts header and time rows plus one row per channel shown, each one text
                // height plus twice the padding. Example: text height 12 and three visible
                // channels in All mode give 5 * 14 = 70.
                float h;
				if ( remark.ChannelOption == ChannelOptionEnum.All )
				{
                    h = ( GetVisibleChannelCount() + 2 ) * ( canvas.GetTextHeight() + TextBoxPadding * 2 );
				}
				else if ( remark.ChannelOption == ChannelOptionEnum.One )
				{
					h = 3 * ( canvas.GetTextHeight() + TextBoxPadding * 2 );
				}
				else
				{
					h = 2 * ( canvas.GetTextHeight() + TextBoxPadding * 2 );
				}

			    #region table

				if ( remark.IsSpanRemark() )
				{
					// This array is the cached entry itself, so the widths written here are what
					// GetTextBoxWidth and the hit tests read later.
					float[] textBoxTableWidth = tableWidths[index];

					// Widths are recomputed only when no remark is being dragged, which keeps
					// every box the same size during a drag.
					if ( remarkIndexTracking == -1 )
					{
						textBoxTableWidth[0] = GetMaxTableWidth(canvas, index, 0) + 2 * TextBoxPadding;
						textBoxTableWidth[1] = GetMaxTableWidth(canvas, index, 1) + 2 * TextBoxPadding;
						textBoxTableWidth[2] = GetMaxTableWidth(canvas, index, 2) + 2 * TextBoxPadding;
						textBoxTableWidth[3] = GetMaxTableWidth(canvas, index, 3) + 2 * TextBoxPadding;
					}

					float textBoxWidth = GetTextBoxWidth(index);

					// Non-empty text adds one blank line plus the text's height when wrapped to
					// the box width.
					if ( remark.Text != "" )
					{
						h += canvas.GetTextHeight() + canvas.GetTextHeight(remark.Text, textBoxWidth);
					}

					// Stores the final height for the hit tests and end handles. It must be
					// written before the box and pointers below use it.
					heights[index] = h;
					canvas.DrawClippedFilledRectangle(border, xn1 - textBoxWidth / 2 - TextBoxPadding, border.Top, textBoxWidth + TextBoxPadding * 2, heights[index] + TextBoxPadding * 2);
					canvas.ForeGroundColor = foreColor2;
					canvas.DrawClippedRectangle(border, xn1 - textBoxWidth / 2 - TextBoxPadding, border.Top, textBoxWidth + TextBoxPadding * 2, heights[index] + TextBoxPadding * 2);

					// The top-left header cell stays blank; this rectangle only supplies the left
					// edge from which the next cell is offset.
					RectangleStruct cellRectangle = new RectangleStruct(xn1 - textBoxWidth / 2 + 1, border.Top + 1, textBoxTableWidth[0] - 1, canvas.GetTextHeight());
					cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[0], border.Top + 1, textBoxTableWidth[1] - 2, canvas.GetTextHeight());
					DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, Texts.RemarkValue1);
					cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[1], border.Top + 1, textBoxTableWidth[2] - 2, canvas.GetTextHeight());
					DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, Texts.RemarkValue2);
					cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[2], border.Top + 1, textBoxTableWidth[3] - 2, canvas.GetTextHeight());
					DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, Texts.RemarkDifference);

					// _x1 and _x2 bound the horizontal separators, and _y1 moves down one row at a
					// time.
					float _x1 = xn1 - textBoxWidth / 2;
					float _x2 = xn1 + textBoxWidth / 2;
					float _y1 = border.Top + ( canvas.GetTextHeight() + TextBoxPadding * 2 );
					DrawTableLine(canvas, border, _x1, _y1, _x2, _y1);

					cellRectangle = new RectangleStruct(xn1 - textBoxWidth / 2 + 1, _y1 + 1, textBoxTableWidth[0], canvas.GetTextHeight());
					DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Left, "T");
					cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[0], _y1 + 1, textBoxTableWidth[1] - 2, canvas.GetTextHeight());
					DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, GetTimeValueText(recordingView.Time, remark.RecordNumber1));
					cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[1], _y1 + 1, textBoxTableWidth[2] - 2, canvas.GetTextHeight());
					DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, GetTimeValueText(recordingView.Time, remark.RecordNumber2));
					cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[2], _y1 + 1, textBoxTableWidth[3] - 2, canvas.GetTextHeight());
					DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, GetTimeDeltaValueText(recordingView.Time, remark.RecordNumber1, remark.RecordNumber2));
					_y1 = _y1 + canvas.GetTextHeight() + TextBoxPadding * 2;
					DrawTableLine(canvas, border, _x1, _y1, _x2, _y1);

					// The channel rows follow the same visibility rules as GetMaxTableWidth and
					// the height count above, so the rows fill the measured box.
					if ( remark.ChannelOption == ChannelOptionEnum.All )
					{
						for ( int ci = 0; ci < recordingView.Recording.MetaData.Common.ChannelCount; ci++ )
						{
							ChannelViewClass channel = recordingView.GetChannel(ci);
							if ( channel.IsVisible )
							{
								cellRectangle = new RectangleStruct(xn1 - textBoxWidth / 2 + 1, _y1 + 1, textBoxTableWidth[0] - 2, canvas.GetTextHeight());
								DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Left, channel.MetaData.ChannelId);
								cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[0], _y1 + 1, textBoxTableWidth[1] - 2, canvas.GetTextHeight());
								DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, GetChannelValueText(channel, remark.RecordNumber1));
								cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[1], _y1 + 1, textBoxTableWidth[2] - 2, canvas.GetTextHeight());
								DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, GetChannelValueText(channel, remark.RecordNumber2));
								cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[2], _y1 + 1, textBoxTableWidth[3] - 2, canvas.GetTextHeight());
								DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, GetChannelDeltaValueText(channel, remark.RecordNumber1, remark.RecordNumber2));
								_y1 = _y1 + canvas.GetTextHeight() + TextBoxPadding * 2;
								DrawTableLine(canvas, border, _x1, _y1, _x2, _y1);
							}
						}
					}
					else if ( remark.ChannelOption == ChannelOptionEnum.One )
					{
						ChannelViewClass channel = recordingView.GetChannel(remark.Channel);
						if ( channel.IsVisible )
						{
							cellRectangle = new RectangleStruct(xn1 - textBoxWidth / 2 + 1, _y1 + 1, textBoxTableWidth[0] - 2, canvas.GetTextHeight());
							DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Left, channel.MetaData.ChannelId);
							cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[0], _y1 + 1, textBoxTableWidth[1] - 2, canvas.GetTextHeight());
							DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, GetChannelValueText(channel, remark.RecordNumber1));
							cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[1], _y1 + 1, textBoxTableWidth[2] - 2, canvas.GetTextHeight());
							DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, GetChannelValueText(channel, remark.RecordNumber2));
							cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[2], _y1 + 1, textBoxTableWidth[3] - 2, canvas.GetTextHeight());
							DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, GetChannelDeltaValueText(channel, remark.RecordNumber1, remark.RecordNumber2));
							_y1 = _y1 + canvas.GetTextHeight() + TextBoxPadding * 2;
							DrawTableLine(canvas, border, _x1, _y1, _x2, _y1);
						}
					}

					// Vertical separators at the cumulative column boundaries, drawn from the
					// header down to the last row.
					DrawTableLine(canvas, border, xn1 - textBoxWidth / 2 + textBoxTableWidth[0], border.Top + 1, xn1 - textBoxWidth / 2 + textBoxTableWidth[0], _y1);
					DrawTableLine(canvas, border, xn1 - textBoxWidth / 2 + textBoxTableWidth[0] + textBoxTableWidth[1], border.Top + 1, xn1 - textBoxWidth / 2 + textBoxTableWidth[0] + textBoxTableWidth[1], _y1);
					DrawTableLine(canvas, border, xn1 - textBoxWidth / 2 + textBoxTableWidth[0] + textBoxTableWidth[1] + textBoxTableWidth[2], border.Top + 1, xn1 - textBoxWidth / 2 + textBoxTableWidth[0] + textBoxTableWidth[1] + textBoxTableWidth[2], _y1);

					// The free text starts one text height below the table, which matches the
					// blank line added to h.
					if ( remark.Text != "" )
					{
						_y1 += canvas.GetTextHeight();
						canvas.DrawClippedText(border, xn1 - textBoxWidth / 2, _y1 + 1, textBoxWidth, canvas.GetTextHeight(remark.Text, textBoxWidth), remark.Text);
					}

					// Pointers at both ends sit just below the box, joined to the box's center x
					// by horizontal lines that stop 2 px short of each pointer.
					float x1 = border.Left + (float)recordingView.Time.GetNormalizedValue(remark.RecordNumber1) * border.Width;
					float x2 = border.Left + (float)recordingView.Time.GetNormalizedValue(remark.RecordNumber2) * border.Width;

					DrawRecordNumberPositionMarker(remark.RecordNumber1, border.Top + heights[index] + TextBoxPadding * 2, canvas, border);
					canvas.DrawClippedLine(border, xn1, border.Top + heights[index] + TextBoxPadding * 2, x1 - 2, border.Top + heights[index] + TextBoxPadding * 2);
					DrawRecordNumberPositionMarker(remark.RecordNumber2, border.Top + heights[index] + TextBoxPadding * 2, canvas, border);
					canvas.DrawClippedLine(border, xn1, border.Top + heights[index] + TextBoxPadding * 2, x2 + 2, border.Top + heights[index] + TextBoxPadding * 2);
				}
				else
				{
					// Point remarks use only two columns: labels, and values at RecordNumber1.
					float[] textBoxTableWidth = tableWidths[index];

					if ( remarkIndexTracking == -1 )
					{
						textBoxTableWidth[0] = GetMaxTableWidth(canvas, index, 0) + 2 * TextBoxPadding;
						// Column 1 is widened so the pair reaches MinTextBoxWidth. Example: column
						// 0 of 10 and values needing 40 give column 1 = max(70, 40) = 70, for a
						// total of 80.
						textBoxTableWidth[1] = Math.Max(MinTextBoxWidth - textBoxTableWidth[0], GetMaxTableWidth(canvas, index, 1) + 2 * TextBoxPadding);
					}

					float textBoxWidth = GetTextBoxWidth(index);

					if ( remark.Text != "" )
					{
						h += canvas.GetTextHeight() + canvas.GetTextHeight(remark.Text, textBoxWidth);
					}

					heights[index] = h;
					canvas.DrawClippedFilledRectangle(border, xn1 - textBoxWidth / 2 - TextBoxPadding, border.Top, textBoxWidth + TextBoxPadding * 2, heights[index] + TextBoxPadding * 2);
					canvas.ForeGroundColor = foreColor2;
					canvas.DrawClippedRectangle(border, xn1 - textBoxWidth / 2 - TextBoxPadding, border.Top, textBoxWidth + TextBoxPadding * 2, heights[index] + TextBoxPadding * 2);

					RectangleStruct cellRectangle = new RectangleStruct(xn1 - textBoxWidth / 2 + 1, border.Top + 1, textBoxTableWidth[0] - 1, canvas.GetTextHeight());
					cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[0], border.Top + 1, textBoxTableWidth[1] - 2, canvas.GetTextHeight());
					DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, Texts.RemarkValue1);
					float _x1 = xn1 - textBoxWidth / 2;
					float _x2 = xn1 + textBoxWidth / 2;
					float _y1 = border.Top + ( canvas.GetTextHeight() + TextBoxPadding * 2 );
					DrawTableLine(canvas, border, _x1, _y1, _x2, _y1);
					cellRectangle = new RectangleStruct(xn1 - textBoxWidth / 2 + 1, _y1 + 1, textBoxTableWidth[0], canvas.GetTextHeight());
					DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Left, "T");
					cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[0], _y1 + 1, textBoxTableWidth[1] - 2, canvas.GetTextHeight());
					DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, GetTimeValueText(recordingView.Time, remark.RecordNumber1));
					_y1 = _y1 + canvas.GetTextHeight() + TextBoxPadding * 2;
					DrawTableLine(canvas, border, _x1, _y1, _x2, _y1);

					if ( remark.ChannelOption == ChannelOptionEnum.All )
					{
						for ( int ci = 0; ci < recordingView.Recording.MetaData.Common.ChannelCount; ci++ )
						{
							ChannelViewClass channel = recordingView.GetChannel(ci);
							if ( channel.IsVisible )
							{
								cellRectangle = new RectangleStruct(xn1 - textBoxWidth / 2 + 1, _y1 + 1, textBoxTableWidth[0] - 2, canvas.GetTextHeight());
								DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Left, channel.MetaData.ChannelId);
								cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[0], _y1 + 1, textBoxTableWidth[1] - 2, canvas.GetTextHeight());
								DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, GetChannelValueText(channel, remark.RecordNumber1));
								_y1 = _y1 + canvas.GetTextHeight() + TextBoxPadding * 2;
								DrawTableLine(canvas, border, _x1, _y1, _x2, _y1);
							}
						}
					}
					else if ( remark.ChannelOption == ChannelOptionEnum.One )
					{
						ChannelViewClass channel = recordingView.GetChannel(remark.Channel);
						if ( channel.IsVisible )
						{
							cellRectangle = new RectangleStruct(xn1 - textBoxWidth / 2 + 1, _y1 + 1, textBoxTableWidth[0] - 2, canvas.GetTextHeight());
							DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Left, channel.MetaData.ChannelId);
							cellRectangle = new RectangleStruct(cellRectangle.Left + textBoxTableWidth[0], _y1 + 1, textBoxTableWidth[1] - 2, canvas.GetTextHeight());
							DrawTableCell(canvas, border, cellRectangle, AlignmentEnum.Center, GetChannelValueText(channel, remark.RecordNumber1));
							_y1 = _y1 + canvas.GetTextHeight() + TextBoxPadding * 2;
							DrawTableLine(canvas, border, _x1, _y1, _x2, _y1);
						}
					}

					DrawTableLine(canvas, border, xn1 - textBoxWidth / 2 + textBoxTableWidth[0], border.Top + 1, xn1 - textBoxWidth / 2 + textBoxTableWidth[0], _y1);

					if ( remark.Text != "" )
					{
						_y1 += canvas.GetTextHeight();
						canvas.DrawClippedText(border, xn1 - textBoxWidth / 2, _y1 + 1, textBoxWidth, canvas.GetTextHeight(remark.Text, textBoxWidth), remark.Text);
					}

					DrawRecordNumberPositionMarker(remark.RecordNumber1, border.Top + heights[index] + TextBoxPadding * 2, canvas, border);
				}

				#endregion
			}
			else // simple display
			{
				// The label is the remark's visible number plus one, so numbering starts at 1.
				string s = ( recordingView.Recording.Remarks.GetVisibleRemarkNumber(index) + 1 ).Format();
                RectangleStruct r;
				AlignmentEnum alignment;

				// In marker mode the pointers sit just below the square, at MarkerWidth, which is
				// where MouseIsOverSpanTrackPoint looks for the end handles.
				if ( remark.IsSpanRemark() )
				{
					float x1 = border.Left + (float)recordingView.Time.GetNormalizedValue(remark.RecordNumber1) * border.Width;
				    float x2 = border.Left + (float)recordingView.Time.GetNormalizedValue(remark.RecordNumber2) * border.Width;

					DrawRecordNumberPositionMarker(remark.RecordNumber1, border.Top + MarkerWidth, canvas, border);
					canvas.DrawClippedLine(border, xn1, border.Top + MarkerWidth, x1 - 2, border.Top + MarkerWidth);
					DrawRecordNumberPositionMarker(remark.RecordNumber2, border.Top + MarkerWidth, canvas, border);
					canvas.DrawClippedLine(border, xn1, border.Top + MarkerWidth, x2 + 2, border.Top + MarkerWidth);
				}
				else
				{
					DrawRecordNumberPositionMarker(remark.RecordNumber1, border.Top + MarkerWidth, canvas, border);				
				}

				// The square is filled in the current color and labeled in white. Text alignment
				// is saved and restored so later drawing is unaffected.
				r = new RectangleStruct(xn1 - 10, border.Top, MarkerWidth, MarkerWidth);
				canvas.DrawClippedFilledRectangle(border, r);
				canvas.ForeGroundColor = uint.MaxValue;
				alignment = canvas.TextAlignment;
				canvas.TextAlignment = AlignmentEnum.Center | AlignmentEnum.Middle;
				canvas.DrawClippedText(border, r, s);
				canvas.TextAlignment = alignment;
			}
			#endregion
			// Restores the saved color before the next remark is drawn.
			canvas.ForeGroundColor = foreColorBackup;
		}

		/// <summary>
		/// Value and unit joined by a space. Trim drops the space when the unit is empty.
		/// </summary>
		private string GetChannelValueText(ChannelViewClass channel, int recordNumber)
		{
			return string.Format("{0} {1}", channel.GetText(recordNumber), channel.Unit).Trim();
		}

		private string GetTimeValueText(TimeViewClass time, int recordNumber)
		{
			return time.ValueToString(time.GetValue(recordNumber), true);
		}

		/// <summary>
		/// Difference of the two normalized values, formatted by the channel. Math.Abs makes it
		/// independent of which end comes first.
		/// </summary>
		private string GetChannelDeltaValueText(ChannelViewClass channel, int recordNumber1, int recordNumber2)
		{
			double v1 = channel.GetNormalizedValue(recordNumber1);
			double v2 = channel.GetNormalizedValue(recordNumber2);
			return string.Format("{0} {1}", channel.NormalizedDeltaToString(Math.Abs(v1 - v2)), channel.Unit).Trim();
		}

		/// <summary>
		/// Time difference from normalized positions, passed through DrawUtilities.Limit and then
		/// formatted by the time axis.
		/// </summary>
		private string GetTimeDeltaValueText(TimeViewClass time, int recordNumber1, int recordNumber2)
		{
			double v1 = time.GetNormalizedValue(recordNumber1);
			double v2 = time.GetNormalizedValue(recordNumber2);
			double deltav = DrawUtilities.Limit(Math.Abs(v1 - v2));
			return time.NormalizedDeltaToString(deltav);
		}

		/// <summary>
		/// Width of the widest text a table column will hold, covering the header and each row
		/// DrawRemark draws for this remark. Column 0 measures "T" and the channel ids. Columns 1
		/// and 2 measure the values at each end, column 3 the differences. Any other column gives
		/// 0.
		/// </summary>
		private float GetMaxTableWidth(CanvasClass canvas, int index, int column)
		{
			float w;
			RemarkClass remark = recordingView.Recording.Remarks[index];

			if ( column == 0 )
			{
				w = canvas.GetTextWidth("T");

				if ( remark.ChannelOption == ChannelOptionEnum.All )
				{
					for ( int channel = 0; channel < recordingView.Recording.MetaData.Common.ChannelCount; channel++ )
					{
						ChannelViewClass channelView = recordingView.GetChannel(channel);
						if ( channelView.IsVisible )
						{
							w = Math.Max(w, canvas.GetTextWidth(channelView.MetaData.ChannelId));
						}
					}
				}
				else if ( remark.ChannelOption == ChannelOptionEnum.One )
				{
					ChannelViewClass channelView = recordingView.GetChannel(remark.Channel);
					if ( channelView.IsVisible )
					{
						w = Math.Max(w, canvas.GetTextWidth(channelView.MetaData.ChannelId));
					}
				}
			}
			else if ( column == 1 )
			{
				w = canvas.GetTextWidth(Texts.RemarkValue1);

				w = Math.Max(w, canvas.GetTextWidth(recordingView.Time.GetText(remark.RecordNumber1)));
				if ( remark.ChannelOption == ChannelOptionEnum.All )
				{
					for ( int channel = 0; channel < recordingView.Recording.MetaData.Common.ChannelCount; channel++ )
					{
						ChannelViewClass channelView = recordingView.GetChannel(channel);
						if ( channelView.IsVisible )
						{
							w = Math.Max(w, canvas.GetTextWidth(string.Format("{0} {1}", channelView.GetText(remark.RecordNumber1), channelView.Unit).Trim()));
						}
					}
				}
				else if ( remark.ChannelOption == ChannelOptionEnum.One )
				{
					ChannelViewClass channelView = recordingView.GetChannel(remark.Channel);
					if ( channelView.IsVisible )
					{
						w = Math.Max(w, canvas.GetTextWidth(string.Format("{0} {1}", channelView.GetText(remark.RecordNumber1), channelView.Unit).Trim()));
					}
				}
			}
			else if ( column == 2 )
			{
				w = canvas.GetTextWidth(Texts.RemarkValue2);

				w = Math.Max(w, canvas.GetTextWidth(recordingView.Time.GetText(remark.RecordNumber2)));
				if ( remark.ChannelOption == ChannelOptionEnum.All )
				{
					for ( int channel = 0; channel < recordingView.Recording.MetaData.Common.ChannelCount; channel++ )
					{
						ChannelViewClass channelView = recordingView.GetChannel(channel);
						if ( channelView.IsVisible )
						{
							w = Math.Max(w, canvas.GetTextWidth(string.Format("{0} {1}", channelView.GetText(remark.RecordNumber2), channelView.Unit).Trim()));
						}
					}
				}
				else if ( remark.ChannelOption == ChannelOptionEnum.One )
				{
					ChannelViewClass channelView = recordingView.GetChannel(remark.Channel);
					if ( channelView.IsVisible )
					{
						w = Math.Max(w, canvas.GetTextWidth(string.Format("{0} {1}", channelView.GetText(remark.RecordNumber2), channelView.Unit).Trim()));
					}
				}
			}
			else if ( column == 3 )
			{
				// Column 3 measures the time difference exactly as GetTimeDeltaValueText formats
				// it, then each shown channel's difference with its unit.
				w = canvas.GetTextWidth(Texts.RemarkDifference);

				double v1 = recordingView.Time.GetNormalizedValue(remark.RecordNumber1);
				double v2 = recordingView.Time.GetNormalizedValue(remark.RecordNumber2);
				double deltav = DrawUtilities.Limit(Math.Abs(v1 - v2));
				w = Math.Max(w, canvas.GetTextWidth(recordingView.Time.NormalizedDeltaToString(deltav)));
				if ( remark.ChannelOption == ChannelOptionEnum.All )
				{
					for ( int channel = 0; channel < recordingView.Recording.MetaData.Common.ChannelCount; channel++ )
					{
						ChannelViewClass channelView = recordingView.GetChannel(channel);
						if ( channelView.IsVisible )
						{
							v1 = channelView.GetNormalizedValue(remark.RecordNumber1);
							v2 = channelView.GetNormalizedValue(remark.RecordNumber2);
							w = Math.Max(w, canvas.GetTextWidth(string.Format("{0} {1}", channelView.NormalizedDeltaToString(Math.Abs(v1 - v2)), channelView.Unit).Trim()));
						}
					}
				}
				else if ( remark.ChannelOption == ChannelOptionEnum.One )
				{
					ChannelViewClass channelView = recordingView.GetChannel(remark.Channel);
					if ( channelView.IsVisible )
					{
						v1 = channelView.GetNormalizedValue(remark.RecordNumber1);
						v2 = channelView.GetNormalizedValue(remark.RecordNumber2);
						w = Math.Max(w, canvas.GetTextWidth(string.Format("{0} {1}", channelView.NormalizedDeltaToString(Math.Abs(v1 - v2)), channelView.Unit).Trim()));
					}
				}
			}
			else
			{
				w = 0;
			}

			return w;
		}

		/// <summary>
		/// Grid lines are light gray. The previous color is restored so the cells keep the caller's
		/// color.
		/// </summary>
		private void DrawTableLine(CanvasClass canvas, RectangleStruct border, float x1, float y1, float x2, float y2)
		{
			uint fc = canvas.ForeGroundColor;
            canvas.ForeGroundColor = (uint)Color.LightGray.ToArgb();
			canvas.DrawClippedLine(border, x1, y1, x2, y2);
			canvas.ForeGroundColor = fc;
		}

		/// <summary>
		/// Sets the alignment for one cell only and restores the previous one.
		/// </summary>
		private void DrawTableCell(CanvasClass canvas, RectangleStruct border, RectangleStruct textRect, AlignmentEnum alignment, string text)
		{
			AlignmentEnum a = canvas.TextAlignment;
			canvas.TextAlignment = alignment;
			canvas.DrawClippedText(border, textRect, text);
			canvas.TextAlignment = a;
		}

		/// <summary>
		/// Draws a 6 by 6 square centered on the channel's interpolated value at the record. y is
		/// measured up from the bottom of the area. Hidden channels are skipped. The canvas color
		/// is left as the channel's color.
		/// </summary>
		private void DrawChannelTrackingPoint(int channelIndex, int recordNumber, CanvasClass canvas, RectangleStruct border)
		{
			if ( recordingView.GetChannel(channelIndex).IsVisible )
			{
				canvas.ForeGroundColor = recordingView.GetChannel(channelIndex).Color;
				float xn = border.Left + (float)recordingView.Time.GetNormalizedValue(recordNumber) * border.Width;
				float yn = border.Bottom - (float)recordingView.GetChannel(channelIndex).GetNormalizedInterpolatedValue(recordNumber) * border.Height;
				canvas.DrawClippedFilledRectangle(border, xn - 3, yn - 3, 6, 6);
			}
		}

		/// <summary>
		/// Draws a downward-pointing pointer from five vertical lines: 7 px at the center, 5 px one
		/// pixel out, 2 px two pixels out. It spans x - 2 to x + 2, which the 6 by 7 hit rectangles
		/// cover.
		/// </summary>
		private void DrawRecordNumberPositionMarker(int recordNumber, float y, CanvasClass canvas, RectangleStruct border)
		{
			float x = border.Left + (float)recordingView.Time.GetNormalizedValue(recordNumber) * border.Width;
			canvas.DrawClippedLine(border, x,	y,		x,		y + 7);
			canvas.DrawClippedLine(border, x - 1,  y,		x - 1,	y + 5);
			canvas.DrawClippedLine(border, x - 2,  y, 		x - 2,	y + 2);
			canvas.DrawClippedLine(border, x + 1, y, 		x + 1,	y + 5);
			canvas.DrawClippedLine(border, x + 2, y, 		x + 2,	y + 2);
		}

		#endregion

		/// <summary>
		/// Builds a multi-line text summary of one remark. For spans the ends are ordered low to
		/// high, so "1." is always the earlier record whatever order they are stored in. Hidden
		/// channels are left out, and any free text follows after an empty line.
		/// </summary>
		public string GetFullRemarkText(int index)
		{
			RemarkClass remark = recordingView.Recording.Remarks[index];

			System.Text.StringBuilder text = new System.Text.StringBuilder();

			// Each span line gives both values and their difference. Example shape: "T: 1. <time>
			// 2. <time> Dif. <delta>".
			if ( remark.IsSpanRemark() )
			{
				int rn1 = Math.Min(remark.RecordNumber1, remark.RecordNumber2);
				int rn2 = Math.Max(remark.RecordNumber1, remark.RecordNumber2);

				text.Append("T: 1. ");
				text.Append(GetTimeValueText(recordingView.Time, rn1));
				text.Append(" 2. ");
				text.Append(GetTimeValueText(recordingView.Time, rn2));
				text.Append(" Dif. ");
				text.AppendLine(GetTimeDeltaValueText(recordingView.Time, rn1, rn2));

				if ( remark.ChannelOption == ChannelOptionEnum.One )
				{
					ChannelViewClass channel = recordingView.GetChannel(remark.Channel);
					if ( channel.IsVisible )
					{
						text.Append(channel.MetaData.ChannelId);
						text.Append(": 1. ");
						text.Append(GetChannelValueText(channel, rn1));
						text.Append(" 2. ");
						text.Append(GetChannelValueText(channel, rn2));
						text.Append(" Dif. ");
						text.AppendLine(GetChannelDeltaValueText(channel, rn1, rn2));
					}
				}
				else if ( remark.ChannelOption == ChannelOptionEnum.All )
				{
					for ( int ci = 0; ci < recordingView.Recording.MetaData.Common.ChannelCount; ci++ )
					{
						ChannelViewClass channel = recordingView.GetChannel(ci);
						if ( channel.IsVisible )
						{
							text.Append(channel.MetaData.ChannelId);
							text.Append(": 1. ");
							text.Append(GetChannelValueText(channel, rn1));
							text.Append(" 2. ");
							text.Append(GetChannelValueText(channel, rn2));
							text.Append(" Dif. ");
							text.AppendLine(GetChannelDeltaValueText(channel, rn1, rn2));
						}
					}
				}
			}
			else
			{
				text.Append("T: 1. ");
				text.AppendLine(GetTimeValueText(recordingView.Time, remark.RecordNumber1));

				if ( remark.ChannelOption == ChannelOptionEnum.One )
				{
					// In point summaries the single channel line is not ended with a line break.
					ChannelViewClass channel = recordingView.GetChannel(remark.Channel);
					if ( channel.IsVisible )
					{
						text.Append(channel.MetaData.ChannelId);
						text.Append(": 1. ");
						text.Append(GetChannelValueText(channel, remark.RecordNumber1));
					}
				}
				else if ( remark.ChannelOption == ChannelOptionEnum.All )
				{
					for ( int ci = 0; ci < recordingView.Recording.MetaData.Common.ChannelCount; ci++ )
					{
						ChannelViewClass channel = recordingView.GetChannel(ci);
						if ( channel.IsVisible )
						{
							text.Append(channel.MetaData.ChannelId);
							text.Append(": 1. ");
							text.AppendLine(GetChannelValueText(channel, remark.RecordNumber1));
						}
					}
				}
			}

			// Null text counts as empty here, so no separator line is added for it.
			if ( !string.IsNullOrEmpty(remark.Text) )
			{
				text.AppendLine();
				text.Append(remark.Text);
			}

			return text.ToString();
		}
	}
}
