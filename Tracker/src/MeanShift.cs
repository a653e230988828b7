using RGBHistogramGenerator;
using RGBHistogramGenerator.Enumerations;
using System;

namespace Tracker
{

    using Diagnostic;

    using System.Diagnostics;
    using System.Drawing;
    using Enumerations;
    using TrackerGraphic;

    /// <summary>
    /// This class implements basic Meanshift tracking algorithm.
    /// The algorithm is based on two main computation: computing target and candidate histograms using bin adjustments,
    /// and the mean-shift algorithm computation where, for a model and a candidate histogram the best match is calculated.
    /// Since for a moving object the size of the area of target and candidate may vary,
    /// an adaptation mechanism is included as well: every computation the standard distribution distance of both
    /// (model and candidate histogram are calculated). If that distance is greater than the distance of previous computation,
    /// the main area is either expanded or reduced until the maximum coeffetient of match is found.
    /// 
    /// The standard fields are usually modified in the descending classes: CAMShift and CAMShiftDM implement the
    /// mean-shift algorithm diffrrently, cheanging the amounts of defualt fields and calculation methods as well.
    /// </summary>
    #region  Class MeanShift 
    public class MeanShift
    {
        #region Fields
        /// <summary>
        /// Default step handed to Extend and Reduce when the window adapts; ScaleRatio accepts only
        /// 0 to 100, and 0 turns adaptation off.
        /// </summary>
        private const int DEFAULT_SCALE_RATIO = 5;

        private int _maximumIterations;

        /// <summary>
        /// Delegate used by the TargetFound event.
        /// </summary>
        public delegate void TrackerHandler(object sender, TrackerEventArgs e);

        /// <summary>
        /// Event - fired when new target is found.
        /// </summary>
        public event TrackerHandler TargetFound;
        private RGBHistogramGenerator.HistogramGenerator _histGenerator;

        /// <summary>
        /// Area the next search starts from; Tracking writes the converged area back here so the
        /// next frame begins where this one ended.
        /// </summary>
        private TargetArea _previousArea;

        private TargetArea _currentArea;
        /// <summary>
        /// local sample variable
        /// </summary>
        protected Bitmap _sample;

        /// <summary>
        /// Last distribution distance times ten, as an integer; 0 means nothing stored yet, and
        /// DistanceAdaptation then seeds it from the current frame.
        /// </summary>
        private double _distance = 0;

        private Stopwatch _stopWatch;

        protected TrackerIterationDiagnostic _iterationDiagnostic;
        private bool _diagnosticMode = false;
        #endregion


        #region Properties

        /// <summary>
        /// Backing field for ScaleRatio, shared with the CAMShift subclasses.
        /// </summary>
        private int _ratio = DEFAULT_SCALE_RATIO;

        public double DistributionsDistance
        {
            get { return _distance; }
            protected set { _distance = value; }
        }
        public Bitmap Sample
        {
            get
            {
                return _sample;
            }
            protected set
            {
                _sample = value;
            }
        }
        public TargetArea CurrentArea
        {
            get
            {
                return _currentArea;
            }
            protected set
            {
                _currentArea = value;
            }
        }
        public TargetArea PreviousArea
        {
            get
            {
                return _previousArea;
            }
            protected set
            {
                _previousArea = value;
            }
        }
        public HistogramGenerator HistogramGenerator
        {
            get
            {
                return _histGenerator;
            }
            protected set
            {
                _histGenerator = value;
            }
        }
        public int MaximumIterations
        {
            get { return _maximumIterations; }
            protected set
            {
                _maximumIterations = value;
            }
        }
        private bool _isSimpleSizeCalculation = true;
        public Stopwatch StopWatch { get { return _stopWatch; } }
        /// <summary>
        /// Adaptation ratio is used when determining the size of correct object area
        /// during completion of mean-shift algorithm. It is used by CAMShiftDM for 
        /// starting a spatial moment computation, and additionally used
        /// in this class for return if distribution distance of a new windows has
        /// changed. It is a recomended value for adaption - but it is not the most
        /// accurate (depends on the detector).
        /// </summary>
        public int ScaleRatio
        {
            get
            {
                return _ratio;
            }
            set
            {
                // Values outside 0 to 100 throw FormatException, not ArgumentOutOfRangeException,
                // so callers must catch that type.
                if (value < 0 || value > 100)
                    throw new FormatException();
                _ratio = value;
            }
        }
        /// <summary>
        /// Returns generator type used by the class.
        /// </summary>
        public HistogramType GeneratorType
        {
            get
            {
                return _histGenerator.GeneratorType;
            }
        }

