using System;
using System.Drawing;

namespace TrackerGraphic
{
    /// <summary>
    /// Represents the boundaries of a target.
    /// </summary>
    public class TargetArea
    {
        /// <summary>
        /// Default value for the modifier on the imageArea rectangle.
        /// </summary>
        public const int SEARCHING_AREA_RATIO = 2;
        
        /// <summary>
        /// Area covered by the target.
        /// </summary>
        private Area _objectArea;
        
        /// <summary>
        /// Area where the target is searched for.
        /// </summary>
        private Area _searchingArea;
        
        /// <summary>
        /// Upper left and bottom right coordinates of the target.
        /// </summary>
        public Area ObjectArea
        {
            // Area is a class, so callers get the shared instance; moving or resizing it moves
            // this target.
            get { return _objectArea; }
            set { _objectArea = value; }
        }
        /// <summary>
        /// Upper left and bottom right coordinates for the region
        /// where the target is expected to be situated.
        /// </summary>
        public Area SearchingArea
        {
            get { return _searchingArea; }
            set { _searchingArea = value; }
        }
        /// <summary>
        /// Center of the target. 
        /// </summary>
        public Point  Center
        {
            get { return ObjectArea.Center; }
            // Area.Center's setter only stores a value the getter never reads, so this does not
            // move the target.
            protected set { _objectArea.Center = value; }
        }

        /// <summary>
        /// Gets or sets the imagearea ratio multiplier.
        /// </summary>
        /// <value>The imagearea ratio.</value>
        public int SearchingAreaRatio
        {
            get { return _searchingAreaRatio; }
            set
            {
                // Values below 1 fall back to the default of 2, so the ratio is always at least 1.
                if (value < 1)
                    value = SEARCHING_AREA_RATIO;    
                this._searchingAreaRatio = value;
            }
        }
        private int _searchingAreaRatio = SEARCHING_AREA_RATIO;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TargetArea"/> class.
        /// </summary>
        /// <param name="start">Target starting position.</param>
        /// <param name="end">Target end position.</param>
        public TargetArea(Point start, Point end)
        {
            _objectArea = new Area(start, end);
            this.SearchingAreaRatio = SEARCHING_AREA_RATIO;
            this.GenerateSearchingArea(SearchingAreaRatio);
        }
        /// <summary>
        /// Copies the given target; the object and searching areas are new Area instances rather
        /// than shared ones.
        /// </summary>
        public TargetArea(TargetArea area)
        {
            _objectArea = new Area(area.ObjectArea.AreaRectangle.Location, area._objectArea.BottomRightCorner);
            // Width and height are rebuilt from the two corners, so they must match the source.
            if (area._objectArea.AreaRectangle.Height != _objectArea.AreaRectangle.Height ||
                area._objectArea.AreaRectangle.Width != _objectArea.AreaRectangle.Width)
            {
                throw new ArgumentException();
            }
            _searchingArea = new Area(area._searchingArea.AreaRectangle);

            // Has no effect on position, because Area.Center's setter is never read back.
            Center = area.Center;
            ObjectArea.OffSetPoint = area.ObjectArea.OffSetPoint;
            SearchingArea.OffSetPoint = area.SearchingArea.OffSetPoint;
        }

        /// <summary>
        /// Grows the searching area around the target by half the extra size on each side. Example:
        /// a 40x20 target with ratio 2 is inflated by 20 and 10, giving 80x40 on the same center.
        /// </summary>
        private void GenerateSearchingArea(int ratio)
        {
            var heightValue = ObjectArea.AreaRectangle.Height * ratio;
            var widthValue = ObjectArea.AreaRectangle.Width * ratio;
            Rectangle imageAreaRectangle = ObjectArea.AreaRectangle;
            // Integer division drops the odd pixel, so with odd sizes the result can be one pixel
            // short of ratio times the target.
            imageAreaRectangle.Inflate((widthValue - ObjectArea.AreaRectangle.Width)/2,
                                        (heightValue - ObjectArea.AreaRectangle.Height)/2);

            _searchingArea = new Area(imageAreaRectangle);
        }
        
        /// <summary>
        /// Moves the target area location.
        /// </summary>
        /// <param name="position">Offset to move by.</param>
        public void OffSet(Point position)
        {
            ObjectArea.OffSet(position);
            SearchingArea.OffSet(position);
            // Moving keeps sizes, so this only changes something if the ratio was already broken.
            if (!this.CheckAreaRatio())
            {
                ResetSearchingArea();
            }
        }

        /// <summary>
        /// Moves the TargetArea location.
        /// </summary>
        /// <param name="x">The horizontal offset.</param>
        /// <param name="y">The vertical offset.</param>
        public void OffSet(int x, int y)
        {
            this.OffSet(new Point(x, y));
        }
        
