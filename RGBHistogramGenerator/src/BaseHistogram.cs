using System;
using System.Drawing;

namespace RGBHistogramGenerator
{
	/// <summary>
	/// Common base for RGB histograms indexed by red, green and blue bins; subclasses own the
	/// storage and decide how pixels are weighted.
	/// </summary>
	public abstract class BaseHistogram
	{
		#region Promenne

		#region Nastaveni velikosti histogramu
		private int _numberOfBinsRed;
		private int _numberOfBinsGreen;
		private int _numberOfBinsBlue;
		#endregion

		#endregion

		#region Abstraktni metody
		/// <summary>
		/// Metoda pro vypocet histogramu
		/// </summary>
		/// <param name="bmp"></param>
		/// <returns></returns>
		public abstract BaseHistogram CalculateHistogram( ref Bitmap bmp );

		/// <summary>
		/// Pomocna funkce pro rychlejsi ziskani frekvence barvy v histogramu
		/// </summary>
		/// <param name="red"></param>
		/// <param name="green"></param>
		/// <param name="blue"></param>
		/// <returns></returns>
		public abstract float GetColorFrequency( byte red, byte green, byte blue );
		/// <summary>
		/// pridani hodnoty do prislusneho binu
		/// </summary>
		/// <param name="r"></param>
		/// <param name="g"></param>
		/// <param name="b"></param>
		/// <param name="value"></param>
		public abstract void AddColorValue( byte r, byte g, byte b, float value );
		/// <summary>
		/// funkce pro normalizaci histogramu
		/// </summary>
		/// <param name="colours"></param>
		public abstract void NormaliseHistogram( float colours );
		/// <summary>
		/// funkce pro vypocet nejmensi hodnoty histogramu
		/// </summary>
		/// <returns></returns>
		public abstract float GetSmallestNonzeroEntry();
		/// <summary>
		/// funkce pro vypocet nejvetsi hodnoty histogramu
		/// </summary>
		/// <returns></returns>
		public abstract float GetLargestEntry();

		/// <summary>
		/// Exposed as System.Array so callers cast it; the comparison code expects float[,,]
		/// ordered red, green, blue.
		/// </summary>
		public abstract System.Array Histogram { get; set; }
		#endregion

		#region Vlastnosti tridy HISTOGRAM

		#region Nastaveni velikosti histogramu
		public virtual int NumberOfBinsRed
		{
			get { return _numberOfBinsRed; }
			protected set { _numberOfBinsRed = value; }
		}
		public virtual int NumberOfBinsGreen
		{
			get { return _numberOfBinsGreen; }
			protected set { _numberOfBinsGreen = value; }
		}
		public virtual int NumberOfBinsBlue
		{
			get { return _numberOfBinsBlue; }
			protected set { _numberOfBinsBlue = value; }
		}
		#endregion

		#endregion

		#region Pomocne funkce
		/// <summary>
		/// Pomocna metoda zabranujici zapisu mimo v histogramu
		/// </summary>
		/// <param name="bin"></param>
		/// <param name="max"></param>
		/// <returns></returns>
		protected static int ValidateBins( int bin, int max )
		{
			// Only the upper bound is clamped: with 3 bins, index 3 becomes 2, while a negative
			// index passes through unchanged.
			max--;
			if ( bin - max > 0 )
				return max;
			return bin;
		}
		#endregion

		#region Konstruktory
		/// <summary>
		/// Konstruktor
		/// </summary>
		public BaseHistogram( int numberOfBinsRed,
		                      int numberOfBinsGreen,
		                      int numberOfBinsBlue )
		{
			this._numberOfBinsRed = numberOfBinsRed;
			this._numberOfBinsGreen = numberOfBinsGreen;
			this._numberOfBinsBlue = numberOfBinsBlue;
		}

		/// <summary>
		/// Leaves all bin counts at 0, so any code that sizes arrays from them gets empty arrays.
		/// </summary>
		public BaseHistogram()
		{
		}
		#endregion
	}
}
