using System;
using TrackerGraphic;

namespace RGBHistogramGenerator
{
	/// <summary>
	/// Knihovna profilu pro pouziti ve tride HistogramWeighted
	/// </summary>
  public static class KernelProfilesLibrary
  {
		/// <summary>
		/// Pred vagovani histogramu
		/// </summary>
	  private static readonly int BACKGROUND_BANDWIDTH = 3;
		/// <summary>
		/// Konstanta pro nasobeni teto konstanty s polomerem
		/// </summary>
	  private static readonly int BACKGROUND_CONSTANT = 1;

	  /// <summary>
	  /// Funkce popisuje Triangular kernel
		/// Vahovy profil pro popred
	  /// </summary>
	  /// <param name="radius"></param>
	  /// <returns></returns>
	  public static float DefaultForegroundProfile(float radius)
	  {
		  // Foreground profile is the triangular kernel: 1 at the centre falling to 0 at distance
		  // 1.
		  return TriangularKernel( radius );
	  }

	  /// <summary>
	  /// Funkce popisuje rovnomerne rozlozeni
	  /// vahovy profil pro pozadi
	  /// </summary>
	  /// <param name="radius"></param>
	  /// <returns></returns>
	  public static float DefaultBackGroundProfile(float radius)
	  {
		  // Non-zero only for radii in (1, 3], where it grows linearly; inside the unit radius the
		  // background weight is 0.
		  if ( 1.0f < radius && radius <= BACKGROUND_BANDWIDTH )
		  {
			  return BACKGROUND_CONSTANT * radius;
		  }
		  return 0;
	  }


	  #region Kernel profily
	  /// <summary>
	  /// Epanchikov
		/// 
		/// Vyhody:
		///  pokud je y(x) = 0 pro x = infinite( v pripade, ze y(x) je spojita funkce )
		///  pak pokud v MEAN-SHIFT metode si vybereme tento typ posuny - je to ovsem diky 
		///  tomu, ze tento profil ma ohranicenou sumu skalaru
	  /// </summary>
	  /// <param name="distance"></param>
	  /// <returns></returns>
	  public static float EpanchikovKernel( float distance )
	  {
		  // Written as a negated test so that a NaN distance also returns 0.
		  if ( !( distance <= 1 ) )
			  return 0.0f;
		  // Peaks at 2/pi, about 0.637, at distance 0 and falls to 0 at distance 1.
		  return (float)( 2.0 * ( ( 1.0f - ( distance * distance ) ) / Math.PI ) );
	  }

	  /// <summary>
	  /// Gausuuv profil (Normalni profil)
	  /// </summary>
	  /// <param name="distance"></param>
	  /// <returns></returns>
	  public static float GausianKernel( float distance )
	  {
		  float exponent = -0.5f * distance * distance;
		  // Standard normal density, about 0.399 at distance 0; it never reaches 0.
		  return (float)( 1.0 / Math.Sqrt( 2 * Math.PI ) ) * (float)Math.Pow( Math.E, exponent );
	  }

	  public static float QuarticKernel( float distance )
	  {
		  // These kernels do not take the absolute value, so a negative distance below -1 is
		  // treated as inside the support.
		  if ( distance <= 1 )
		  {
			  float d = 1.0f - ( distance * distance );
			  return 0.9375f * (float)Math.Pow( d, 2 );
		  }
		  return 0;
	  }

	  public static float Triweight( float distance )
	  {
		  if ( distance <= 1 )
		  {
			  float d = 1 - ( distance * distance );
			  return 1.09375f * (float)Math.Pow( d, 3 );
		  }
		  return 0;
	  }

	  public static float TriangularKernel( float distance )
	  {
		  distance = Math.Abs(distance);
		  if ( distance <= 1 )
			  return 1 - distance;
		  return 0;
	  }

	  public static float CosineKernel( float distance )
	  {
		  if ( distance <= 1 )
		  {
			  return (float)( Math.PI / 4.0 ) * (float)Math.Cos( ( Math.PI / 2.0 ) * distance );
		  }
		  return 0;
	  }
	  #endregion
	}
}