        public override string ToString()
        {
            return string.Format("Height {0}  Width {1} Upper left {2}  Bottom right {3}",
                                 _objectArea.AreaRectangle.Height,
                                 _objectArea.AreaRectangle.Width,
                                 _objectArea.AreaRectangle.Location,
                                 _objectArea.BottomRightCorner);
        }

        /// <summary>
        /// Checks if given location's boundaries is outside given image.
        /// </summary>
        /// <param name="area">Area to check.</param>
        /// <param name="bmp">Image to be checked against.</param>
        /// <returns>Returns true if the target touches or exceeds the Bitmap edges.</returns>
        public static bool CheckBounds(TargetArea area, ref Bitmap bmp)
        {
            return CheckBounds(area.ObjectArea, ref bmp);
        }

        /// <summary>
        /// Checks if given location's boundaries is outside given image.
        /// </summary>
        /// <param name="area">Area to check.</param>
        /// <param name="bmp">Image to be checked against.</param>
        /// <returns>Returns true if the area touches or exceeds the Bitmap edges.</returns>
        public static bool CheckBounds(Area area, ref Bitmap bmp)
        {
        
            return CheckBounds(area, bmp.Size);
        }
        public static bool CheckBounds(Area area, Size size)
        {
            // Touching the top or left edge at 0 counts as out of bounds.
            if (area.UpperLeftCorner.X <= 0 || area.UpperLeftCorner.Y <= 0)
                return true;
            // Right and bottom count as out of bounds when they reach the image size, because
            // Rectangle.Right is exclusive.
            if (area.BottomRightCorner.X < size.Width)
                if (area.BottomRightCorner.Y < size.Height)
                    return false;
                return true;
        }
       
        /// <summary>
        /// Checks if the target's center matches the center of the given area.
        /// </summary>
        public bool MatchLocations(TargetArea area)
        {
            return Center.Equals(area.Center);
        }
        /// <summary>
        /// Check if the serchingArea is proportionately scalled to ImageArea scale.
        /// </summary>
        public bool CheckAreaRatio()
        {
            // Exact comparison, so an odd length split by the halving in GenerateSearchingArea
            // fails this check.
            if (SearchingArea.Width != _searchingAreaRatio * ObjectArea.Width)
                return false;
            else
                return SearchingArea.Height == _searchingAreaRatio * ObjectArea.Height;
        }
       /// <summary>
       /// Resets the seach area to a valid size.
       /// </summary>
        protected void ResetSearchingArea()
        {
            // Inflates the searching area by half the size gap on each side around its current
            // center. An odd gap leaves one pixel.
            var bigLength = _objectArea.Width * _searchingAreaRatio;
            var bigHeight = _objectArea.Height * _searchingAreaRatio;
            if (SearchingArea.Width.Equals(bigLength) && SearchingArea.Height.Equals(bigHeight))
                return;
            
            int xOffset, yOffset;
            xOffset = bigLength - SearchingArea.AreaRectangle.Width;
            yOffset = bigHeight - SearchingArea.AreaRectangle.Height;
            xOffset /= 2;
            yOffset /= 2;
            if (xOffset != 0 || yOffset != 0)
                SearchingArea.Inflate(xOffset, yOffset);
        }
    }


    /// <summary>
    /// Represents a target wich can be adaptive in size.
    /// </summary>
    public class AdaptiveTargetArea : TargetArea, IAdaptiveArea
    {
        private const double HUNDRED_PERCENT = 100;

        /// <summary>
        /// Minimum size in pixels.
        /// </summary>
        private readonly Size MINIMUM_SIZE = new Size(3, 3);
        /// <summary>
        /// Maximum size in pixels.
        /// </summary>
        public static readonly Size MAXIMUM_SIZE = new Size(300, 200);
        
        /// <summary>
        /// If target falls below minimum size, this reference size is applied.
        /// </summary>
        public static readonly Size FIRST_AID = new Size(150, 150);

        /// <summary>
        /// Never read.
        /// </summary>
        private float _orgRatio;

        /// <summary>
        /// Indicates if size should reset to fist aid lenght when
        /// targer is to small and becomeing irrelevant for the tracker.  
        /// </summary>
        public static bool IsFirstAidEnabled;

        public AdaptiveTargetArea(Point startPosition, Point endPosition)
            : base(startPosition, endPosition)
        {
        }
        public AdaptiveTargetArea(TargetArea area):base(area)
        {
        }

        /// <summary>
        /// Grows the size of the target and searchingarea.
        /// </summary>
        /// <param name="ratio">The ratio with wich to grow the taget.</param>
        public void Extend(int ratio)
        {
            // Rectangle is a struct, so the change is made on copies and written back below.
            Rectangle rect = ObjectArea.AreaRectangle;
            Rectangle rectImage = SearchingArea.AreaRectangle;
            Size size = this.GetSize(ratio);
            rect.Inflate(size.Width, size.Height);
            // The searching area is inflated by the ratio times the target step, so their sizes
            // grow by the same factor.
            rectImage.Inflate(size.Width * SearchingAreaRatio, size.Height * SearchingAreaRatio);
            ObjectArea.AreaRectangle = rect;
            SearchingArea.AreaRectangle = rectImage;
        }

