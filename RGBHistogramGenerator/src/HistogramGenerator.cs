/*
 * Creates colour histograms in three roles and compares them. GenerateHistogram builds a target,
 * candidate or whole-image histogram from a bitmap and keeps the newest of each in a field. Only
 * the target's kind follows the HistogramType given at construction; candidate and whole-image
 * histograms are always unweighted. The overloads without bin counts copy the counts from the
 * stored target, so a target has to be generated first. MatchHistograms scores a candidate against
 * the stored target with the Bhattacharyya coefficient, and GetDistributionDistance turns that
 * score into a distance.
 */
using System;
using RGBHistogramGenerator.Enumerations;
using System.Drawing;
using TrackerGraphic;

namespace RGBHistogramGenerator
{
	/// <summary>
	/// Trida pro generovani histogramu
	/// </summary>
	public class HistogramGenerator
	{
		private BaseHistogram _targetHistogram;
		private HistogramType _generatorType;

		private BaseHistogram _candidateHistogram;

		//pouzit pro datovy obsah cele bitmapy
		private BaseHistogram _wholeImageHistogram;

		#region Properties
		public BaseHistogram CandidateHistogram
		{
			get { return _candidateHistogram; }
		}
	
		public BaseHistogram Target
		{
			get { return _targetHistogram; }
		}

		public  HistogramType GeneratorType
		{
			get { return _generatorType; }
		}

		public BaseHistogram WholeImage
		{
			get { return _wholeImageHistogram; }
		}
		#endregion

		public HistogramGenerator( HistogramType type )
		{
			_generatorType = type;
		}

		#region HistogramGeneration1
		public BaseHistogram GenerateHistogram( int NumberOfRedBins,
																						int NumberOfGreenBins,
																						int NumberOfBlueBins,
																						SourceType type,
																						ref Bitmap bmp,
																						TargetArea area )
		{
			// Counts below 1 are rejected here, before any histogram is allocated.
			if ( NumberOfRedBins < 1 || NumberOfGreenBins < 1 || NumberOfBlueBins < 1 )
				throw new System.FormatException( "Rozmery histogramu musí nabývat hodnot větších než 1." );

			// Any SourceType other than Target or Candidate builds the whole-image histogram.
			switch ( type )
			{
				case SourceType.Target:
					GenerateTarget( NumberOfRedBins, NumberOfGreenBins, NumberOfBlueBins, ref bmp, area );
					return _targetHistogram;
				case SourceType.Candidate:
					GenerateCandidates( NumberOfRedBins, NumberOfGreenBins, NumberOfBlueBins, ref bmp );
					return _candidateHistogram;
				default:
					GenerateWholeImage( NumberOfRedBins, NumberOfGreenBins, NumberOfBlueBins, ref bmp );
					return _wholeImageHistogram;
			}
		}
		#endregion

		public BaseHistogram GenerateHistogram( SourceType type, ref Bitmap bmp , TargetArea area )
		{
			// Reads the bin counts from _targetHistogram, which is null until a target has been
			// generated; before that, this call throws NullReferenceException.
			return GenerateHistogram( this._targetHistogram.NumberOfBinsRed, 
				this._targetHistogram.NumberOfBinsGreen, 
				this._targetHistogram.NumberOfBinsBlue, 
				type, 
				ref bmp,
				area );
		}

		public BaseHistogram GenerateHistogram( SourceType type, ref Bitmap bmp )
		{
			return GenerateHistogram( this._targetHistogram.NumberOfBinsRed, 
				this._targetHistogram.NumberOfBinsGreen, 
				this._targetHistogram.NumberOfBinsBlue,
				type, 
				ref bmp, 
				null);
		}

		/// <summary>
		/// Returns false when the stored target has a zero bin count in any channel. It needs a
		/// target to exist.
		/// </summary>
		private bool CheckBinSettings()
		{
			if ( _targetHistogram.NumberOfBinsRed == 0 ||
					 _targetHistogram.NumberOfBinsGreen == 0 ||
					 _targetHistogram.NumberOfBinsBlue == 0 )
				return false;
			return true;
		}

		#region GenerateCandidatesMethod
		private void GenerateCandidates( int NumberOfRedBins,
																			 int NumberOfGreenBins,
																			 int NumberOfBlueBins,
																			 ref Bitmap bmp )
		{
			HistogramUnweighted candidate = new HistogramUnweighted( NumberOfRedBins,
																															 NumberOfGreenBins,
																															 NumberOfBlueBins );
			candidate.CalculateHistogram( ref bmp );
			_candidateHistogram = candidate;
		}
		#endregion

