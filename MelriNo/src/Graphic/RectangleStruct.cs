using System;

namespace MelriNo.Graphic
{
    /// <summary>
    /// A rectangle of Left, Top, Width and Height. Setting Right or Bottom moves the rectangle so
    /// that edge lies at the value, keeping its size, as setting Left or Top does.
    /// </summary>
    [Serializable]
    public struct RectangleStruct
    {
        public Single Left;
        public Single Top;
        public Single Width;
        public Single Height;

        public RectangleStruct(Single left, Single top, Single width, Single height)
        {
            this.Left = left;
            this.Top = top;
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// The rectangle spanned by two corner points, in any order.
        /// </summary>
        public RectangleStruct(PointStruct p1, PointStruct p2)
        {
            this.Left = Math.Min(p1.X, p2.X);
            this.Top = Math.Min(p1.Y, p2.Y);
            this.Width = Math.Abs(p2.X - p1.X);
            this.Height = Math.Abs(p2.Y - p1.Y);
        }

        public Single Right
        {
            get { return this.Left + this.Width; }
            set { this.Left = value - this.Width; }
        }

        public Single Bottom
        {
            get { return this.Top + this.Height; }
            set { this.Top = value - this.Height; }
        }

        public PointStruct CenterPoint
        {
            get { return new PointStruct(this.Left + this.Width / 2, this.Top + this.Height / 2); }
        }

        public PointStruct LeftCenterPoint
        {
            get { return new PointStruct(this.Left, this.Top + this.Height / 2); }
        }

        public RectangleStruct LeftHalf
        {
            get { return new RectangleStruct(this.Left, this.Top, this.Width / 2, this.Height); }
        }

        public RectangleStruct RightHalf
        {
            get { return new RectangleStruct(this.Left + this.Width / 2, this.Top, this.Width / 2, this.Height); }
        }

        public RectangleStruct UpperHalf
        {
            get { return new RectangleStruct(this.Left, this.Top, this.Width, this.Height / 2); }
        }

        public RectangleStruct LowerHalf
        {
            get { return new RectangleStruct(this.Left, this.Top + this.Height / 2, this.Width, this.Height / 2); }
        }

        public RectangleStruct LeftThird
        {
            get { return new RectangleStruct(this.Left, this.Top, this.Width / 3, this.Height); }
        }

        public RectangleStruct MidThird
        {
            get { return new RectangleStruct(this.Left + this.Width / 3, this.Top, this.Width / 3, this.Height); }
        }

        public RectangleStruct RightThird
        {
            get { return new RectangleStruct(this.Left + this.Width * 2 / 3, this.Top, this.Width / 3, this.Height); }
        }

        /// <summary>
        /// True when the point lies inside, left/top edges included, right/bottom excluded.
        /// </summary>
        public bool Contains(PointStruct point)
        {
            return point.X >= this.Left && point.X < this.Right && point.Y >= this.Top && point.Y < this.Bottom;
        }

        /// <summary>
        /// Grows the rectangle by size on every side; a negative size shrinks it.
        /// </summary>
        public void Inflate(Single size)
        {
            this.Left -= size;
            this.Top -= size;
            this.Width += 2 * size;
            this.Height += 2 * size;
        }

        public override String ToString()
        {
            return "{" + this.Left + ", " + this.Top + ", " + this.Width + ", " + this.Height + "}";
        }
    }
}