        /// <summary>
        /// Gets the lenght of the targrt size relative to a percentage of its size.
        /// </summary>
        private Size GetSize(int ratio)
        {
            // A zero or negative ratio gives a zero size, so Extend and Reduce then do nothing.
            int width=0, height=0;
            if (ratio > 0)
            {
                double w, h;
                // Worked out as a percentage and truncated. Example: width 45 at 10 gives 4.5, so
                // 4.
                w = (ObjectArea.AreaRectangle.Width / HUNDRED_PERCENT) * ratio;
                h = (ObjectArea.AreaRectangle.Height / HUNDRED_PERCENT) * ratio;
                width = (int)w;
                height = (int)h;
            }
            return new Size(width, height);
        }

        /// <summary>
        /// Compresses the size of the target area relative to its current size
        /// </summary>
        public void Reduce(int ratio)
        {
            Rectangle rect = ObjectArea.AreaRectangle;
            Rectangle rectImage = SearchingArea.AreaRectangle;
            Size size = this.GetSize(ratio);
            // Nothing here stops the result from going below MINIMUM_SIZE or becoming negative.
            rect.Inflate(-1 * size.Width, -1 * size.Height);
            rectImage.Inflate(-1 * size.Width * SearchingAreaRatio, -1 * size.Height * SearchingAreaRatio);
            ObjectArea.AreaRectangle = rect;
            SearchingArea.AreaRectangle = rectImage;
        }

        /// <summary>
        /// Matches the target's boundaries to the calculated size.
        /// </summary>
        public void AdaptObjectArea(Size size)
        {
            // A size of 3 or less in either direction counts as under the minimum. SetFirstAid
            // then applies FIRST_AID, or does nothing when IsFirstAidEnabled is false.
            if (IsUnderMinimum(size))
            {
                this.SetFirstAid();
                return;
            }

            // A size of 300 wide or 200 high or more is ignored, as is a size that already
            // matches.
            if (!ObjectArea.AreaRectangle.Size.Equals(size) &&
                !this.IsUnderMinimum(size) &&
                !this.IsOverMaximum(size))
            {
                int widthOffset = size.Width - ObjectArea.AreaRectangle.Width;
                int heightOffset = size.Height - ObjectArea.AreaRectangle.Height;
                Rectangle objectAreaRect = ObjectArea.AreaRectangle;
                Rectangle imageAreaRect = SearchingArea.AreaRectangle;

                // Inflates the rectangle, starting at the centre.
                widthOffset /= 2;
                heightOffset /= 2;
                objectAreaRect.Inflate(widthOffset, heightOffset);
                // Both rectangles grow by the same offset, so CheckAreaRatio usually fails after
                // this and ResetSearchingArea restores the ratio.
                imageAreaRect.Inflate(widthOffset, heightOffset);

                ObjectArea.AreaRectangle = objectAreaRect;
                SearchingArea.AreaRectangle = imageAreaRect;
                if (!this.ObjectArea.Center.Equals(this.SearchingArea.Center))
                    this.Recenter(); // Recenters.

                if (!this.CheckAreaRatio()) // If it does not have expected ratio
                    this.ResetSearchingArea();
            }
        }
       
        /// <summary>
        /// Realign the relationship of target and imagearea by matching 
        /// the imagearea center to the target center.
        /// </summary>
        private bool Recenter()
        {
            Point off;
            off = new Point();
            off.X = ObjectArea.Center.X - SearchingArea.Center.X;
            off.Y = ObjectArea.Center.Y - SearchingArea.Center.Y;
            // Moves only the searching area. The target stays where it is.
            SearchingArea.OffSet(off);
            return (SearchingArea.Center.Equals(this.ObjectArea.Center));
        }
       
        private bool IsUnderMinimum(Size size)
        {
            // The bounds are exclusive. A 3x3 size counts as under the minimum; 4x4 does not.
            return !(size.Width > MINIMUM_SIZE.Width && size.Height > MINIMUM_SIZE.Height);
        }

        private bool IsOverMaximum(Size size)
        {
            return !(size.Width < MAXIMUM_SIZE.Width && size.Height < MAXIMUM_SIZE.Height);
        }
        /// <summary>
        /// FIRST_AID size is the size applied when a targetArea becomes too small for the tracker.
        /// </summary>
        private void SetFirstAid()
        {
            if (! IsFirstAidEnabled) return;
            // FIRST_AID is 150x150, which lies between the limits, so this call never loops back
            // into SetFirstAid.
            this.AdaptObjectArea(FIRST_AID);
        }
    }
}