		#region GenerateTargetMethod
		private void GenerateTarget( int NumberOfRedBins,
																	 int NumberOfGreenBins,
																	 int NumberOfBlueBins,
																	 ref Bitmap bmp, TargetArea area )
		{
			switch ( _generatorType )
			{
				case HistogramType.Unweighted:
					HistogramUnweighted histogram = new HistogramUnweighted( NumberOfRedBins,
																															 NumberOfGreenBins,
																															 NumberOfBlueBins );
					histogram.CalculateHistogram( ref bmp );
					_targetHistogram = histogram;
					break;
				case HistogramType.KernelBased:
					HistogramKernelBased khistogram = new HistogramKernelBased( NumberOfRedBins,
																																			NumberOfGreenBins,
																																			NumberOfBlueBins );
					khistogram.CalculateHistogram( ref bmp );
					_targetHistogram = khistogram;
					break;
				case HistogramType.Weighted:
					// Without an area, no weighted histogram is built and _targetHistogram keeps
					// its previous value. GenerateHistogram then returns that value, which may be
					// null.
					if ( area != null )
					{
						HistogramWeighted histogramWeighted = new HistogramWeighted( NumberOfRedBins,
																																				NumberOfGreenBins,
																																				NumberOfBlueBins,
																																				area,
																																				new KernelProfileCalculation( KernelProfilesLibrary.EpanchikovKernel ),
																																				new KernelProfileCalculation( KernelProfilesLibrary.EpanchikovKernel ) );
						histogramWeighted.CalculateHistogram( ref bmp );
						_targetHistogram = histogramWeighted;
					}
					break;
				default:
					throw new System.NullReferenceException( "Neznamy typ histogramu" );
			}
		}
		#endregion

		private void GenerateWholeImage( int NumberOfRedBins,
																			 int NumberOfGreenBins,
																			 int NumberOfBlueBins,
																			 ref Bitmap bmp )
		{
			HistogramUnweighted histogram = new HistogramUnweighted( NumberOfRedBins,
																															 NumberOfGreenBins,
																															 NumberOfBlueBins );
			histogram.CalculateHistogram( ref bmp );
			_wholeImageHistogram = histogram;
		}

		#region Bhattacharyya
		/// <summary>
		/// metoda pro vypocet hodnoty Bhattacharyya koeficientu
		/// </summary>
		/// <param name="target"></param>
		/// <param name="candidate"></param>
		/// <returns></returns>
		static double BhattacharyyaCoefficient3D( BaseHistogram target, BaseHistogram candidate )
		{
			// The as casts give null for arrays of other shapes. BhattacharyyaCoefficient checks
			// only the target, so the candidate has to be float[,,] as well.
			float[ , , ] targetHist = target.Histogram as float[ , , ];
			float[ , , ] candidateHist = candidate.Histogram as float[ , , ];

			double result = 0;
			// The loops use the target's bin counts, so the candidate needs at least as many bins
			// in every channel to keep the indices in range.
			for ( int bb = 0; bb < target.NumberOfBinsBlue; bb++ )
			{
				for ( int gb = 0; gb < target.NumberOfBinsGreen; gb++ )
				{
					for ( int rb = 0; rb < target.NumberOfBinsRed; rb++ )
					{
						// Sums √(p·q) per bin. For normalised histograms this is 1 when they are
						// equal and 0 when no bin is non-zero in both. For example, two bins (0.5,
						// 0.5) against (1, 0) give √0.5 ≈ 0.707.
						result += Math.Sqrt( targetHist[ rb, gb, bb ] * candidateHist[ rb, gb, bb ] );
					}
				}
			}
			return result;
		}

		public static double BhattacharyyaCoefficient( BaseHistogram target, BaseHistogram candidate )
		{
			// A target whose array is not float[,,] scores 0, the same as no overlap.
			if ( target.Histogram is float[ , , ] )
			{
				return BhattacharyyaCoefficient3D( target, candidate );
			}
			return 0.0;
		}

		/// <summary>
		/// vypocet hodnoty Bhattacharyya koeficientu s pomoci puvodniho histogramu
		/// </summary>
		/// <param name="candidate"></param>
		/// <returns></returns>
		public double MatchHistograms( BaseHistogram candidate )
		{
			return BhattacharyyaCoefficient( this._targetHistogram, candidate );
		}

		public double MatchHistograms()
		{
			// Uses the candidate from the last GenerateHistogram call made with
			// SourceType.Candidate.
			return MatchHistograms( _candidateHistogram );
		}


		/// <summary>
		/// funkce pro vypocet vzdalenosti dvou rozlozeni podle formule Euclid-based-distance pro HIST
		/// </summary>
		/// <returns></returns>
		public double GetDistributionDistance()
		{
			// The distance is √(1 − coefficient): a coefficient of 1 gives 0, 0.707 gives about
			// 0.54, and 0 gives 1.
			return Math.Sqrt( 1.0 - MatchHistograms() );
		}
		#endregion
	}
}
