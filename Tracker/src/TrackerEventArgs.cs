/*
 * Carries the outcome of one tracking pass to TargetFound handlers: the frame, the area found, the
 * candidate histogram, a distance value, the iteration count and the elapsed time. Every value is
 * set once in a constructor and exposed read-only. CAMShiftEventArgs adds the back-projection
 * image, distribution data and sample bitmap, and fixes the base distance value at 0.
 */
using RGBHistogramGenerator;
using System;

namespace Tracker
{
    using System.Drawing;
    using TrackerGraphic;

    /// <summary>
    /// Arguments of the TargetFound event.
    /// </summary>
    public class TrackerEventArgs : EventArgs
    {
        private TargetArea _targetArea;
        private BaseHistogram _candidateHistogram;
        /// <summary>
        /// MeanShift.Tracking fills this with the generator's GetDistributionDistance result, not
        /// with a match coefficient.
        /// </summary>
        private double _batacharyyCoef;
        /// <summary>
        /// Counted from 1, so it stays 0 only when the tracker's loop never runs because
        /// MaximumIterations is 0 or less.
        /// </summary>
        private int _meanshiftIterations;
        private Bitmap _calculatedBitmap;
        /// <summary>
        /// Milliseconds taken from the tracker's Stopwatch before it is reset.
        /// </summary>
        private long _computationTime;

        public TargetArea TargetArea
        {
            get { return _targetArea; }
        }
        public BaseHistogram CandidateHistogram
        {
            get { return _candidateHistogram; }
        }
        public double BatacharyyCoef
        {
            get { return _batacharyyCoef; }
        }
        public int MeanshiftIterations
        {
            get { return _meanshiftIterations; }
        }
        public Bitmap CalculatedBitmap
        {
            get { return _calculatedBitmap; }
        }
        public long ComputationTime
        {
            get { return _computationTime; }
        }

        public TrackerEventArgs(Bitmap calculatedBitmap, TargetArea targetArea, BaseHistogram candidateHistogram,
                                double batacharyyCoef, int meanshiftIteration, long time)
        {
            _targetArea = targetArea;
            _candidateHistogram = candidateHistogram;
            _batacharyyCoef = batacharyyCoef;
            _meanshiftIterations = meanshiftIteration;
            _calculatedBitmap = calculatedBitmap;
            _computationTime = time;
        }
    }

    /// <summary>
    /// Arguments of the TargetFound event raised by the CAMShift trackers.
    /// </summary>
    public class CAMShiftEventArgs : TrackerEventArgs
    {
        private Bitmap _backProjection;
        /// <summary>
        /// Both CAMShift trackers pass null here and for the sample.
        /// </summary>
        private DistributionData _data;
        private Bitmap _sample;

        public Bitmap BackProjection
        {
            get { return _backProjection; }
        }
        public DistributionData Data
        {
            get { return _data; }
        }
        public Bitmap Sample
        {
            get { return _sample; }
        }

        /// <summary>
        /// The base coefficient is always 0, so BatacharyyCoef holds no measurement for CAMShift
        /// results.
        /// </summary>
        public CAMShiftEventArgs(Bitmap calculatedBitmap, Bitmap backProjection, DistributionData data, TargetArea area,
                                 BaseHistogram candidateHist, int iterations, long duration, Bitmap sample)
            : base(calculatedBitmap, area, candidateHist, 0d, iterations, duration)
        {
            _backProjection = backProjection;
            _data = data;
            _sample = sample;
        }
    }
}
