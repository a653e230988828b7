/*
 * Tests the MeanShift family of trackers on synthetic frames in which a red square moves over a
 * green background, and checks where the tracker reports the target. It also checks how selection
 * cuts out a target sample. Frame and Create build the frames and trackers that the diagnostic and
 * form tests use as well.
 */
using System.Drawing;
using System.Windows.Forms;
using RGBHistogramGenerator;
using RGBHistogramGenerator.Enumerations;
using Tracker;
using TrackerGraphic;
using Xunit;

namespace ObjectTracking.Tests
{
    public class TrackerTests
    {
        /// <summary>
        /// A 320x240 green frame with a red 40x40 square whose upper left corner is at (x, y), as
        /// the form holds it after loading a JPEG (32bpp).
        /// </summary>
        internal static Bitmap Frame(int x, int y)
        {
            Bitmap frame = new Bitmap(320, 240);
            using (Graphics g = Graphics.FromImage(frame))
            {
                // Flat colours mean every pixel of the square shares one histogram bin, and every
                // pixel of the background shares another.
                g.Clear(Color.FromArgb(30, 140, 40));
                g.FillRectangle(new SolidBrush(Color.FromArgb(220, 20, 20)), x, y, 40, 40);
            }
            return frame;
        }

        /// <summary>
        /// Builds the tracker as ObjectTrackingForm.InitializeTracker does for a menu index.
        /// </summary>
        internal static MeanShift Create(int trackerIndex, HistogramType type, ref Bitmap first, AdaptiveTargetArea area,
            int iterations = 25)
        {
            MeanShift tracker;
            // Index 0 gives plain MeanShift, 2 gives CAMShiftDM, and 1 or any other index gives
            // CAMShift.
            if (trackerIndex == 0)
                tracker = new MeanShift(6, 6, 6, iterations, type, ref first, area);
            else if (trackerIndex == 2)
                tracker = new CAMShiftDM(6, 6, 6, iterations, type, ref first, area);
            else
                tracker = new CAMShift(6, 6, 6, iterations, type, ref first, area);
            // Every tracker built here gets the same size settings.
            tracker.IsSimpleSizeCalculation = true;
            tracker.ScaleRatio = 0;
            return tracker;
        }

        [Theory]
        [InlineData(0, HistogramType.Unweighted)]
        [InlineData(1, HistogramType.Weighted)]
        [InlineData(2, HistogramType.KernelBased)]
        public void TrackerFollowsTheTargetThroughTheFrames(int trackerIndex, HistogramType type)
        {
            Bitmap first = Frame(100, 80);
            MeanShift tracker = Create(trackerIndex, type, ref first,
                new AdaptiveTargetArea(new Point(100, 80), new Point(140, 120)));
            TrackerEventArgs last = null;
            tracker.TargetFound += (sender, e) => last = e;

            for (int i = 1; i <= 10; i++)
            {
                // Frame i moves the square by (4i, 2i). After 10 frames its corner is at (140,100)
                // and its centre at (160,120), which the test asserts with a tolerance of ±6
                // pixels.
                Bitmap frame = Frame(100 + 4 * i, 80 + 2 * i);
                tracker.Tracking(ref frame);
            }

            Assert.NotNull(last);
            Assert.InRange(last.TargetArea.Center.X, 160 - 6, 160 + 6);
            Assert.InRange(last.TargetArea.Center.Y, 120 - 6, 120 + 6);
            // Only the CAMShift kinds report CAMShiftEventArgs.
            Assert.Equal(trackerIndex != 0, last is CAMShiftEventArgs);
        }

        [Theory]
        [InlineData(2, 1)]
        [InlineData(1, 1)]
        public void TrackerOutOfIterationsReportsTheIterationsThatRan(int trackerIndex, int reported)
        {
            Bitmap first = Frame(100, 80);
            // The last argument allows a single iteration. The square has moved (12,6), so the
            // limit is reached, and the event must still say 1.
            MeanShift tracker = Create(trackerIndex, HistogramType.KernelBased, ref first,
                new AdaptiveTargetArea(new Point(100, 80), new Point(140, 120)), 1);
            // Starts at -1, so if TargetFound is never raised the test fails instead of passing on
            // a default value.
            int iterations = -1;
            tracker.TargetFound += (sender, e) => iterations = e.MeanshiftIterations;

            Bitmap frame = Frame(112, 86);
            tracker.Tracking(ref frame);

            Assert.Equal(reported, iterations);
        }

        [Fact]
        public void SelectionAndSearchImageSamplesCutTheTarget()
        {
            Bitmap whole = Frame(100, 80);
            TargetSelection selection = new TargetSelection(whole);
            Bitmap selected = null;
            selection.OnTargetSelected += (sender, e) => selected = e.SelectedObject;
            // The drag from (100,80) to (140,120) gives a 40x40 sample. Its pixel (39,39) is
            // whole-image pixel (139,119).
            selection.OnMouseDown(null, new MouseEventArgs(MouseButtons.Left, 1, 100, 80, 0));
            selection.OnMouseUp(null, new MouseEventArgs(MouseButtons.Left, 1, 140, 120, 0));
            Assert.Equal(new Size(40, 40), selected.Size);
            Assert.Equal(whole.GetPixel(139, 119), selected.GetPixel(39, 39));

            // The search image is the searching area cut from the whole image: 80x80 around a
            // 40x40 target, and a 320x80 strip around a 160x40 one (only its height differs).
            TargetArea square = new TargetArea(new Point(100, 80), new Point(140, 120));
            Bitmap search = whole.Clone(square.SearchingArea.AreaRectangle, whole.PixelFormat);
            // The sample is cut from the search image. Its last pixel must still be red, the same
            // as in the whole image.
            Bitmap sample = TargetSelection.GetImageSample(ref search, square, ref whole);
            Assert.Equal(Color.FromArgb(220, 20, 20).ToArgb(), sample.GetPixel(39, 39).ToArgb());

            TargetArea wide = new TargetArea(new Point(80, 80), new Point(240, 120));
            Bitmap strip = whole.Clone(wide.SearchingArea.AreaRectangle, whole.PixelFormat);
            Assert.Equal(new Size(320, 80), strip.Size);
            sample = TargetSelection.GetImageSample(ref strip, wide, ref whole);
            // The strip spans the whole width, so the wide target's columns start at x = 80 inside
            // it. Sample x = 20 is whole-image x = 100, the square's first red column, and x = 19
            // is the green pixel just left of it.
            Assert.Equal(whole.GetPixel(100, 80), sample.GetPixel(20, 0));
            Assert.Equal(whole.GetPixel(99, 80), sample.GetPixel(19, 0));
            // With an explicit offset of (0,60), cutting the square target from the strip again
            // ends on a red pixel.
            sample = TargetSelection.GetImageSample(ref strip, new Point(0, 60), square, ref whole);
            Assert.Equal(Color.FromArgb(220, 20, 20).ToArgb(), sample.GetPixel(39, 39).ToArgb());
        }
    }
}
