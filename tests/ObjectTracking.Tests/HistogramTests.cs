/*
 * Tests histograms, back projection, moments and kernel profiles on small synthetic images whose
 * answers can be worked out by hand. One test swaps the library's pixel format setting through
 * reflection and restores it afterwards, because that setting is shared by every test.
 */
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using RGBHistogramGenerator;
using RGBHistogramGenerator.Enumerations;
using TrackerGraphic;
using Xunit;

namespace ObjectTracking.Tests
{
    public class HistogramTests
    {
        /// <summary>
        /// A black 40x30 image with a white 6x4 block at (10,5): its centroid is (12,6).
        /// </summary>
        private static Bitmap Block()
        {
            Bitmap image = new Bitmap(40, 30);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.Black);
                g.FillRectangle(Brushes.White, 10, 5, 6, 4);
            }
            return image;
        }

        [Fact]
        public void BackProjectionIsBrightOnTheTargetColoursOnly()
        {
            Bitmap frame = TrackerTests.Frame(100, 80);
            HistogramGenerator generator = new HistogramGenerator(HistogramType.Unweighted);
            Bitmap sample = TargetSelection.GetImageSample(ref frame, new TargetArea(new Point(100, 80), new Point(140, 120)));
            // A target histogram with 6 bins per channel comes from the selected square, and a
            // whole-image histogram from the full frame. Back projection needs both.
            generator.GenerateHistogram(6, 6, 6, SourceType.Target, ref sample, null);
            generator.GenerateHistogram(SourceType.WholeImage, ref frame);

            Bitmap backProjection = BackProjection.GetBackProjectionImage(ref frame, generator.Target, generator.WholeImage);

            // (120,100) lies inside the red square and comes out full white. (10,10) is green
            // background and comes out black.
            Assert.Equal(Color.FromArgb(255, 255, 255).ToArgb(), backProjection.GetPixel(120, 100).ToArgb());
            Assert.Equal(Color.FromArgb(0, 0, 0).ToArgb(), backProjection.GetPixel(10, 10).ToArgb());
        }

        [Fact]
        public void ThresholdedCentroidAndDistributionDataFindTheBlock()
        {
            // All three ways of computing the centroid must agree on the same block.
            Assert.Equal(new Point(12, 6), DistributionCalculator.GetCentroidPosition(Block()).CentroidPosition);
            Assert.Equal(new Point(12, 6), DistributionCalculator.GetDistributionData(new HistogramUnweighted(6, 6, 6), Block()).CentroidPosition);
            Assert.Equal(new Point(12, 6), DistributionCalculator.GetDistributionInformations(Block()).CentroidPosition);
        }

        [Fact]
        public void ThresholdedCentroidKeepsTheCoordinatesOfPaddedRows()
        {
            // With 24 bits a pixel, a row of 7 pixels takes 21 bytes and is padded to 24.
            ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(DistributionCalculator).Assembly
                .GetType("RGBHistogramGenerator.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["PixelFormat"] = PixelFormat.Format24bppRgb;
            try
            {
                Bitmap padded = new Bitmap(7, 2);
                padded.SetPixel(6, 1, Color.White);
                // The only white pixel is in the last column of the second row. Padding bytes must
                // not shift it from (6,1).
                Assert.Equal(new Point(6, 1), DistributionCalculator.GetCentroidPosition(padded).CentroidPosition);
            }
            finally
            {
                // Puts back the 32bpp format, which the other tests rely on.
                settings["PixelFormat"] = PixelFormat.Format32bppArgb;
            }
        }

        [Fact]
        public void DistributionDataKeepsFarMomentsAndGivesTheAngleInRadians()
        {
            Bitmap wide = new Bitmap(3000, 2);
            wide.SetPixel(2999, 0, Color.White);
            // 255 × 2999² = 2,293,470,255, which is more than int.MaxValue (2,147,483,647). The
            // moment is correct only if it is not summed in 32-bit integers.
            Assert.Equal(255f * 2999 * 2999, DistributionCalculator.GetDistributionData(new HistogramUnweighted(6, 6, 6), wide).SecondMomentX);
            Assert.Equal(255f * 2999 * 2999, DistributionCalculator.GetCentroidPosition(wide).SecondMomentX);

            // Centroid (10,10), variances 4 and 1, covariance 1.5: the axis is at atan(3 / 3) / 2.
            DistributionData data = new DistributionData(256, 2560, 2560, 101.5f * 256, 104 * 256, 101 * 256);
            Assert.Equal(System.Math.PI / 8, data.AngleInRadians, 4);
            Assert.Equal(22.5, data.AngleInDegrees, 2);
        }

        [Fact]
        public void CentroidOfZeroWeightIsTheOrigin()
        {
            // A total weight of zero gives the origin instead of dividing by zero.
            Assert.Equal(Point.Empty, DistributionCalculator.GetCentroidPosition(0f, 10f, 10f));
        }

        [Fact]
        public void BinCountsBelowOneAreRefused()
        {
            Bitmap frame = TrackerTests.Frame(100, 80);
            HistogramGenerator generator = new HistogramGenerator(HistogramType.KernelBased);
            // A bin count below one, here zero for red, throws FormatException before any
            // histogram is built.
            Assert.Throws<System.FormatException>(() => generator.GenerateHistogram(0, 6, 6, SourceType.Target, ref frame, null));
        }

        [Fact]
        public void KernelProfilesPeakAtTheCentreAndVanishOutsideTheUnitRadius()
        {
            // The kernel's peak at distance 0 is 2/π. At 1.5, beyond the unit radius, it is 0.
            Assert.Equal((float)(2.0 / System.Math.PI), KernelProfilesLibrary.EpanchikovKernel(0f), 5);
            Assert.Equal(0f, KernelProfilesLibrary.EpanchikovKernel(1.5f));
            Assert.Equal(0.5f, KernelProfilesLibrary.DefaultForegroundProfile(-0.5f), 5);
            Assert.Equal(0f, KernelProfilesLibrary.DefaultBackGroundProfile(0.5f));
            // The background profile gives 0 inside the unit radius and passes 2 through unchanged
            // outside it.
            Assert.Equal(2f, KernelProfilesLibrary.DefaultBackGroundProfile(2f));
        }
    }
}
