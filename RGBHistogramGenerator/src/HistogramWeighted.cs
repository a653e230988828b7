/*
 * Builds a target histogram that favours colours rare in the surroundings. CalculateHistogram
 * sorts each pixel into object or background using the target area. It adds the pixel's kernel
 * weight, taken from its scaled distance to the bitmap centre, to one of two temporary histograms.
 * WeightBackground turns the background sums into per-bin weights, and WeightForeground multiplies
 * the object sums by them and normalises to 1; the resulting array becomes this histogram. The
 * temporaries and the loop state are static, so all instances share them; Initialize creates them
 * and each call clears them at the end.
 */
using System;
using System.Linq;
using System.Drawing.Imaging;
using System.Drawing;
using RGBHistogramGenerator;
using TrackerGraphic;

namespace RGBHistogramGenerator
{
	public class HistogramWeighted : HistogramUnweighted
	{
		#region Promenne
		/// <summary>
		/// promenne pro vypocet histogramu - viz zdroj
		/// </summary>
		private static BaseHistogram _targetHistogram;
		/// <summary>
		/// Holds raw weighted sums when WeightBackground starts.
		/// </summary>
		private static BaseHistogram _backgroundHistogram;
		/// <summary>
		/// Urceni oblasti pro vypocet histogramu a pro mapu vah
		/// </summary>
		private TargetArea _targetArea;
		private KernelProfileCalculation _kernelForeground;//funkce pro foreground
		private KernelProfileCalculation _kernelBackground; //funkce pro background

		/// <summary>
		/// vnitrni pomocne promenne
		/// Pouzity dle matlab zdroje
		/// </summary>
		private static Point _center;
		private static float _distance;
		private static float _pixels;
		private static float _Xn;
		private static float _Yn;

		private static BitmapData _data;

		//vnitrni pomocne promenne
		private static float _value;
		private static int _bgSum;
		private static int _fgSum;
		private static float _radius;
		#endregion
		/// <summary>
		/// Konstruktor obsahujici potreby potrebne pro vypocet a sestrojeni histogramu
		/// </summary>
		/// <param name="red"></param>
		/// <param name="green"></param>
		/// <param name="blue"></param>
		/// <param name="targetArea"></param>
		/// <param name="foregroundProfileDelegate">maska pro popredni objekt</param>
		/// <param name="backgroundProfileDelegate">maska pro pozadi</param>
		public HistogramWeighted( int red, 
                              int green, 
                              int blue, 
                              TargetArea targetArea,
                              KernelProfileCalculation foregroundProfileDelegate,
                              KernelProfileCalculation backgroundProfileDelegate)
      : this(red, green, blue, targetArea)
    {
      this._kernelForeground = foregroundProfileDelegate;
      this._kernelBackground = backgroundProfileDelegate;
    }

    /// <summary>
    /// Konstruktor pro delegatove vypocty
    /// </summary>
		public HistogramWeighted( int red, int green, int blue, TargetArea targetArea ) : base( red, green, blue )
    {
      this._targetArea = targetArea;
      }

		/// <summary>
		/// Used only for the temporaries, which get AddColorValue calls but never run
		/// CalculateHistogram, so their null target area is never read.
		/// </summary>
		private HistogramWeighted( int red, int green, int blue ) : base( red, green, blue )
		{
		}

		/// <summary>
		/// Inicializace promennych - napr pri opetovnem pouziti prvku
		/// </summary>
		private void Initialize()
		{
			// New temporaries on each call, with this histogram's bin counts, which the per-bin
			// loops below rely on.
			_targetHistogram = new HistogramWeighted( NumberOfBinsRed, NumberOfBinsGreen, NumberOfBinsBlue );
			_backgroundHistogram = new HistogramWeighted( NumberOfBinsRed, NumberOfBinsGreen, NumberOfBinsBlue );
			_bgSum = 0; //background
			_fgSum = 0; //foreground
			_distance = 0;
			_value = 0;
			_Xn = 0;
			_Yn = 0;
			_radius = 0;
			_pixels = 0;
		}

