/*
 * Builds a grey back-projection image. Each source pixel becomes a grey level showing how frequent
 * its colour is in the target histogram compared with the whole-image histogram. Both bitmaps are
 * locked as 32-bit ARGB and walked row by row through int pointers. IntArgbToByteValues splits
 * each source pixel into channels and ByteValuesToIntArgb packs the grey result. The working
 * bitmap, lock data, pointers and channel bytes are static fields shared by every call.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace RGBHistogramGenerator
{
  public static class BackProjection
  {
    static Bitmap bp;
    static BitmapData data;
    static BitmapData bpData;
    static unsafe int* posBP;
    static unsafe int* pos;
    static byte r;
    static byte g;
    static byte b;

    #region GetBackProjectionImage
    /// <summary>
    /// metoda pro sestaveni obrazu s kvalitou uzkum - dle testu se vyskytuje prevaha hledane barvy na stranach 
    /// dlouhych os elipsy
    /// </summary>
    /// <param name="bmp"></param>
    /// <param name="targetHistogram"></param>
    /// <param name="wholeImageHistogram"></param>
    /// <returns></returns>
    public static unsafe Bitmap GetBackProjectionImage( ref Bitmap bmp,
																											BaseHistogram targetHistogram,
																											BaseHistogram wholeImageHistogram )
    {
      float resultA = 0.0f;
      float resultB = 0.0f;
      byte resultC = 0;

      bp = new Bitmap( bmp.Width, bmp.Height );
      data = bmp.LockBits( new Rectangle( 0, 0, bmp.Width, bmp.Height ), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb );
      // The output bitmap is locked for writing, so the pixels written through the pointer are
      // copied back into the returned image.
      bpData = bp.LockBits( new Rectangle( 0, 0, bp.Width, bp.Height ), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb );
      for ( int i = 0; i < data.Height; i++ )
      {
        // Rows start at Scan0 plus row times Stride. Within a row, both pointers step one 4-byte
        // pixel at a time.
        posBP = (int*)( (byte*)bpData.Scan0 + ( i * bpData.Stride ) );
        pos = (int*)( (byte*)data.Scan0 + ( i * data.Stride ) );
				for ( int j = 0; j < data.Width; j++ )
        {
					IntArgbToByteValues( pos, out r, out g, out b );
          resultA = targetHistogram.GetColorFrequency( r, g, b );
          resultB = wholeImageHistogram.GetColorFrequency( r, g, b );
          // The ratio target over whole is capped at 1 and scaled to 255, and colours absent from
          // the whole image give 0. For example, 0.02 over 0.04 gives 127.5, which truncates to
          // 127, while 0.06 over 0.04 caps at 255.
          resultC = (byte)( resultB > 0 ? (int)( Math.Min( resultA / resultB, 1.0f ) * 255 ) : 0 );
          *posBP = ( ByteValuesToIntArgb( resultC, resultC, resultC ) );
          pos++;
          posBP++;
        }
      }
      bmp.UnlockBits( data );
      bp.UnlockBits( bpData );

      return bp;
    }
    #endregion

    public static unsafe void IntArgbToByteValues(
			int* pos,
													out byte red,
													out byte green,
													out byte blue )
    {
			// In a 32bpp ARGB pixel read as an int, blue is the low byte, then green, then red,
			// and the top alpha byte is dropped.
			blue = (byte)( *pos & 0xff );
			green = (byte)( ( *pos >> 8 ) & 0xff );
			red = (byte)( ( *pos >> 16 ) & 0xff );
    }
		public static int ByteValuesToIntArgb( byte red, byte green, byte blue )
    {
			// aInt sets alpha to 255, so the result is opaque: 200, 100, 50 packs to 0xFFC86432.
			return aInt + ( red << 16 ) + ( green << 8 ) + blue;
    }

		static int aInt = unchecked((int)0xff000000);
    private static int ByteValuesToIntArgb( byte a, byte r, byte g, byte b )
    {
      return ( a << 24 ) + ( r << 16 ) + ( g << 8 ) + b;
    }
  }
}
