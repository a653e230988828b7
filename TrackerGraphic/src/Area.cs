/*
 * Wraps one mutable System.Drawing.Rectangle that tracker code moves, grows and tests points
 * against. It is built either from two corner points, where the size is their difference, or from
 * an existing rectangle. The corner, center, width and height properties all read that stored
 * rectangle, so each move or inflate shows in them at once.
 */
using System;
using System.Drawing;

namespace TrackerGraphic
{
    /// <summary>
    /// Represents an area with a starting and an ending point.
    /// </summary>
    public class Area
    {
        private Rectangle _rectangle;
        private Point _center;
        private Point _offSetPoint;
        public Point UpperLeftCorner
        {
            get { return _rectangle.Location; }
        }
        public Point BottomRightCorner
        {
            get { return new Point(_rectangle.Right, _rectangle.Bottom); }
        }
        public Rectangle AreaRectangle
        {
            get { return _rectangle; }
            set { _rectangle = value; }
        }
        public Point Center
        {
            get
            {
                return new Point(_rectangle.Location.X + _rectangle.Width / 2,
                                 _rectangle.Location.Y + _rectangle.Height / 2);
            }
            set { _center = value; }
        }
        public Point OffSetPoint
        {
            get { return _offSetPoint; }
            set { _offSetPoint = value; }
        }
        public int Width
        {
            get { return _rectangle.Width; }
        }
        public int Height
        {
            get { return _rectangle.Height; }
        }
       
        #region Ctor
        public Area(Point startPosition, Point endPosition)
        {
            // Location must be set first because GetSize measures from UpperLeftCorner, which
            // reads this rectangle; otherwise the size would be measured from the origin.
            this._rectangle.Location = startPosition;
            _rectangle = new Rectangle(startPosition,
                                    this.GetSize(endPosition));
        }

        public Area(Rectangle rec)
        {
            this._rectangle = rec;
        }
        #endregion
        private Size GetSize(Point endPosition)
        {
            // Size is end minus start, so start (10,20) and end (50,80) give 40 by 60; an end left
            // of or above the start gives a negative width or height.
            int width = endPosition.X - UpperLeftCorner.X;
            
            int height = endPosition.Y - UpperLeftCorner.Y;

            
            return new Size(width, height);
           
        }
        /// <summary>
        /// Moves the area location.
        /// </summary>
        /// <param name="x">Horizontal offset.</param>
        /// <param name="y">Vertical offset.</param>
        public void OffSet(int x, int y)
        {
            this._rectangle.Offset(x, y);
        }
        public void OffSet(Point newLocation)
        {
            // The point's coordinates are a displacement added to the current location, not an
            // absolute position.
            this.OffSet(newLocation.X, newLocation.Y);
        }
        public bool Contains(int x, int y)
        {
            return _rectangle.Contains(x, y);
        }
        public void Inflate(int width, int height)
        {
            // Each side moves out by the given amount, so the width grows by twice width; negative
            // values shrink it.
            _rectangle.Inflate(width, height);
        }
    }
}