		public override BaseHistogram CalculateHistogram( ref System.Drawing.Bitmap bmp )
		{
			Initialize();
			_center = new Point( bmp.Width / 2, bmp.Height / 2 );
			_data = bmp.LockBits( new System.Drawing.Rectangle( 0, 0, bmp.Width, bmp.Height ), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb );
			unsafe
			{
				int* pos;
				byte r, g, b;
				for ( int i = 0; i < _data.Height; i++ )
				{
					pos = (int*)( (byte*)_data.Scan0 + i * _data.Stride );
					for ( int j = 0; j < _data.Width; j++ )
					{
						BackProjection.IntArgbToByteValues( pos, out r, out g, out b );

						_Xn = ( 2.0f * ( j - _center.X ) ) / bmp.Width;
						_Yn = ( 2.0f * ( i - _center.Y ) ) / bmp.Height;
						_distance = (float)Math.Sqrt( ( _Xn * _Xn ) + ( _Yn * _Yn ) );
						_radius = _distance * _distance;

						// The pixel is offset by the searching area's upper-left corner before the
						// ObjectArea test, so the bitmap is placed at that corner.
						if ( _targetArea.ObjectArea.Contains( j + _targetArea.SearchingArea.UpperLeftCorner.X,
															i + _targetArea.SearchingArea.UpperLeftCorner.Y ) )
						{
							if ( _kernelForeground != null )
							{
								_value = _kernelForeground( _distance );
							}
							else
							{
								// Without a delegate, the Epanchikov profile is used. It is 0
								// beyond distance 1, so pixels outside the ellipse inscribed in
								// the bitmap add nothing.
								_value = KernelProfilesLibrary.EpanchikovKernel( _distance );
							}
							_targetHistogram.AddColorValue( r, g, b, _value );
							_fgSum++;
						}
						else
						{
							if ( _kernelBackground != null )
							{
								_value = _kernelBackground( _distance );
							}
							else
							{
								_value = KernelProfilesLibrary.EpanchikovKernel( _distance );
							}
							_backgroundHistogram.AddColorValue( r, g, b, _value );
							_bgSum++;
						}
						_pixels++;
						pos++;
					}
				}
			}
			bmp.UnlockBits( _data );
			// Has to run before the statics are cleared; afterwards this histogram keeps only the
			// weighted array.
			CalculateWeightedHistogram();
			_targetHistogram = null;
			_backgroundHistogram = null;
			return this;
		}
	

		#region Vypocet histogramu
		/// <summary>
		/// to je ehm, trosku slozitejsi algo...
		/// 
		/// rozdil bude v tom, ze dle zminky v textu o Bhatacharyi pro low level image processing nam histogramy zajisti
		/// prijatelnou kvalitu pro zpracovani
		/// </summary>
		void CalculateWeightedHistogram()
		{
			WeightBackground();
			WeightForeground();
			// Takes over the foreground array reference itself, not a copy.
			this.Histogram = _targetHistogram.Histogram;
		}

		void WeightForeground()
		{
			float weightedForegroundSum = 0;
			float[ , , ] foreground = _targetHistogram.Histogram as float[ , , ];
			float[ , , ] background = _backgroundHistogram.Histogram as float[ , , ];

			for ( int b = 0; b < NumberOfBinsBlue; b++ )
			{
				for ( int i = 0; i < NumberOfBinsGreen; i++ )
				{
					for ( int j = 0; j < NumberOfBinsRed; j++ )
					{
						// Each foreground bin is scaled by its background weight and added to the
						// sum used for normalising.
						foreground[ j, i, b ] = foreground[ j, i, b ] * background[ j, i, b ];
						weightedForegroundSum += foreground[ j, i, b ];
					}
				}
			}
			( _targetHistogram as HistogramWeighted ).HistogramArray = foreground;

			// When no object pixel carried weight, the sum is 0 and the histogram is left all zero
			// rather than divided.
			if ( weightedForegroundSum > 0 )
			{
				_targetHistogram.NormaliseHistogram( weightedForegroundSum );
			}
		}

		void WeightBackground()
		{
			// This is float.MaxValue for an empty background; in that case every bin below becomes
			// 1.
			float smallestNonzero = _backgroundHistogram.GetSmallestNonzeroEntry();
			float newBackgroundEntry = 0;
			float weightedBackgroundSum = 0;

			float[ , , ] background = _backgroundHistogram.Histogram as float[ , , ];

			for ( int b = 0; b < NumberOfBinsBlue; b++ )
			{
				for ( int i = 0; i < NumberOfBinsGreen; i++ )
				{
					for ( int j = 0; j < NumberOfBinsRed; j++ )
					{
						// The weight is min(smallest / entry, 1): with smallest 0.2, a bin of 0.8
						// gets 0.25 and the smallest bin gets 1. Colours absent from the
						// background get 1 and keep their full object weight.
						if ( background[ j, i, b ] > 0 )
							newBackgroundEntry =
								Math.Min(smallestNonzero / background[j, i, b], 1);
						else
							newBackgroundEntry = 1;
						background[ j, i, b ] = newBackgroundEntry;
						weightedBackgroundSum += newBackgroundEntry;
					}
				}
			}
			_backgroundHistogram.Histogram = background;
		}
		#endregion
	}
}
