using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace RGBHistogramGenerator
{
	/// <summary>
	/// Tridy pro vypocet zakladnich vlastnosti z distribucniho obrazu
	/// </summary>
	public static partial class DistributionCalculator
	{
		/// <summary>
		/// Metoda vypocitava centroid pozici na zaklade distribucniho obrazu
		/// </summary>
		/// <param name="backProjection"></param>
		/// <param name="binaryThreshold"></param>
		/// <returns></returns>
		public static DistributionData GetCentroidPosition( Bitmap backProjection,
																												int binaryThreshold = 127 )
		{
			#region pomocne promenne
			float zeroMoment = 0;
			float firstMomentX = 0;
			float firstMomentY = 0;
			float firstMomentXY = 0;
			float secondMomentX = 0;
			float secondMomentY = 0;

			int bitmapWidth = backProjection.Width;
			int bitmapHeight = backProjection.Height;

			//promenne se zamerenim na zpracovani
			int bytesPerPixel = Image.GetPixelFormatSize( RGBHistogramGenerator.Properties.Settings.Default.PixelFormat ) / 8;
			int stride = GetStride( bitmapWidth, RGBHistogramGenerator.Properties.Settings.Default.PixelFormat );
			byte[] bgrOrderedArray = new byte[ bitmapHeight * stride ];
			#endregion

			Rectangle rect = new Rectangle( 0, 0, bitmapWidth, bitmapHeight );
			BitmapData bmpData = backProjection.LockBits( rect,
					System.Drawing.Imaging.ImageLockMode.ReadOnly,
					RGBHistogramGenerator.Properties.Settings.Default.PixelFormat );
			IntPtr ptr = bmpData.Scan0;
			System.Runtime.InteropServices.Marshal.Copy( ptr, bgrOrderedArray, 0, bitmapHeight * stride );
			backProjection.UnlockBits( bmpData );

			int indexX = 0;
			int indexY = 0;
			// Only the first byte of each pixel is tested, which is blue in BGR order.
			for ( int i = 0; i < bgrOrderedArray.Length; i += bytesPerPixel )
			{
				// Bytes past width times bytes per pixel are row padding, not pixels.
				if ( bgrOrderedArray[ i ] > binaryThreshold && i % stride < bitmapWidth * bytesPerPixel )
				{
					// The position comes from the stride, so padded rows keep their coordinates.
					indexX = ( i % stride ) / bytesPerPixel;
					indexY = i / stride;

					// Float products, so coordinates of a few thousand pixels do not overflow an int.
					zeroMoment += bgrOrderedArray[ i ];
					firstMomentX += bgrOrderedArray[ i ] * indexX;
					firstMomentY += bgrOrderedArray[ i ] * indexY;
					firstMomentXY += (float)bgrOrderedArray[ i ] * indexX * indexY;
					secondMomentX += (float)bgrOrderedArray[ i ] * indexX * indexX;
					secondMomentY += (float)bgrOrderedArray[ i ] * indexY * indexY;
				}
			}

			// Moments below 1 are replaced by 1 in the constructor, so an image with no pixel
			// above the threshold still returns a result.
			DistributionData distribution = new DistributionData( zeroMoment,
																															firstMomentX,
																															firstMomentY,
																															firstMomentXY,
																															secondMomentX,
																															secondMomentY )
																															.GetDistributionData();
			return distribution;
		}

		/// <summary>
		/// Metoda pro vypocet skutecneho rozlozeni v obraze
		/// </summary>
		/// <param name="histogram"></param>
		/// <param name="backProjection"></param>
		/// <returns></returns>
		public static DistributionData GetDistributionData( HistogramUnweighted histogram,
																												Bitmap backProjection )
		{
			#region Score promenne
			float zeroMoment = 0;
			float firstMomentX = 0;
			float firstMomentY = 0;
			float firstMomentXY = 0;
			float secondMomentX = 0;
			float secondMomentY = 0;
			#endregion

			BitmapData data = null;
			Rectangle rect = new Rectangle( 0, 0, backProjection.Width, backProjection.Height );

			#region BP calculation
			BitmapData bpData = null;
			//create a blank bitmap the same size as original
			Bitmap newBP = new Bitmap(backProjection.Width, backProjection.Height);
			data = backProjection.LockBits( rect,
																			System.Drawing.Imaging.ImageLockMode.ReadOnly,
																			System.Drawing.Imaging.PixelFormat.Format32bppArgb );
			bpData = newBP.LockBits( rect,
																System.Drawing.Imaging.ImageLockMode.ReadOnly,
																System.Drawing.Imaging.PixelFormat.Format32bppArgb );

			//now we can loop through each pixel quickly
			int backProjectionDataWidth = data.Width;
			int backProjectionDataHeight = data.Height;
			int dataStride = data.Stride;
			int bpDataStride = bpData.Stride;

			byte red;
			byte green;
			byte blue;
			unsafe
			{
				int* backProjectionCol;
				int* bpDataCol;
				int intValue;

				for ( int y = 0; y < backProjectionDataHeight; ++y )
				{
					backProjectionCol = (int*)( (byte*)data.Scan0 + ( y * dataStride ) );
					bpDataCol = (int*)( (byte*)bpData.Scan0 + ( y * bpDataStride ) );
					for ( int x = 0; x < backProjectionDataWidth; ++x )
					{
						BackProjection.IntArgbToByteValues( backProjectionCol + x, out red, out green, out blue );
						intValue = BackProjection.ByteValuesToIntArgb( red, green, blue );

						#region vypocty hodnot pro rozlozeni v obraze
						// Only the red channel is used as weight; back projection images are grey,
						// so any channel would do. The products are float, so coordinates of a few
						// thousand pixels do not overflow an int.
						zeroMoment += red;
						firstMomentX += red * x;
						firstMomentY += red * y;
						firstMomentXY += (float)red * x * y;
						secondMomentX += (float)red * x * x;
						secondMomentY += (float)red * y * y;
						#endregion

						// The copied bitmap is filled but never returned.
						bpDataCol[ x ] = intValue;
					}
				}
			}
			backProjection.UnlockBits( data );
			newBP.UnlockBits( bpData ); //unlock bitmap - we are done with it
			newBP.Dispose();
			#endregion

			return new DistributionData( zeroMoment,
																		firstMomentX,
																		firstMomentY,
																		firstMomentXY,
																		secondMomentX,
																		secondMomentY ).GetDistributionData();
		}

		#region GetStride
		/// <summary>
		/// Pomocna metoda pro ziskani stride
		/// </summary>
		/// <param name="bitmapWidth"></param>
		/// <param name="pixelFormat"></param>
		/// <returns></returns>
		private static int GetStride( int bitmapWidth, System.Drawing.Imaging.PixelFormat pixelFormat )
		{
			//zpracovani pixelu po int words, moznost odebrat pixel
			int bytesPerPixel = Image.GetPixelFormatSize( pixelFormat ) / 8;
			int stride = 0;

			//nasobeni 'pixelu' na radku - bytu na radku
			//pokud je vysledek vetsi nez 4, pak neni nutne po int wordu
			//pokud je to 4 pak je vysledek presne lokalizovan stejne tak
			//jako pri 'pixel-wordu' - 32pixel na int word
			//pokud je to mensi budou pouzity 4 byty rovnou
			//v pripade mensich barevnych vyrazu nez 4 byty radek rozdeli na 24bite

			int firstLocation = ( ( bitmapWidth * 8 ) * bytesPerPixel ) / 32;
			//test, zda je modulo vetsi jak 0, pokud je vetsi jak 0 pak je nutne pridat
			//zarovnani na pametovem sloupci (pokud jsou samostatne), pokud je
			//pocet pixelu stejny, pak je vysledek 0 rozdeleni se rovna hodnote poctu pixelu
			//na radku a na prvni pozici je nutne tuto hodnotu navysit

			int extendedPixels = ( ( bitmapWidth * 8 ) * bytesPerPixel ) % 32;
			stride = ( firstLocation * 4 ) + ( extendedPixels > 0 ? 4 : 0 );

			return stride;
		}
		#endregion
	}
}
