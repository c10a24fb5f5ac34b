/*
 * Holds a mutable single-precision point. Offset, Scale, Round and Limit change it in place, while
 * Add, Subtract, Negate and the operators return new points. Both == and Equals look only at the
 * coordinates truncated toward zero, so points in the same whole-number cell compare equal.
 */
using System;
using System.Text;

namespace MelriNo.Graphic
{
	public struct PointStruct
	{
		public Single X;
		public Single Y;

		public PointStruct(Single x, Single y)
		{
			this.X = x;
			this.Y = y;
		}

		public override String ToString()
		{
			StringBuilder result = new StringBuilder();

			result.Append('(');
			result.Append(this.X.ToString());
			result.Append(' ');
			result.Append(this.Y.ToString());
			result.Append(')');

			return result.ToString();
		}

		public void Offset(PointStruct offset)
		{
			this.X += offset.X;
			this.Y += offset.Y;
		}

		public void Offset(Single x, Single y)
		{
			this.X += x;
			this.Y += y;
		}

		public void Scale(Single factor)
		{
			this.X *= factor;
			this.Y *= factor;
		}

		public void Scale(Single xFactor, Single yFactor)
		{
			this.X *= xFactor;
			this.Y *= yFactor;
		}

		public void Round()
		{
			// Rounds halves away from zero, so 2.5 becomes 3 and -2.5 becomes -3, not the even
			// neighbour Math.Round picks by default.
			this.X = (Single)Math.Round(this.X, 0, MidpointRounding.AwayFromZero);
			this.Y = (Single)Math.Round(this.Y, 0, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Clamps each axis to the rectangle's edges. The low edge is checked before the high one,
		/// so if Left exceeds Right the point ends at Right.
		/// </summary>
		public void Limit(RectangleStruct rect)
		{
			if (this.X < rect.Left)
				this.X = rect.Left;
			if (this.X > rect.Right)
				this.X = rect.Right;
			if (this.Y < rect.Top)
				this.Y = rect.Top;
			if (this.Y > rect.Bottom)
				this.Y = rect.Bottom;
		}

		public static PointStruct Add(PointStruct p1, PointStruct p2)
		{
			return new PointStruct(p1.X + p2.X, p1.Y + p2.Y);
		}

		public static PointStruct Subtract(PointStruct p1, PointStruct p2)
		{
			return new PointStruct(p1.X - p2.X, p1.Y - p2.Y);
		}

		public static PointStruct Negate(PointStruct point)
		{
			return new PointStruct(-point.X, -point.Y);
		}

		public static PointStruct operator +(PointStruct left, PointStruct right)
		{
			return Add(left, right);
		}

		public static PointStruct operator -(PointStruct left, PointStruct right)
		{
			return Subtract(left, right);
		}

		public static PointStruct operator -(PointStruct point)
		{
			return Negate(point);
		}

		public static Boolean operator == (PointStruct left, PointStruct right)
		{
			// Casting to Int32 drops the fractions toward zero: (1.2, 3.9) equals (1.9, 3.0), and
			// -0.5 equals 0.5 because both become 0.
			Boolean result = (((Int32)left.X == (Int32)right.X) && ((Int32)left.Y == (Int32)right.Y));			
			return result;
		}

		public static Boolean operator != (PointStruct left, PointStruct right)
		{
			Boolean result = !(left == right);
			return result;
		}

		public override Int32 GetHashCode()
		{
			// Rotates the truncated Y by 13 bits before XOR with X, so (a, b) and (b, a) usually
			// hash differently.
			return (
				( Int32)(UInt32)this.X ^ (((Int32)(UInt32)this.Y << 13) | (Int32)((UInt32)this.Y >> 0x13))
			);
		}

		public override Boolean Equals(Object obj)
		{
			if (!(obj is PointStruct))
				return false;

			PointStruct strct = (PointStruct)obj;
			return ((((Int32)strct.X == (Int32)X) && ((Int32)strct.Y == (Int32)Y)));
		}
	}
}