        public bool EnableDiagnosticMode
        {
            get
            {
                return _diagnosticMode;
            }
            set
            {
                _diagnosticMode = value;
            }
        }

        public bool IsSimpleSizeCalculation
        {
            get
            {
                return _isSimpleSizeCalculation;
            }
            set
            {
                _isSimpleSizeCalculation = value;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor.This object starts by performing inital calculations using passed 
        /// arguments.
        /// </summary>
        /// <param name="numberOfRedBins">Number of Hex Bins.</param>
        /// <param name="numberOfGreenBins">Number of Hex Bins</param>
        /// <param name="numberOfBlueBins">Number of Hex Bins</param>
        /// <param name="iterations">Maximum number of iterations, used when determining new target area.</param>
        /// <param name="type">Type of Histogram Generator that will be used.</param>
        /// <param name="bmp">Screen bitmap.</param>
        /// <param name="area">Current target.</param>
        public MeanShift(int numberOfRedBins, int numberOfGreenBins, int numberOfBlueBins, int iterations, HistogramType type,
                         ref Bitmap bmp, TargetArea area)
        {
            // initalize histogram generator
            _histGenerator = new HistogramGenerator(type);
            // save current and previous area
            _previousArea = area;
            // generate iamge sample area from screen bitmap
            if (type != HistogramType.Weighted)
                _sample = TargetSelection.GetImageSample(ref bmp, area);
            else
                _sample = TargetSelection.GetImageSample(ref bmp, area.SearchingArea);
            // generate histogram using the bitmap sample area
            _histGenerator.GenerateHistogram(numberOfRedBins, numberOfGreenBins, numberOfBlueBins, 
                        SourceType.Target, ref _sample, area);
            // save the maximum number of iterations
            _maximumIterations = iterations;

            // Timing runs only inside Tracking: started at entry and reset after the event, so
            // each reported time covers one frame.
            _stopWatch = new Stopwatch();
            _iterationDiagnostic = new TrackerIterationDiagnostic();
            // Records the initial frame and area with iteration 0 before any tracking runs.
            _iterationDiagnostic.Add(bmp, area, 0);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Metoda wykonuje pojedyncza procedure znalezienia obiektu.
        /// </summary>
        /// <param name="bmp">Bitmapa obrazu z kamery.</param>
        public virtual void Tracking(ref Bitmap bmp)
        {
            // Elapsed time sent with TargetFound covers histogram building, all shift iterations
            // and adaptation for this frame.
            _stopWatch.Start();

            int iterations = 0;
            // Each pass moves the window to the histogram-weighted centroid of the sampled region,
            // stopping once it no longer moves.
            for (int i = 0; i < _maximumIterations; i++)
            {
                // pobierz do badania fragment obrazu
                _sample = TargetSelection.GetImageSample(ref bmp, _previousArea);
                // generaj histogram dla tego fragmentu
                _histGenerator.GenerateHistogram(SourceType.Candidate, ref _sample);
                // Only a centroid of exactly (0,0) skips RecalculateCentroidToArea and is passed to
                // OffSet unchanged.
                Point newLocation = DistributionCalculator.GetCentroidPosition(_sample, _histGenerator.Target,
                    _histGenerator.CandidateHistogram);
                // jeżeli nie jest na qspółrzędnych 0,0
                if (newLocation.X != 0 || newLocation.Y != 0)
                {
                    // przesunięcie punktu o wektor x,y 
                    newLocation = DistributionCalculator.RecalculateCentroidToArea(newLocation,
                        _previousArea);
                }
                // Works on a copy so the previous area keeps its position for the convergence
                // check below.
                _currentArea = new AdaptiveTargetArea(_previousArea);
                _currentArea.OffSet(newLocation.X, newLocation.Y);
                // When CheckBounds returns true the move is dropped and the window stays put,
                // which the next check then treats as converged.
                if (TargetArea.CheckBounds(_currentArea, ref bmp))
                {
                    _currentArea = _previousArea;
                }
                AddIterationDiagnostic(bmp, _currentArea, i);

                // Iterations reported are 1-based.
                iterations = i + 1;
                // A matching location or the last pass ends the loop, after DistanceAdaptation.
                if (_currentArea.MatchLocations(_previousArea) || i == _maximumIterations - 1)
                {
                    // to zrób obszar adaptacyjny
                    DistanceAdaptation(ref bmp);
                    // i zakończ ten etap znajdowania położenia
                    break;
                }
                // w przeciwnym wypadku poprzednia wersja przeszukania jest taka jak obecna i
                _previousArea = _currentArea;

            }
            // Also covers the early break, where _previousArea has not yet been updated and
            // adaptation may have replaced _currentArea.
            _previousArea = _currentArea;
            OnTargetFound(new TrackerEventArgs(bmp, _currentArea, _histGenerator.CandidateHistogram, 
                _histGenerator.GetDistributionDistance(), iterations, _stopWatch.ElapsedMilliseconds));
            
            // Reset after the event, so handlers see a running stopwatch whose count still holds
            // this frame's time.
            _stopWatch.Reset();
        }
        /// <summary>
        /// Metoda przeprowadza proces adaptacji obszaru
        /// </summary>
        /// <param name="bmp"></param>
        protected void DistanceAdaptation(ref Bitmap bmp)
        {
            // A ratio of 0 would make Extend and Reduce do nothing, so the histogram work is
            // skipped.
            if (_ratio == 0) return; // no need to compute anything, since no adaptation is to be made
            // Scaled by ten and truncated, so changes under 0.1 do not register; e.g. 0.37 becomes
            // 3.
            int computedDistance = (int)(_histGenerator.GetDistributionDistance() * 10);
            AdaptiveTargetArea area = new AdaptiveTargetArea(_currentArea);
            // match histograms from current histogram generator
            float bhattacharyyaCoefficient = (float)_histGenerator.MatchHistograms();
            // The first call, or any distance that truncates to 0, resets the baseline so the
            // ratios below compare against this frame.
            if (_distance == 0) _distance = computedDistance;
            // A larger distance shrinks the window only if the smaller window's match coefficient
            // is at least as good; if _distance is still 0 here, the division is double and yields
            // NaN or infinity rather than throwing.
            if (computedDistance / _distance > 1 && UsefulAdaptation(ref bmp, bhattacharyyaCoefficient, AdaptationType.Reduce))
            {
                _distance = computedDistance;
                area.Reduce(_ratio);
                _currentArea = area;
            }
            // Evaluated after a possible reduction has already set _distance to computedDistance,
            // which makes this ratio exactly 1, so both branches never run in one call.
            if (computedDistance / _distance < 1)
            {
                _distance = computedDistance;
                area.Extend(_ratio);
                _currentArea = area;
            }
        }

        /// <summary>
        /// metoda przeprowadza wstępną adaptację
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="bCoeft"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool UsefulAdaptation(ref Bitmap bmp, float bCoeft, AdaptationType type)
        {
            // Tries the resized window on a copy; _currentArea is left alone so the caller decides
            // whether to apply it.
            AdaptiveTargetArea area = new AdaptiveTargetArea(_currentArea);

            if (type == AdaptationType.Expand)
                area.Extend(_ratio);
            else
                area.Reduce(_ratio);

            Bitmap imageSample = TargetSelection.GetImageSample(ref bmp, area);
            // Regenerates the candidate histogram for the trial window, replacing the one that the
            // TargetFound event later reports.
            _histGenerator.GenerateHistogram(SourceType.Candidate, ref imageSample);

            float bhattacharyyaCoefficient = (float)_histGenerator.MatchHistograms();

            // Ties count as useful, so an equal match still allows the resize.
            return bhattacharyyaCoefficient >= bCoeft;
        }

        #endregion


        /// <summary>
        /// In diagnostic mode, hands the iteration's area to the iteration diagnostic with a copy of
        /// the frame, since the diagnostic draws on what it gets.
        /// </summary>
        protected void AddIterationDiagnostic(Bitmap bmp, TargetArea area, int iteration)
        {
            if (_diagnosticMode)
                _iterationDiagnostic.Add(new Bitmap(bmp), area, iteration);
        }

        #region  TargetFound event handler

        /// <summary>
        /// Method invokes all the methods added to TargetFound event.
        /// </summary>
        /// <param name="eventArgs">Event arguments.</param>
        protected void OnTargetFound(TrackerEventArgs eventArgs)
        {
            // Checked for null because raising an event with no subscribers would throw.
            if (TargetFound != null)
                TargetFound(this, eventArgs);
        }
        #endregion
    }
    #endregion
    #region Class CAMShiftDM
    /// <summary>
    /// This class implements basic Meanshift tracking algorithm.
    /// the chosen area becomes the main search area, when it is computed.
    /// </summary>
    public class CAMShiftDM : MeanShift
    {
        protected DistributionData data;
        protected Bitmap _backProjection;
        protected Point _searchingAreaLocation;
        public CAMShiftDM(int numberOfRedBins, int numberOfGreenBins, int numberOfBlueBins, int iterations,
                          HistogramType type, ref Bitmap bmp, TargetArea area)
            : base(numberOfRedBins, numberOfGreenBins, numberOfBlueBins, iterations, type, ref bmp, area)
        {
        }
        public override void Tracking(ref Bitmap bmp)
        {
            StopWatch.Start();

            Point location;
            int iterations = 0;

            // The back projection is built once per frame from the whole image; every iteration
            // below only samples it.
            HistogramGenerator.GenerateHistogram(SourceType.WholeImage, ref bmp);
            _backProjection = BackProjection.GetBackProjectionImage(ref bmp, HistogramGenerator.Target,
                HistogramGenerator.WholeImage);

            for (int i = 0; i < MaximumIterations; i++)
            {
                _sample = TargetSelection.GetImageSample(ref _backProjection, PreviousArea);
                // data keeps the statistics of the last iteration and later sets the window size,
                // so it must be assigned before the adaptation block runs.
                data = DistributionCalculator.GetDistributionInformations(_sample);

                location = DistributionCalculator.RecalculateCentroidToArea(data.CentroidPosition, PreviousArea);
                CurrentArea = new AdaptiveTargetArea(PreviousArea);
                CurrentArea.OffSet(location.X, location.Y);

                if (TargetArea.CheckBounds(CurrentArea, ref bmp))
                {
                    CurrentArea = PreviousArea;
                }
                AddIterationDiagnostic(bmp, CurrentArea, i);

                // Convergence is judged by the center only.
                if (CurrentArea.Center.Equals(PreviousArea.Center) || i == MaximumIterations - 1)
                {
                    iterations = i + 1;
                    break;
                }

                PreviousArea = CurrentArea;
            }
            PreviousArea = CurrentArea;

            // Only adaptive areas can be resized; the size comes from the final iteration's
            // distribution.
            if (CurrentArea is IAdaptiveArea)
            {
                if (IsSimpleSizeCalculation)
                    (CurrentArea as IAdaptiveArea).AdaptObjectArea(data.Size);
                else
                    (CurrentArea as IAdaptiveArea).AdaptObjectArea(data.DistributionSize);
            }
            // Weighted generators sample the searching area instead of the object area,
            // matching the constructor.
            if (HistogramGenerator.GeneratorType != HistogramType.Weighted)
                _sample = TargetSelection.GetImageSample(ref bmp, PreviousArea);
            else
                _sample = TargetSelection.GetImageSample(ref bmp, PreviousArea.SearchingArea);

            // Rebuilds the histogram from the resized area in the current frame, so the model
            // follows changes in appearance.
            HistogramGenerator.GenerateHistogram(SourceType.Target, ref _sample, PreviousArea);
            // CAMShift events always carry 0 for BatacharyyCoef and null for data and sample.
            OnTargetFound(new CAMShiftEventArgs(bmp, _backProjection, null, CurrentArea,
                HistogramGenerator.CandidateHistogram, iterations, StopWatch.ElapsedMilliseconds, null));
            StopWatch.Reset();
        }
        /// <summary>
        /// Metoda dokonuje porówniania pomiędzy dwoma obszarami.
        /// </summary>
        /// <param name="area1">Docelowy obszar</param>
        /// <param name="area2">Obecny obszar.</param>
        /// <returns></returns>
        private bool CheckAreas(TargetArea area1, TargetArea area2)
        {
            // Widths or heights that differ by at most one pixel count as matching.
            int difWidth = area1.ObjectArea.Width - area2.ObjectArea.Width,
                difHeight = area1.ObjectArea.Height - area2.ObjectArea.Height;
            difWidth = (difWidth < 0) ? difWidth * -1 : difWidth;
            difHeight = (difHeight < 0) ? difHeight * -1 : difHeight;
            return (difWidth == 0 && difHeight == 0
                || difWidth < 2 && difHeight < 2);
        }
    }
    #endregion

    #region Class CAMShift
    /// <summary>
    /// This class implements basic Meanshift tracking algorithm.
    /// the chosen area becomes the main search area, when it is computed.
    /// </summary>
    public class CAMShift : CAMShiftDM
    {
        public CAMShift(int numberOfRedBins, int numberOfGreenBins, int numberOfBlueBins, int iterations,
                        HistogramType type, ref Bitmap bmp, TargetArea area)
            : base(numberOfRedBins, numberOfGreenBins, numberOfBlueBins, iterations, type, ref bmp, area)
        {
        }

        public override void Tracking(ref Bitmap bmp)
        {
            StopWatch.Start();

            Point location;
            int iterations = 0;
            _sample = bmp;
            HistogramGenerator.GenerateHistogram(SourceType.WholeImage, ref _sample);
            _backProjection = BackProjection.GetBackProjectionImage(ref _sample, HistogramGenerator.Target,
                HistogramGenerator.WholeImage);

            // The search offset is fixed once per frame, before the loop moves PreviousArea.
            _searchingAreaLocation = PreviousArea.SearchingArea.AreaRectangle.Location;

            _sample = TargetSelection.GetImageSample(ref _backProjection, PreviousArea, ref bmp);
            for (int i = 0; i < MaximumIterations; i++)
            {
                _sample = TargetSelection.GetImageSample(ref _backProjection, _searchingAreaLocation, PreviousArea,
                    ref bmp);
                data = DistributionCalculator.GetDistributionInformations(_sample);

                location = DistributionCalculator.RecalculateCentroidToArea(data.CentroidPosition, PreviousArea);
                CurrentArea = new AdaptiveTargetArea(PreviousArea);
                CurrentArea.OffSet(location.X, location.Y);

                if (TargetArea.CheckBounds(CurrentArea, ref bmp))
                {
                    CurrentArea = PreviousArea;
                }
                AddIterationDiagnostic(bmp, CurrentArea, i);

                if (CurrentArea.Center.Equals(PreviousArea.Center) ||
                    i == MaximumIterations - 1)
                {
                    iterations = i + 1;
                    break;
                }

                PreviousArea = CurrentArea;
            }

            if (CurrentArea is IAdaptiveArea)
            {
                if (IsSimpleSizeCalculation)
                    (CurrentArea as IAdaptiveArea).AdaptObjectArea(data.Size);
                else
                    (CurrentArea as IAdaptiveArea).AdaptObjectArea(data.DistributionSize);
            }
            PreviousArea = CurrentArea;
            OnTargetFound(new CAMShiftEventArgs(bmp, _backProjection, null, CurrentArea,
                HistogramGenerator.CandidateHistogram, iterations, StopWatch.ElapsedMilliseconds, null));
            StopWatch.Reset();
        }
    }
    #endregion
}
