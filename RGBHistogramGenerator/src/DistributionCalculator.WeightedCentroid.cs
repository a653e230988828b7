/*
 * Computes a weighted centroid of an image from two colour histograms, and gathers per-pixel
 * distribution data. GetCentroidPosition(Bitmap, ...) resets the static moment fields, rejects
 * null inputs, then walks every pixel. Each pixel is weighted by the square root of its
 * target-to-candidate colour frequency ratio, and these weights are summed into the zero and first
 * moments, whose quotient is the centroid. GetDistributionInformations walks the pixels in the
 * same way, passing each pixel's red byte and coordinates to a new DistributionData. The moments
 * are static and accumulate, so each walk resets them before starting.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Imaging;
using TrackerGraphic;

#endregion

namespace RGBHistogramGenerator
{
    public static partial class DistributionCalculator
    {
        /// <summary>
        /// Sum of all pixel weights (m00); the centroid divides the first moments by it.
        /// </summary>
        private static float zeroMoment;
        private static float firstMomentX;
        private static float firstMomentY;
        private static float firstMomentXY;
        private static float secondMomentX;
        private static float secondMomentY;

        private static DistributionData disData;

        /// <summary>
        /// Colour bytes of the current pixel, filled as out arguments for each pixel.
        /// </summary>
        private static byte r, g, b;

        private static void ResetFields()
        {
            // Without this reset, a second call would add its sums to the previous image's sums.
            firstMomentXY = secondMomentY = secondMomentX = 
                firstMomentY = firstMomentX = zeroMoment = 0f;
        }

        public static Point GetCentroidPosition(Bitmap sourceImage, 
            BaseHistogram targetHistogram, BaseHistogram candidateHistogram)
        {
            ResetFields();
            InputValidation(sourceImage, targetHistogram, candidateHistogram);
            return GetCentroid(sourceImage, targetHistogram, candidateHistogram);
        }

        private static void InputValidation(Bitmap sourceImage, BaseHistogram targetHistogram,
            BaseHistogram candidateHistogram)
        {
            if (sourceImage == null || targetHistogram == null || candidateHistogram == null)
            {
                // Any one null argument is enough to stop the call before the bitmap is locked.
                throw new NullReferenceException();
            }
        }

        /// <summary>
        /// Calculates the centroid by utilizing the moments.
        /// </summary>
        /// <param name="sourceImage">Source image.</param>
        /// <param name="targetHistogram">Target histogram.</param>
        /// <param name="candidateHistogram">Candidate histogram.</param>
        private static unsafe Point GetCentroid(Bitmap sourceImage, BaseHistogram targetHistogram, BaseHistogram candidateHistogram)
        {
            float weight = 0;

            // Locking as Format32bppArgb gives one int per pixel, so the row pointer can step by
            // int.
            var bitmapData = sourceImage.LockBits(new Rectangle(0, 0, sourceImage.Width, sourceImage.Height),
                ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            {
                for (int y = 0; y < sourceImage.Height; y++)
                {
                    // Rows start at Scan0 plus y times Stride, because a row may be padded beyond
                    // Width times 4 bytes.
                    int* currentLine = (int*) ((byte*) bitmapData.Scan0 + (y*bitmapData.Stride));
                    for (int x = 0; x < bitmapData.Width; x++)
                    {
                        BackProjection.IntArgbToByteValues(currentLine, out r, out g, out b);

                        weight = CalculateWeight(targetHistogram.GetColorFrequency(r, g, b),
                            candidateHistogram.GetColorFrequency(r, g, b));

                        zeroMoment += weight;

                        firstMomentX += weight*x;
                        firstMomentY += weight*y;

                        currentLine++;
                    }
                }
            }
            // Releases the lock taken above; the Bitmap cannot be locked again until this runs.
            sourceImage.UnlockBits(bitmapData);

            return GetCentroidPosition(zeroMoment, firstMomentX, firstMomentY);
        }

        /// <summary>
        /// Gets the distribution informations for the specified source image.
        /// </summary>
        /// <param name="sourceImage">The source image.</param>
        /// <returns>
        /// Returns a object containing information about the distribution of the given source image.
        /// </returns>
        public static unsafe DistributionData GetDistributionInformations(Bitmap sourceImage)
        {
            ResetFields();
            disData = new DistributionData();

            var bitmapData = sourceImage.LockBits(new Rectangle(0, 0, sourceImage.Width, sourceImage.Height),
                ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            {
                byte currentByteValue = 0;
                for (int y = 0; y < sourceImage.Height; y++)
                {
                    int* currentLine = (int*)((byte*)bitmapData.Scan0 + (y * bitmapData.Stride));
                    for (int x = 0; x < bitmapData.Width; x++)
                    {
                        // In a Format32bppArgb int (0xAARRGGBB), shifting by 16 and masking keeps
                        // the red byte.
                        currentByteValue = (byte) ((*currentLine >> 16) & 0xFF);

                        disData.AddValueToRecalculation(currentByteValue, x, y);

                        currentLine++;
                    }
                }
            }
            sourceImage.UnlockBits(bitmapData);

            return disData.GetDistributionData();
        }

        /// <summary>
        /// Gives sqrt(target / candidate), e.g. 0.04 and 0.01 give sqrt(4) = 2. A colour absent
        /// from the candidate gets weight 0 rather than a division by zero.
        /// </summary>
        private static float CalculateWeight(float targetHistogramValue, float candidateHistogramValue)
        {
            if (candidateHistogramValue > 0f)
            {
                return (float)Math.Sqrt(targetHistogramValue / candidateHistogramValue);
            }

            return 0f;
        }

        /// <summary>
        /// Returns the calculated centroid position.
        /// </summary>
        /// <param name="weight">The weight - zero moment (m00).</param>
        /// <param name="firstMomentX">The first moment in x-dimension (m10).</param>
        /// <param name="firstMomentY">The first moment in y-dimension (m01).</param>
        /// <returns>Returns a new point which consists of the calculated centroid. If 
        /// an divide by zero occurs, (0,0) is returned.</returns>
        public static Point GetCentroidPosition(float weight, float firstMomentX, float firstMomentY)
        {
            // Convert.ToInt32 rounds half to even, so m10 = 30 with m00 = 4 gives 7.5, which
            // becomes 8, while 6.5 becomes 6. Zero or negative total weight yields (0,0).
            if (weight > 0f)
            {
                return new Point
                {
                    X = Convert.ToInt32(firstMomentX/weight),
                    Y = Convert.ToInt32(firstMomentY/weight)
                };
            }

            return new Point();
        }

        /// <summary>
        /// Thats is needed to recalculate the centroid position because the BaseHistogram only 
        /// represents the decendent area.
        /// </summary>
        public static Point RecalculateCentroidToArea(Point centroidPosition, TargetArea area)
        {
            int halfWidth;
            int halfHeight;

            Rectangle areaRect = area.ObjectArea.AreaRectangle;

            // Integer division truncates, so a width of 21 subtracts 10.
            halfWidth = areaRect.Width / 2;
            halfHeight = area.ObjectArea.AreaRectangle.Height / 2;

            // Point is a struct passed by value, so these changes affect only the returned copy
            // and not the caller's variable.
            centroidPosition.X -= halfWidth;
            centroidPosition.Y -= halfHeight;

            return centroidPosition;
        }
    }
}
