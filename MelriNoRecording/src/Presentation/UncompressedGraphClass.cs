/*
 * Draws one channel's values inside a rectangle, either as a polyline or as small squares, in
 * normalized coordinates where 0 to 1 on both axes is the visible area. Y values come from the
 * channel view and are cached; Prepare fetches them again only when the record count, the first
 * record or the value range changes, when none are cached, or after SetInvalid. The caller
 * supplies normalized x positions with at least recordCount entries. Segments that leave the area
 * are clipped to its edges using a bit code per point that says on which sides of the area it
 * lies.
 */
using MelriNo.Graphic;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Presentation
{
	public class UncompressedGraphClass
	{
		public UncompressedGraphClass(CommonViewClass commonView, ChannelViewClass channelView)
		{
			this.commonView = commonView;
			this.channelView = channelView;
			recordCount = -1;
			firstRecord = -1;
			range = new RangeStruct(0, 0);
		}

		public void SetInvalid()
		{
			userInvalid = true;
		}

		/// <summary>
		/// Points exactly on 0 or 1 count as inside; x = 1.5, y = -0.2 gives Right | Bottom.
		/// </summary>
		private static AlignmentEnum GetSide(float x, float y)
		{
			AlignmentEnum result = AlignmentEnum.None;

            if (x < 0)
				result |= AlignmentEnum.Left;
			else if (x > 1)
				result |= AlignmentEnum.Right;

            if (y < 0)
				result |= AlignmentEnum.Bottom;
			else if (y > 1)
				result |= AlignmentEnum.Top;

			return result;
		}

		private static float Scale(float value1, float lower1, float upper1, float lower2, float upper2)
		{
			// Linear mapping from one range to another: value 0 in -1..1 mapped to 2..4 gives 2 +
			// (1 * 2 / 2) = 3; equal lower1 and upper1 give an infinite or NaN result.
			float result = lower2 + ((value1 - lower1) * (upper2 - lower2) / (upper1 - lower1));
			return result;
		}

		/// <summary>
		/// Tries the bottom and top edges first, then left and right, and keeps the first crossing
		/// that lies within the edge; an infinite or NaN result fails these range checks, so false
		/// means no usable crossing. Example: secondPoint (0.5, 0.5), outsidePoint (1.5, -0.5) with
		/// side Right | Bottom gives X = 0.5 + (-0.5 * 1 / -1) = 1.0 on the bottom edge, so
		/// borderPoint is (1, 0).
		/// </summary>
		private bool SetBorderPoint(AlignmentEnum side, PointStruct outsidePoint, PointStruct secondPoint, out PointStruct borderPoint)
		{
			bool valid = false;
			borderPoint.X = 0;
			borderPoint.Y = 0;
			
			if ((side & AlignmentEnum.Bottom) != 0)
			{
				borderPoint.Y = 0F;
				borderPoint.X = Scale(0F, secondPoint.Y, outsidePoint.Y, secondPoint.X, outsidePoint.X);
				valid = (borderPoint.X >= 0F) && (borderPoint.X <= 1F);
			}
			if (!valid && ((side & AlignmentEnum.Top) != 0))
			{
				borderPoint.Y = 1F;
				borderPoint.X = Scale(1F, secondPoint.Y, outsidePoint.Y, secondPoint.X, outsidePoint.X);
				valid = (borderPoint.X >= 0F) && (borderPoint.X <= 1F);
			}
			if (!valid && ((side & AlignmentEnum.Left) != 0))
			{
				borderPoint.X = 0F;
				borderPoint.Y = Scale(0F, secondPoint.X, outsidePoint.X, secondPoint.Y, outsidePoint.Y);
				valid = (borderPoint.Y >= 0F) && (borderPoint.Y <= 1F);
			}
			if (!valid && ((side & AlignmentEnum.Right) != 0))
			{
				borderPoint.X = 1F;
				borderPoint.Y = Scale(1F, secondPoint.X, outsidePoint.X, secondPoint.Y, outsidePoint.Y);
				valid = (borderPoint.Y >= 0F) && (borderPoint.Y <= 1F);
			}

			return valid;
		}

		private void DrawLine(CanvasClass canvas, PointStruct p1, PointStruct p2)
		{
			// Normalized y 0 maps to border.Bottom and 1 to Bottom minus Height.
			canvas.DrawLine(border.Left + (p1.X * border.Width), border.Bottom - (p1.Y * border.Height),
			                border.Left + (p2.X * border.Width), border.Bottom - (p2.Y * border.Height));
		}

		private void Prepare()
		{
			// The invalid flag is read here and cleared only at the end, so a SetInvalid call
			// forces exactly one reload.
			bool hasChange = userInvalid;

            if (recordCount != commonView.CurrentRecordCount)
			{
				recordCount = commonView.CurrentRecordCount;
				hasChange = true;
			}

            if (firstRecord != commonView.CurrentFirstRecord)
			{
				firstRecord = commonView.CurrentFirstRecord;
				hasChange = true;
			}

			if (channelView.CurrentRange != range)
			{
				range = channelView.CurrentRange;
				hasChange = true;
			}

			if (yPositions == null)
				hasChange = true;

			if (hasChange)
			{
				yPositions = channelView.GetNormalizedValues(firstRecord, recordCount);
			}

			userInvalid = false;
		}

		public void DrawLines(CanvasClass canvas, RectangleStruct border, double[] xPositions)
		{
			this.border = border;
			Prepare();

			// Also covers a channel without records; xPositions and yPositions are not touched
			// then.
			if (recordCount <= 0)
				return;

			canvas.ForeGroundColor = channelView.Color;
			
			// points outside the display area are limited to the border points
			PointStruct p1, p2;
			// Needs at least one x position; point1 always holds the newest point and side1 its
			// side code.
			PointStruct point1 = new PointStruct((float)xPositions[0], (float)yPositions[0]);
			AlignmentEnum side1 = GetSide(point1.X, point1.Y);

			for (int i = 1; i < recordCount; i++)
			{
				p1 = point1;
				point1.X = (float)xPositions[i];
				point1.Y = (float)yPositions[i];
				p2 = point1;
				// From here p1 and side2 describe the previous point, and p2 and point1 the
				// current one.
				AlignmentEnum side2 = side1;
                side1 = GetSide(point1.X, point1.Y);

                if (side1 == AlignmentEnum.None)
				{
					// point1 is in area 0
					if (side2 == AlignmentEnum.None)
					{
						// point2 is in area 0: draw the whole link
						DrawLine(canvas, p1, point1);
					}
					else
					{
						// find border point on the border with point1 and draw to point 1
						PointStruct borderPoint;
						// The previous point is outside, so the crossing is searched on the line
						// from it toward the current, visible point.
						if (SetBorderPoint(side2, p1, p2, out borderPoint))
						{
							DrawLine(canvas, borderPoint, point1);
						}
					}
				}
				else
				{
					// point1 is not in area 0
					if (side2 == AlignmentEnum.None)
					{
						// find border point on the border with point2 and draw to point 2
						PointStruct borderPoint;
						// Here the current point is outside and the previous one is visible, so
						// the line is drawn from p1 up to the border.
						if (SetBorderPoint(side1, point1, p1, out borderPoint))
						{
							DrawLine(canvas, p1, borderPoint);
						}
					}
					else
					{
						// point 2 is not in area 0: all corner areas have 2 common bits
						if ((side1 & side2) == AlignmentEnum.None)
						{
							PointStruct borderPoint1;
							if (SetBorderPoint(side1, point1, p1, out borderPoint1))
							{
								PointStruct borderPoint2;
								if (SetBorderPoint(side2, p1, point1, out borderPoint2))
								{
									DrawLine(canvas, borderPoint1, borderPoint2);
								}
							}
						}
					}
				}
			}
		}

		public void DrawPoints(CanvasClass canvas, RectangleStruct border, double[] xPositions)
		{
			this.border = border;
			Prepare();

			if (recordCount <= 0)
				return;

			canvas.ForeGroundColor = channelView.Color;

			// Both origins are shifted by one unit for the 3 by 3 square; points outside 0..1 are
			// skipped rather than clipped.
			float borderLeft = border.Left - 1;
			float borderBottom = border.Bottom - 1;
			for (int i = 0; i < recordCount; i++)
			{
				float X = (float)xPositions[i];
				float Y = (float)yPositions[i];

				AlignmentEnum side = GetSide(X, Y);
				if (side == AlignmentEnum.None)
				{
					canvas.DrawRectangle(borderLeft + (X * border.Width), borderBottom - (Y * border.Height), 3, 3);
				}
			}
		}

		public override string ToString()
		{
			return "UncompressedGraph";
		}

		private CommonViewClass commonView;
		private ChannelViewClass channelView;
		private int recordCount;
		private int firstRecord;
		private RangeStruct range;
		private bool userInvalid = false;
		private RectangleStruct border;
		/// <summary>
		/// Normalized values for the records from firstRecord on, cached until Prepare detects a
		/// change.
		/// </summary>
		private double[] yPositions;
	}
}
