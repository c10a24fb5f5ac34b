/*
 * Holds a directed segment from P1 to P2 and passes moving, scaling and rounding to each
 * endpoint's own in-place method. Equality and IsEmpty rely on the point's truncating ==, so they
 * match endpoints only by whole parts, while IsHorizontal and IsVertical compare exact values.
 */
using System;
using System.Text;

namespace MelriNo.Graphic
{
	public struct LineStruct
	{
		/// <summary>
		/// Public fields let the endpoint methods below change P1 and P2 in place; a property would
		/// hand those calls a copy and the change would be lost.
		/// </summary>
		public PointStruct P1;
		public PointStruct P2;

		public LineStruct(PointStruct aP1, PointStruct aP2)
		{
			this.P1 = aP1;
			this.P2 = aP2;
		}

		public LineStruct(Single x1, Single y1, Single x2, Single y2)
		{
			this.P1.X = x1;
			this.P1.Y = y1;
			this.P2.X = x2;
			this.P2.Y = y2;
		}

		public override String ToString()
		{
			StringBuilder result = new StringBuilder();

			result.Append('(');
			result.Append(this.P1.ToString());
			result.Append(' ');
			result.Append('-');
			result.Append('>');
			result.Append(' ');
			result.Append(this.P2.ToString());
			result.Append(')');

			return result.ToString();
		}

		/// <summary>
		/// Swapping the endpoints reverses the segment, so GetDirection turns Right|Top into
		/// Left|Bottom.
		/// </summary>
		public void Revert()
		{
			PointStruct temp = this.P1;
			this.P1 = this.P2;
			this.P2 = temp;
		}

		public void Offset(PointStruct offset)
		{
			this.P1.Offset(offset);
			this.P2.Offset(offset);
		}

		public void Offset(Single x, Single y)
		{
			this.P1.Offset(x, y);
			this.P2.Offset(x, y);
		}

		public void Scale(Single factor)
		{
			this.P1.Scale(factor);
			this.P2.Scale(factor);
		}

		public void Scale(Single xFactor, Single yFactor)
		{
			this.P1.Scale(xFactor, yFactor);
			this.P2.Scale(xFactor, yFactor);
		}

		public void Round()
		{
			this.P1.Round();
			this.P2.Round();
		}

		public Boolean IsHorizontal()
		{
			// Exact float comparison, so a segment whose points are identical is neither
			// horizontal nor vertical.
			Boolean result = 
				(this.P1.Y == this.P2.Y && this.P1.X != this.P2.X);

			return result;
		}

		public Boolean IsVertical()
		{
			Boolean result = 
				(this.P1.X == this.P2.X && this.P1.Y != this.P2.Y);

			return result;
		}

		/// <summary>
		/// Sets one flag per axis, with Y growing toward Bottom: (0,0)-&gt;(3,-2) gives Right|Top,
		/// and a zero-length segment gives None.
		/// </summary>
		public AlignmentEnum GetDirection()
		{
			AlignmentEnum result = AlignmentEnum.None;

			if (this.P1.X < this.P2.X)
				result |= AlignmentEnum.Right;
			if (this.P1.X > this.P2.X)
				result |= AlignmentEnum.Left;
			if (this.P1.Y < this.P2.Y)
				result |= AlignmentEnum.Bottom;
			if (this.P1.Y > this.P2.Y)
				result |= AlignmentEnum.Top;

			return result;
		}

		public Boolean IsEmpty()
		{
			// Truncating equality makes (0.2,0)->(0.7,0.9) count as empty.
			Boolean result = (this.P1 == this.P2);
			return result;
		}

		public override Int32 GetHashCode()
		{
			// XORs the truncated coordinates and rotates each one after the first by a different
			// amount, so swapped endpoints or axes usually hash differently.
			return (
				( Int32)(UInt32)this.P1.X ^ 
				(((Int32)(UInt32)this.P1.Y << 13) | (Int32)((UInt32)this.P1.Y >> 0x13)) ^ 
				(((Int32)(UInt32)this.P2.X << 0x1a) | (Int32)((UInt32)this.P2.X >> 6)) ^ 
				(((Int32)(UInt32)this.P2.Y << 7) | (Int32)((UInt32)this.P2.Y >> 0x19))
			);
		}

		public override Boolean Equals(Object obj)
		{
			if (!(obj is LineStruct))
				return false;

			LineStruct strct = (LineStruct)obj;
			return ((((strct.P1 == this.P1) && (strct.P2 == this.P2))));
		}

		public static LineStruct Empty
		{
			get
			{
				return new LineStruct(0, 0, 0, 0);
			}
		}

		public static Boolean operator == (LineStruct left, LineStruct right)
		{
			Boolean result = ((left.P1 == right.P1) && (left.P2 == right.P2));
			return result;
		}

		public static Boolean operator != (LineStruct left, LineStruct right)
		{
			Boolean result = !(left == right);
			return result;
		}
	}
}
