using System;
using System.Text;
using System.Xml;

namespace MelriNo.Graphic
{
	public sealed class SquareLineClass
	{
		const int	initialCount = 10;
		const int	growCount = 5;
		int			pointCount = 0;
		PointStruct [] points = new PointStruct[initialCount];

		public SquareLineClass(SquareLineClass line)
		{
			for (int i = 0; i < line.pointCount; i++)
			{
				AddToArray(line.points[i]);
			}
			startHorizontal = line.startHorizontal;
			SetHorizontalInfos();
		}
		public SquareLineClass()
		{
		}
		public int PointCount
		{
			get{return pointCount;}
		}
		public int SegmentCount
		{
			get 
			{
				int retVal = 0;
				if (pointCount > 0)
				{
					retVal = pointCount-1;
				}
				return retVal;
			}
		}
		public void CopyTo(SquareLineClass line, PointStruct offset)
		{
			line.pointCount = 0;
			for (int i=0; i<pointCount; i++)
			{
				PointStruct point = points[i];
				point.X += offset.X;
				point.Y += offset.Y;
				line.AddToArray(point);
			}
			line.SetHorizontalInfos();
		}
		public bool IsHoriontalSegment(int segmentNumber)
		{
			return (points[segmentNumber].Y == points[segmentNumber+1].Y);
		}
		#region internal handling of the horizontal flags
		bool horizontalStarted = false;
		public bool HorizontalStarted
		{
			get {return horizontalStarted;}
		}
		bool horizontalFinished = false;
		public bool HorizontalFinished
		{
			get {return horizontalFinished;}
		}
		bool startHorizontal = false;
		private void SetHorizontalInfos()
		{
			if (pointCount > 1)
			{
				horizontalStarted  = IsHoriontalSegment(0);
				horizontalFinished = IsHoriontalSegment(pointCount-2);
			}
			else
			{
				horizontalStarted  = startHorizontal;
				horizontalFinished = !startHorizontal;
			}
		}
		#endregion
		#region internal handling of array
		private void Grow()
		{
			if (pointCount >= points.Length)
			{
				PointStruct [] newPoints = new PointStruct[pointCount+growCount];
				points.CopyTo(newPoints, 0);
				points = newPoints;
			}
		}
		private void AddToArray(PointStruct point)
		{
			Grow();
			points[pointCount] = point;
			++pointCount;
		}
		private void AddStartToArray(PointStruct point)
		{
			Grow();
			for (int i=pointCount; i>0; i--)
			{
				points[i] = points[i-1];
			}
			points[0] = point;
			++pointCount;
		}
		private void RemoveFromArray(int index)
		{
			if (pointCount > 1)
			{
				for (int i=index; i<pointCount-1; i++)
				{
					points[i] = points[i+1];
				}
				--pointCount;
			}
		}
		#endregion
		public void Start(PointStruct point, bool horizontal)
		{
			pointCount = 1;
			points[0] = point;
			startHorizontal = horizontal;
			SetHorizontalInfos();
		}
		public void Add(PointStruct point)
		{
			PointStruct lastPoint = points[pointCount-1];
			// if the end is horizontal
			if (horizontalFinished)
			{
				// if the last y value is idential with the new one
				// we do not need to append a point but can move the last one
				if (lastPoint.Y == point.Y && pointCount > 1)
				{
					points[pointCount-1].X = point.X;
					return;
				}
				else
				{
					// we need to append the corner point, if it is different from the last one
					if (lastPoint.X != point.X)
					{
						AddToArray(new PointStruct(lastPoint.X, point.Y));
					}
				}
			}
			else
			{
				// if the last x value is idential with the new one
				// we do not need to append a point but can move the last one
				if (lastPoint.X == point.X && pointCount > 1)
				{
					points[pointCount-1].Y = point.Y;
					return;
				}
				else
				{
					// we need to append the corner point, if it is different from the last one
					if (lastPoint.Y != point.Y)
					{
						AddToArray(new PointStruct(point.X, lastPoint.Y));
					}
				}
			}
			// add the new point
			AddToArray(point);
			SetHorizontalInfos();
		}
		public void AddStart(PointStruct point)
		{
			PointStruct firstPoint = points[0];
			// if the start is horizontal
			if (horizontalStarted)
			{
				// if the y value is idential with the new start one
				// we do not need to append a point but can move the start
				if (firstPoint.Y == point.Y && pointCount > 1)
				{
					points[0].X = point.X;
					return;
				}
				else
				{
					// we need to insert the corner point, if it is different from the first one
					if (firstPoint.X != point.X)
					{
						AddStartToArray(new PointStruct(firstPoint.X, point.Y));
					}
				}
			}
			else
			{
				// if the x value is idential with the new start one
				// we do not need to append a point but can move the start
				if (firstPoint.X == point.X && pointCount > 1)
				{
					points[0].Y = point.Y;
					return;
				}
				else
				{
					// we need to insert the corner point, if it is different from the first one
					if (firstPoint.Y != point.Y)
					{
						AddStartToArray(new PointStruct(point.X, firstPoint.Y));
					}
				}
			}
			// add the new point
			AddStartToArray(point);
			SetHorizontalInfos();
		}
		public void Optimize()
		{
			int number = 1;
			while (number < pointCount-1)
			{
				PointStruct pointBefore	  = points[number-1];
				PointStruct actPoint	  = points[number];
				PointStruct pointBehinfed = points[number+1];
				if ((pointBefore.X == actPoint.X && actPoint.X == pointBehinfed.X) || 
					(pointBefore.Y == actPoint.Y && actPoint.Y == pointBehinfed.Y))
				{
					RemoveFromArray(number);
					if (number > 1) number--;
				}
				else
				{
					number++;
				}
			}			
			SetHorizontalInfos();
		}
		public void Round()
		{
			for (int i=0; i<pointCount; i++)
			{
				points[i].Round();
			}
		}
		public void Reverse()
		{
			int	iStart = 0;
			int	iEnd   = pointCount-1;
			while (iEnd > iStart)
			{
				PointStruct swapPoint = points[iStart];
				points[iStart] = points[iEnd];
				points[iEnd] = swapPoint;
				iStart++;
				iEnd--;
			}
			SetHorizontalInfos();
		}
		public string PointString
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				for (int i=0; i<pointCount; i++)
				{
					if (i>0)
					{
						sb.Append(' ');sb.Append(' '); // double blank as separation
					}
					sb.Append(XmlConvert.ToString(points[i].X));
					sb.Append(' ');
					sb.Append(XmlConvert.ToString(points[i].Y));
				}
				return sb.ToString();
			}
			set
			{
 				StringParserClass parser = new StringParserClass(value);
				pointCount = 0;
				while (true)
				{
					PointStruct point;
					string substring = parser.GetNextSubstring();
					if (substring == "")
					{
						break;
					}
					point.X = XmlConvert.ToSingle(substring);
					substring = parser.GetNextSubstring();
					point.Y = XmlConvert.ToSingle(substring);
					AddToArray(point);
				}
				SetHorizontalInfos();
			}
		}
		#region determine informations at specific points
		/// <summary>
		/// get the number of the corner describing the point
		/// we are ignoring the first and last one because
		/// the can not be moved to keep all the connections
		/// </summary>
		public int GetCornerNumber(PointStruct point)
		{
			int retVal = -1;
			for (int i=1; i<pointCount-1; i++)
			{
				if (point == points[i])
				{
					retVal = i;
					break;
				}
			}
			return retVal;
		}
		private bool IsBetween(float value, float value1, float value2)
		{
			if (value1 < value2)
				return (value >= value1 && value <= value2);
			else
				return (value >= value2 && value <= value1);
		}
		public int GetSegmentNumber(PointStruct point)
		{
			int retVal = -1;
			for (int i=0; i<pointCount-1; i++)
			{
				PointStruct startPoint = points[i];
				PointStruct endPoint   = points[i+1];
				if (startPoint.Y == endPoint.Y) // horizontal
				{
					if (point.Y == startPoint.Y && IsBetween(point.X, startPoint.X, endPoint.X))
					{
						retVal = i;
						break;
					}
				}
				else			// vertical
				{
					if (point.X == startPoint.X && IsBetween(point.Y, startPoint.Y, endPoint.Y))
					{
						retVal = i;
						break;
					}
				}
			}
			return retVal;
		}
		/// <summary>
		/// check if the point lies on the line
		/// </summary>
		public bool Contains(PointStruct point)
		{
			bool retVal = (GetSegmentNumber(point) >= 0);
			return retVal;
		}
		public LineStruct GetSegment(int index)
		{
			LineStruct retVal = new LineStruct(points[index], points[index+1]);
			return retVal;
		}
		public LineStruct GetFirstSegment()
		{
			return GetSegment(0);
		}
		public LineStruct GetLastSegment()
		{
			return GetSegment(pointCount-2);
		}
		public PointStruct GetPoint(int index)
		{
			return (points[index]);
		}
		public PointStruct GetFirstPoint()
		{
			return (points[0]);
		}
		public PointStruct GetLastPoint()
		{
			return (points[pointCount-1]);
		}
		#endregion
		#region Moving points
		public void MoveStart(PointStruct point, bool cornerAtStart)
		{
			if (point == points[0])
			{
				return;
			}
			if (pointCount > 2)
			{
				points[0] = point;
				if (horizontalStarted)
				{
					points[1].Y = point.Y;
				}
				else
				{
					points[1].X = point.X;
				}
			}
			else
			{
				AddStartToArray(point);
				// it moved over a corner or away?
				if (cornerAtStart)
				{
					if (horizontalStarted)
					{
						points[1].X = point.X;
					}
					else
					{
						points[1].Y = point.Y;
					}
					horizontalStarted = !horizontalStarted;
				}
				else
				{
					if (horizontalFinished)
					{
						points[1].X = points[2].X;
						points[1].Y = points[0].Y;
					}
					else
					{
						points[1].X = points[0].X;
						points[1].Y = points[2].Y;
					}
					horizontalFinished = !horizontalFinished;
				}
			}
		}
		public void MoveEnd(PointStruct point, bool cornerAtEnd)
		{
			int endIndex = pointCount-1;
			if (point == points[endIndex])
			{
				return;
			}
			if (pointCount > 2)
			{
				points[endIndex] = point;
				if (horizontalFinished)
				{
					points[endIndex-1].Y = point.Y;
				}
				else
				{
					points[endIndex-1].X = point.X;
				}
			}
			else
			{
				AddToArray(point);
				// it moved over a corner or away?
				if (cornerAtEnd)
				{
					if (horizontalFinished)
					{
						points[endIndex].X = point.X;
					}
					else
					{
						points[endIndex].Y = point.Y;
					}
					horizontalFinished = !horizontalFinished;
				}
				else
				{
					if (horizontalStarted)
					{
						points[1].X = points[0].X;
						points[1].Y = points[2].Y;
					}
					else
					{
						points[1].X = points[2].X;
						points[1].Y = points[0].Y;
					}
					horizontalStarted = !horizontalStarted;
				}
			}
		}
		public void StartSegmentMoving(ref int number)
		{
			if (number == pointCount-2)
			{
				AddToArray(points[pointCount-1]);
			}
			if (number == 0)
			{
				AddStartToArray(points[0]);
				number += 1;
			}
		}
		public void MoveSegment(int number, PointStruct point)
		{
			if (IsHoriontalSegment(number))
			{
				points[number].Y = point.Y;
				points[number+1].Y = point.Y;
			}
			else
			{
				points[number].X = point.X;
				points[number+1].X = point.X;
			}
		}
		public void StartCornerMoving(ref int number)
		{
			if (number == pointCount-2)
			{
				AddToArray(points[pointCount-1]);
			}
			if (number == 1)
			{
				AddStartToArray(points[0]);
				number += 1;
			}
		}
		public void MoveCorner(int number, PointStruct point, bool hToV)
		{
			points[number] = point;
			// wand des Segments vor der Ecke mitziehen
			if (hToV)
			{
				points[number-1].Y = point.Y;
				points[number+1].X = point.X;
			}
			else
			{
				points[number-1].X = point.X;
				points[number+1].Y = point.Y;
			}
		}
		#endregion
		public void Join(SquareLineClass line)
		{
			for (int i=0; i<line.pointCount; i++)
			{
				this.AddToArray(line.points[i]);
			}
			Optimize();
		}
		public void Split(SquareLineClass line, PointStruct point)
		{
			int splitNumber = GetSegmentNumber(point);
			if (splitNumber < 0)
			{
				throw new ArgumentException("The point doesn't lie at the line!", "point");
			}
			line.pointCount = 0;
			line.AddToArray(point);
			for (int i=splitNumber+1; i<pointCount; i++)
			{
				line.AddToArray(points[i]);
			}
			line.Optimize();

			this.pointCount = splitNumber+1;
			this.AddToArray(point);
			this.Optimize();
		}
		
		public override string ToString() 
		{
			StringBuilder sb = new StringBuilder();
			for (int i=0; i<pointCount; i++)
			{
				if (i>0)
				{
					sb.Append(' ');sb.Append(' '); // double blank as separation
				}
				sb.Append(points[i].X);
				sb.Append(' ');
				sb.Append(points[i].Y);
			}
			return sb.ToString();
		}

		public void Offset(float x, float y)
		{
			for (int i=0; i<pointCount; i++)
			{
				points[i].Offset(x, y);
			}
		}
	}
}
