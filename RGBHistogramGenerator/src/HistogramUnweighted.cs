/*
 * Stores a colour histogram as a float array indexed by red, green and blue bin. A channel value
 * maps to a bin by integer division by the bin width, clamped to the last bin. AddColorValue and
 * GetColorFrequency share that mapping through the _R, _G and _B scratch fields.
 * CalculateHistogram adds 1 per pixel of a 32-bit locked bitmap, then divides by the pixel count
 * so the bins sum to 1. Subclasses reuse the array, the mapping and the normalisation with their
 * own weights.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace RGBHistogramGenerator
{
	public class HistogramUnweighted : BaseHistogram
	{
		private const float MAXIMAL_COLOR_VALUE = 256;

		#region Promenne
		/// <summary>
		/// Vlastni histogram
		/// </summary>
		private float[,,] _histogramArray;
		#endregion

		#region Pomocne promenne
		private int _R;
		private int _G;
		private int _B;
		private int _coloursPerRed;
		private int _coloursPerGreen;
		private int _coloursPerBlue;
		/*******************************/
		private float _smallestEntry;
		private float _largestEntry;
		#endregion

		public float[,,] HistogramArray
		{
			get { return _histogramArray; }
			set { _histogramArray = value; }
		}

		/// <summary>
		/// nastav pocet binu pro jednotlive barvy
		/// </summary>
		public HistogramUnweighted( int numberOfRedBins, int numberOfGreenBins, int numberOfBlueBins )
			: base( numberOfRedBins, numberOfGreenBins, numberOfBlueBins )
		{
			_histogramArray = new float[ NumberOfBinsRed, NumberOfBinsGreen, NumberOfBinsBlue ];
			_coloursPerRed = GetColoursPerBin( NumberOfBinsRed );
			_coloursPerGreen = GetColoursPerBin( NumberOfBinsGreen );
			_coloursPerBlue = GetColoursPerBin( NumberOfBinsBlue );
			_smallestEntry = float.MaxValue;
			_largestEntry = float.MinValue;
		}

		public void AddColorValue( Color pixel, float value )
		{
			AddColorValue( pixel.R, pixel.G, pixel.B, value );
		}

		#region Metody BaseHistogram
		/// <summary>
		/// Funkce pro pridani hodnoty do prislusneho binu na zaklade zadaneho parametru
		/// </summary>
		/// <param name="red"></param>
		/// <param name="green"></param>
		/// <param name="blue"></param>
		/// <param name="value"></param>
		public override void AddColorValue( byte red, byte green, byte blue, float value )
		{
			_R = red / _coloursPerRed;
			_G = green / _coloursPerGreen;
			_B = blue / _coloursPerBlue;

			_histogramArray[ ValidateBins( _R, NumberOfBinsRed ), 
												ValidateBins( _G, NumberOfBinsGreen ), 
												ValidateBins( _B, NumberOfBinsBlue ) ] += value;
		}

		/// <summary>
		/// funkce pro vypocet poctu barev v jednom prirazenem binu
		/// </summary>
		/// <param name="binnumbers"></param>
		/// <returns></returns>
		public int GetColoursPerBin( int binnumbers )
		{
			// The width is 256 divided by the bin count, truncated. With 10 bins the width is 25,
			// so red 255 lands in bin 10, ValidateBins clamps it to 9, and the last bin spans 225
			// to 255. More than 256 bins give width 0, and the division in AddColorValue then
			// throws.
			return (int)( MAXIMAL_COLOR_VALUE / binnumbers );
		}

		public override Array Histogram
		{
			get { return _histogramArray; }
			// An array that is not float[,,] is stored as null.
			set { _histogramArray = value as float[ , , ]; }
		}

		public override BaseHistogram CalculateHistogram( ref Bitmap bmp )
		{
			int pixelCount = 0;
			BitmapData bmpData;
			//32 bits per pixel
			bmpData = bmp.LockBits( new Rectangle( 0, 0, bmp.Width, bmp.Height ), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb );
			unsafe
			{
				int* pos;
				byte r, g, b;
				for ( int h = 0; h < bmpData.Height; h++ )
				{
					// Rows are reached through Stride, and the pointer steps one 4-byte pixel at a
					// time.
					pos = (int*)( (byte*)bmpData.Scan0 + h * bmpData.Stride );
					for ( int i = 0; i < bmpData.Width; i++ )
					{
						BackProjection.IntArgbToByteValues( pos, out r, out g, out b );
						AddColorValue( r, g, b, 1.0f );
						pos++;
						pixelCount++;
					}
				}
			}
			bmp.UnlockBits( bmpData );
			NormaliseHistogram( pixelCount );
			return this;
		}

		[ Obsolete( "pouzivat metodu s parametrem byte - je rychlejsi" ) ]
		public float GetColorFrequency( Color c )
		{
			return GetColorFrequency( c.R, c.G, c.B );
		}

		public override float GetColorFrequency( byte red, byte green, byte blue )
		{
			_R = red / _coloursPerRed;
			_G = green / _coloursPerGreen;
			_B = blue / _coloursPerBlue;
			// Uses the same mapping as AddColorValue, so a lookup lands in the bin where the
			// colour was counted.
			return HistogramArray[ ValidateBins( _R, NumberOfBinsRed ),
														 ValidateBins( _G, NumberOfBinsGreen ),
														 ValidateBins( _B, NumberOfBinsBlue ) ];
		}


		public override void NormaliseHistogram( float colours )
		{
			for ( int b = 0; b < NumberOfBinsBlue; b++ )
			{
				for ( int i = 0; i < NumberOfBinsGreen; i++ )
				{
					for ( int j = 0; j < NumberOfBinsRed; j++ )
					{
						// Zero bins are skipped, so when colours is 0 an empty histogram stays all
						// zero instead of becoming 0/0 NaN.
						if ( _histogramArray[ j, i, b ] != 0 )
							_histogramArray[ j, i, b ] /= colours;
					}
				}
			}
		}

		public override float GetSmallestNonzeroEntry()
		{
			// Reset on each call. If every bin is zero, the result stays float.MaxValue.
			_smallestEntry = float.MaxValue;
			for ( int bb = 0; bb < NumberOfBinsBlue; bb++ )
			{
				for ( int gb = 0; gb < NumberOfBinsGreen; gb++ )
				{
					for ( int rb = 0; rb < NumberOfBinsRed; rb++ )
					{
						if ( _histogramArray[ rb, gb, bb ] != 0 )
						{
							float temp = _histogramArray[ rb, gb, bb ];
							_smallestEntry = ( temp < _smallestEntry ) ? temp : _smallestEntry;
						}
					}
				}
			}
			return _smallestEntry;
		}

		public override float GetLargestEntry()
		{
			// Likewise, float.MinValue comes back when every bin is zero, since only non-zero bins
			// are compared.
			_largestEntry = float.MinValue;
			for ( int bb = 0; bb < NumberOfBinsBlue; bb++ )
			{
				for ( int gb = 0; gb < NumberOfBinsGreen; gb++ )
				{
					for ( int rb = 0; rb < NumberOfBinsRed; rb++ )
					{
						if ( _histogramArray[ rb, gb, bb ] != 0 )
						{
							float temp = _histogramArray[ rb, gb, bb ];
							_largestEntry = ( temp > _largestEntry ) ? temp : _largestEntry;
						}
					}
				}
			}
			return _largestEntry;
		}
		#endregion
	}
}
