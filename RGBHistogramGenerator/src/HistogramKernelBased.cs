/*
 * Builds a colour histogram in which each pixel's weight falls off with its distance from the
 * bitmap centre. Positions are scaled so that half-width and half-height map to 1, and pixels
 * outside that inscribed ellipse add 0. Totals are divided by the pixel count rather than by the
 * sum of weights, so the bins add up to the mean weight.
 */
using System;

using System.Drawing;
using System.Drawing.Imaging;
using RGBHistogramGenerator;

namespace RGBHistogramGenerator
{
	public class HistogramKernelBased : HistogramUnweighted
	{
		#region Promenne
		private Point _center;
		private float _distance;
		private float _kernelValue;
		private float _pixels;
		private float _Xn;
		private float _Yn;

		private BitmapData _data;
		#endregion

		#region Konstruktory
		public HistogramKernelBased(int red, int green, int blue) : base(red, green, blue)
		{
			
		}
		#endregion

		public override BaseHistogram CalculateHistogram( ref System.Drawing.Bitmap bmp )
		{
			_center = new Point( bmp.Width / 2, bmp.Height / 2 );
			_distance = 0;
			_kernelValue = 0;
			_pixels = 0;
			_Xn = 0;
			_Yn = 0;
			
			_data = bmp.LockBits( new System.Drawing.Rectangle( 0, 0, bmp.Width, bmp.Height ), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb );

			unsafe
			{
				byte red, green, blue;
				int* pos;
				for ( int i = 0; i < _data.Height; i++ )
				{
					pos = (int*)( (byte*)_data.Scan0 + i * _data.Stride );
					for ( int j = 0; j < _data.Width; j++ )
					{
						_Xn = ( 2.0f * ( j - _center.X ) ) / bmp.Width;
						_Yn = ( 2.0f * ( i - _center.Y ) ) / bmp.Height;
						_distance = (float)Math.Sqrt( ( _Xn * _Xn ) + ( _Yn * _Yn ) );
						if ( ( _distance * _distance ) < 1 )
						{
							// The weight is 2(1 − r)/π. In a 100×100 bitmap, pixel (75, 50) has r
							// = 0.5 and weight about 0.318.
							_kernelValue = (float)( 2.0 * ( ( 1 - _distance ) / Math.PI ) );
						}
						else
							_kernelValue = 0;

						RGBHistogramGenerator.BackProjection.IntArgbToByteValues( pos, out red, out green, out blue );
						AddColorValue( red, green, blue, _kernelValue );
						pos++;
						_pixels++;
					}
				}
				bmp.UnlockBits( _data );
			}
			NormaliseHistogram( _pixels );
			return this;
		}
	}
}
