/*
 * Turns a left-button drag into a selected target rectangle and image, and provides static helpers
 * that cut target samples out of bitmaps. OnMouseDown stores the start point, and OnMouseUp, which
 * relies on it, builds the rectangle from start to release, cuts the overlapping part of the
 * original image and raises OnTargetSelected with both. The GetImageSample overloads clone a
 * region from a bitmap: a TargetArea's object rectangle after it is shifted inside the whole
 * image, a rectangle made relative to a smaller search image, or an Area clipped to the bitmap by
 * GetValidRectangle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TrackerGraphic
{
    public class TargetSelection
	{
		public delegate void TargetSelectionHandler(TargetSelection sender , TargetSelectionEventArgs e);
		public event TargetSelectionHandler OnTargetSelected;
		private Bitmap _selectedTarget;
		private Bitmap _originalImage;
		/// <summary>
		/// Set only by a left-button press; until then it is (0,0), so a release measures from the
		/// origin.
		/// </summary>
		private Point _startPosition;
		private Rectangle _rectangle;
		
		public Point StartPosition
		{
			get{ return _startPosition; }
		}
		public TargetSelection(Bitmap original)
		{
			_originalImage = original;
			
		}
		public void OnMouseUp(object sender , MouseEventArgs e)
		{
			if(e.Button != MouseButtons.Left)
				return;          
			
			// Releasing left of or above the start gives a non-positive size, which the next check
			// skips, so no event is raised.
			Size size = new Size(e.X - _startPosition.X , e.Y - _startPosition.Y);
			if(size.Height > 0 && size.Width > 0 )
			{
				_rectangle = new Rectangle( _startPosition , size);
				// The selected image is cut from the stored original, clipped to it. It is null where
				// there is no original (a live picture box with no frame yet) or no overlap with it.
				Rectangle part = _originalImage == null ? Rectangle.Empty
					: Rectangle.Intersect(_rectangle , new Rectangle(Point.Empty , _originalImage.Size));
				_selectedTarget = part.IsEmpty ? null : _originalImage.Clone(part , _originalImage.PixelFormat);
				// The event carries the full drag rectangle, which may reach past the original
				// image, and the cut image, which may be null.
				this.OnSelected(_selectedTarget , _rectangle);
			}
		}

        public void OnMouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
				_startPosition = e.Location;
			return ;
		}
		private void OnSelected(Bitmap bmp , Rectangle rec)
		{
			// With no subscriber the selection is kept in the fields but nobody is told.
			if(this.OnTargetSelected != null)
			{
				this.OnTargetSelected(this ,  new TargetSelectionEventArgs(bmp , rec));
			}
		}
       
        /// <summary>
        /// Gets the image matching the target area and its location.
        /// </summary>
        public static Bitmap GetImageSample(ref Bitmap bmp, TargetArea area)
        {
            // CheckBounds shifts the caller's ObjectArea in place so the cloned rectangle lies
            // inside bmp; the moved position stays in the TargetArea after this returns.
            CheckBounds(ref bmp, area);

            return bmp.Clone(area.ObjectArea.AreaRectangle,
                                bmp.PixelFormat);
        }

        /// <summary>
        /// Gets the image matching the target area, within a seara area.
        /// </summary>
        public static Bitmap GetImageSample(ref Bitmap bmp, TargetArea area, ref Bitmap wholeImage)
        {
            // Bounds are checked against the whole image rather than bmp, because the object
            // rectangle is held in whole-image coordinates.
            CheckBounds(ref wholeImage, area);
            Rectangle rec;
            var widthMatch = bmp.Width.Equals(wholeImage.Width);
            var heightMatch = bmp.Height.Equals(wholeImage.Height);
            // If either width or height differs from the whole image, bmp is the search image and
            // the rectangle is made relative to it.
            if (!widthMatch || !heightMatch)
            {
                rec = RecalculateToSearchingArea(area, area.ObjectArea.Center);
            }
            else
                rec = area.ObjectArea.AreaRectangle;

            return bmp.Clone(rec,
                                bmp.PixelFormat);
        }

        public static Bitmap GetImageSample(ref Bitmap bmp, Point searchLocation, TargetArea area, ref Bitmap wholeImage)
        {
            
            var widthMatch = bmp.Width.Equals(wholeImage.Width);
            var heightMatch = bmp.Height.Equals(wholeImage.Height);
            Rectangle rec;
            CheckBounds(ref wholeImage, area);
            if (!widthMatch || !heightMatch)
            {
                // searchLocation is the search image's upper-left corner in the whole image, so
                // subtracting gives the object's place inside it: object at (120,80) and search at
                // (100,60) give a rectangle at (20,20) with the object's size.
                searchLocation.X = area.ObjectArea.UpperLeftCorner.X - searchLocation.X;
                searchLocation.Y = area.ObjectArea.UpperLeftCorner.Y - searchLocation.Y;
                rec = new Rectangle(searchLocation.X,
                                            searchLocation.Y,
                                            area.ObjectArea.AreaRectangle.Width,
                                            area.ObjectArea.AreaRectangle.Height
                                            );
            }
            else
                rec = area.ObjectArea.AreaRectangle;

            return bmp.Clone(rec,
                                bmp.PixelFormat);
        }
        
        private static Rectangle RecalculateToSearchingArea(TargetArea area,Point center)
        {
            Point start = new Point(center.X, center.Y);
            start.X = center.X / area.ObjectArea.AreaRectangle.Width;
            start.Y = center.Y / area.ObjectArea.AreaRectangle.Height;

            // The centre relative to the search image, which starts at the searching area.
            Point relativeCenter = new Point(center.X - area.SearchingArea.UpperLeftCorner.X, center.Y - area.SearchingArea.UpperLeftCorner.Y);
            // The object rectangle is rebuilt around the relative centre: centre (150,100),
            // searching area at (100,60) and a 40 by 30 object give a relative centre (50,40) and
            // a rectangle at (30,25) sized 40 by 30; halving an odd size truncates.
            Point startPos = new Point(relativeCenter.X - area.ObjectArea.AreaRectangle.Width / 2, relativeCenter.Y - area.ObjectArea.AreaRectangle.Height / 2);
            Rectangle rectangle = new Rectangle(startPos, area.ObjectArea.AreaRectangle.Size);
            return rectangle;
        }

        /// <summary>
        /// Unlike the overloads above, this one leaves the area where it is and clips the rectangle
        /// to the bitmap instead.
        /// </summary>
        public static Bitmap GetImageSample(ref Bitmap bmp, Area area)
        {
            return bmp.Clone(GetValidRectangle(area, bmp.Size), bmp.PixelFormat);
        }
        private static void CheckBounds(ref Bitmap bmp, TargetArea area)
        {
            CheckBounds(ref bmp, area.ObjectArea);
        }

        /// <summary>
        /// Each edge is pushed back inside in turn, e.g. width 100 with X 90 and width 20 gives
        /// right edge 110 and a shift of -10 to X 80. The left and top checks run last, so an area
        /// larger than the image ends with its upper-left corner at 0.
        /// </summary>
        private static void CheckBounds(ref Bitmap bmp, Area area)
        {
            int offSet;
            if (area.BottomRightCorner.X > bmp.Width)
            {
                offSet = bmp.Width - area.BottomRightCorner.X;
                area.OffSet(offSet, 0);
            }

            if (area.BottomRightCorner.Y > bmp.Height)
            {
                offSet = bmp.Height - area.BottomRightCorner.Y;
                area.OffSet(0, offSet);
            }

            if (area.UpperLeftCorner.X < 0)
            {
                offSet = -1 * area.UpperLeftCorner.X;
                area.OffSet(offSet, 0);
            }

            if (area.UpperLeftCorner.Y < 0)
            {
                offSet = -1 * area.UpperLeftCorner.Y;
                area.OffSet(0, offSet);
            }
        }
       
        public static Rectangle GetValidRectangle(Area area, Size size)
        {
            // An area lying strictly inside the image is returned unchanged; touching or crossing
            // any edge leads to trimming.
            if (!TargetArea.CheckBounds(area, size))
                return area.AreaRectangle;

            int value;
            Rectangle rec = area.AreaRectangle;
            Point loc = area.UpperLeftCorner;
            if (area.UpperLeftCorner.X <= 0)
            {
                // Trimming the left side drops the part before 0, so X -10 and width 50 become
                // width 40 at X 0.
                rec.Width = area.UpperLeftCorner.X + area.AreaRectangle.Width;
                loc.X = 0;
            }
            if (area.BottomRightCorner.X >= size.Width)
            {
                // The right overrun is cut off and the rectangle is placed flush with the right
                // edge: size 100, X 80, width 40 gives width 20 at X 80.
                rec.Width = area.AreaRectangle.Width - (area.BottomRightCorner.X - size.Width);
                value = size.Width - rec.Width;
                loc.X = value < 0 ? 0 : value;
            }

            if (area.UpperLeftCorner.Y <= 0)
            {
                rec.Height = area.UpperLeftCorner.Y + area.AreaRectangle.Height;
                loc.Y = 0;
            }
            if (area.BottomRightCorner.Y >= size.Height)
            {
                rec.Height = area.AreaRectangle.Height - (area.BottomRightCorner.Y - size.Height);
                // The bottom is trimmed while the top stays where it was, clamped to 0.
                loc.Y = area.AreaRectangle.Location.Y < 0 ? 0 : area.AreaRectangle.Location.Y;
            }

            rec.Location = loc;
            return ValidateSize(rec, size);
        }
        /// <summary>
        /// Caps width and height at the image size without moving the location.
        /// </summary>
        private static Rectangle ValidateSize(Rectangle rectangle, Size size)
        {
            rectangle.Width = rectangle.Width > size.Width ? size.Width : rectangle.Width;
            rectangle.Height = rectangle.Height > size.Height ? size.Height : rectangle.Height;
            return rectangle;
        }
    }
        
	/// <summary>
	/// Carries the cut target image, possibly null, and the drag rectangle to OnTargetSelected
	/// subscribers.
	/// </summary>
	public class TargetSelectionEventArgs
	{
		private Bitmap _selectedObject;
		private Rectangle _targetRectangle;
		public Bitmap SelectedObject
		{
			get{ return _selectedObject;}
			}
		public Rectangle TargetRectangle
		{
			get{ return _targetRectangle; }
			}
		public TargetSelectionEventArgs(Bitmap selectedObject , Rectangle targetRectangle)
		{
			_selectedObject = selectedObject;
			_targetRectangle = targetRectangle;
		}
	}
      
}
