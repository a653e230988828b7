/*
 * Records per-frame tracking results in parallel lists and writes them as one plain-text report:
 * true and tracked positions, elapsed times, iteration counts and target areas. Callers add values
 * frame by frame. Save then picks a new numbered .txt file under Path and derives the difference
 * and distance lists from the two position lists. It writes every section in turn through the
 * shared StreamWriter and empties all lists for the next sequence. A report is written only when a
 * file could be prepared in the target folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using TrackerGraphic;
using System.Drawing;

namespace UI
{
    public class ObjectLocationDiagnostic
    {
        private const string DEFAULT_PATH = "c:\\TrackerDiag\\";
        /// <summary>
        /// Opened only inside SaveResults and closed at its end; every Write method depends on it
        /// being open at the time.
        /// </summary>
        private StreamWriter _streamWriter;
        /// <summary>
        /// Set by each Save call and not touched by ClearLists; when it is null the start-area
        /// section is left out.
        /// </summary>
        private TargetArea _startLocation;
        private List<Point> _truePositions;
        private List<Point> _trackersPositions;
        private List<Point> _differences;
        private List<string> _elapsedTime;
        private List<string> _iterations;
        private List<TargetArea> _areas;
        private List<double> _distances;
        private string _path;

        /// <summary>
        /// The getter falls back to DEFAULT_PATH when no path is set and creates that folder. If
        /// creation fails it stores an empty string, so the next read tries again and Save writes
        /// nothing.
        /// </summary>
        public string Path
        {
            get
            {
                if (String.IsNullOrEmpty(_path))
                {
                    _path = DEFAULT_PATH;
                    if (!Directory.Exists(DEFAULT_PATH))
                    {
                        try
                        {
                            Directory.CreateDirectory(DEFAULT_PATH);
                        }
                        catch (Exception e)
                        {
                            _path = String.Empty;
                            Trace.WriteLine(e);
                        }
                    }
                }
                return _path;
            }
            set { _path = value; }
        }


        public ObjectLocationDiagnostic()
        {
            _truePositions = new List<Point>();
            _trackersPositions = new List<Point>();
            _differences = new List<Point>();
            _elapsedTime = new List<string>();
            _iterations = new List<string>();
            _areas = new List<TargetArea>();
            _distances = new List<double>();
        }

        public void AddTruePosition(Point position)
        {
            _truePositions.Add(position);
        }

        public void AddTrackerPosition(Point position)
        {
            _trackersPositions.Add(position);
        }

        /// <summary>
        /// Adding both positions together keeps the two lists the same length, which
        /// CalculateDifferences requires.
        /// </summary>
        public void AddPositionSet(Point truePosition, Point trackerPosition)
        {
            this.AddTruePosition(truePosition);
            this.AddTrackerPosition(trackerPosition);
        }

        /// <summary>
        /// Times and iterations are kept as text, so they are written exactly as converted here.
        /// </summary>
        public void AddEllapsedTime(long milliseconds)
        {
            _elapsedTime.Add(milliseconds.ToString());
        }

        public void AddIteration(int iteration)
        {
            _iterations.Add(iteration.ToString());
        }

        public void AddTargetArea(TargetArea area)
        {
            _areas.Add(area);
        }

        /// <summary>
        /// Differences and distances are emptied too, because CalculateDifferences appends to them
        /// rather than replacing them.
        /// </summary>
        public void ClearLists()
        {
            _truePositions.Clear();
            _trackersPositions.Clear();
            _differences.Clear();
            _elapsedTime.Clear();
            _iterations.Clear();
            _areas.Clear();
            _distances.Clear();
        }

        private void SaveResults(string path, string sequence)
        {
            // Must come first. It fills the difference and distance lists written below. It throws
            // when the position lists differ in length, and then nothing is written to the file
            // PrepareFile already created and the lists are kept.
            CalculateDifferences();
            _streamWriter = new StreamWriter(path);
            _streamWriter.WriteLine(sequence);
            this.WriteStartArea();
            string truePosHead = "============== True Position =========================================";
            string trackPosHead = "============== Tracker Position ======================================";
            string differenceHead = "============== Difference (True - tracker) ===========================";
            string elapsedTimeHead = "============================ Elapsed time [milliseconds] ================";
            string iterationHead = "============== Iterations ============================================";
            string targetAreaHead = "================ Target area Size ===========================";
            string distanceHead = "================================Distances between locations =======================";
            // Section order in the report: sequence name, start area, true positions, tracker
            // positions, differences, elapsed times, iterations, distances, then area sizes.
            this.WriteData(_truePositions, truePosHead);
            this.WriteData(_trackersPositions, trackPosHead);
            this.WriteData(_differences, differenceHead);
            this.WriteNotSpecificData<string>(_elapsedTime, elapsedTimeHead);
            this.WriteNotSpecificData<string>(_iterations, iterationHead);
            this.WriteNotSpecificData<double>(_distances, distanceHead);
            this.WriteAreas(_areas, targetAreaHead);

            _streamWriter.Close();
            // Clearing after each report means the next Save covers only data added since this
            // one.
            this.ClearLists();
        }


        public void Save(string name, TargetArea startArea)
        {
            _startLocation = startArea;
            // PrepareFile returns an empty string on failure, e.g. when Path is empty, since
            // DirectoryInfo rejects an empty path; the check below then skips the report.
            string path = this.PrepareFile(this.Path);
            if (!String.IsNullOrEmpty(path))
            {
                SaveResults(path, name);
            }
        }

        /// <summary>
        /// Each point list is written as a column of all X values followed by a column of all Y
        /// values, so the n-th entries of both columns belong to the same point.
        /// </summary>
        private void WriteData(List<Point> list, string head)
        {
            _streamWriter.WriteLine(head);
            _streamWriter.WriteLine("\n ================ X - coordinates ================");
            foreach (Point point in list)
            {
                _streamWriter.WriteLine(point.X.ToString());
            }
            _streamWriter.WriteLine("\n =============== Y - coordinates =================");
            foreach (Point point in list)
            {
                _streamWriter.WriteLine(point.Y.ToString());
            }
        }

        private void WriteAreas(List<TargetArea> list, string head)
        {
            _streamWriter.WriteLine(head.ToUpper());
            _streamWriter.WriteLine("\n ================ Width ================");
            foreach (TargetArea area in list)
            {
                // Every stored area needs a non-null ObjectArea, or this loop throws while the
                // file is half written.
                _streamWriter.WriteLine(area.ObjectArea.Width.ToString());
            }
            _streamWriter.WriteLine("\n =============== Height =================");
            foreach (TargetArea area in list)
            {
                _streamWriter.WriteLine(area.ObjectArea.Height.ToString());
            }
        }

        private void WriteNotSpecificData<T>(List<T> list, string head)
        {
            _streamWriter.WriteLine("\n ================ " + head.ToUpper() + "  ================");
            foreach (T item in list)
            {
                _streamWriter.WriteLine(item.ToString());
            }
        }

        private void WriteStartArea()
        {
            if (_startLocation == null)
            {
                return;
            }
            _streamWriter.WriteLine("Target Area initializing parameters ");
            _streamWriter.WriteLine(
                String.Format("Start location X-{0}, Y-{1} ... End location X-{2}, Y-{3}, Width {4}, Height {5}  ",
                _startLocation.ObjectArea.UpperLeftCorner.X, _startLocation.ObjectArea.UpperLeftCorner.Y,
                _startLocation.ObjectArea.BottomRightCorner.X,_startLocation.ObjectArea.BottomRightCorner.Y,
                _startLocation.ObjectArea.Width,_startLocation.ObjectArea.Height));
        }

        /// <summary>
        /// Works only when both position lists hold entries; if either is empty, no differences or
        /// distances are produced and those sections are written with headings only.
        /// </summary>
        private void CalculateDifferences()
        {
            Point diff;
            double distance = 0.0;
            if (_trackersPositions.Count!=0 && _truePositions.Count!=0)
            {
                if (_trackersPositions.Count != _truePositions.Count)
                {
                    throw new IndexOutOfRangeException("nesouhlasi delky seznamu");
                }
                for (int i = 0; i < _truePositions.Count; i++)
                {
                    // The difference is true minus tracker per coordinate, e.g. true (10,20) and
                    // tracker (7,24) give (3,-4) and a distance of 5.
                    diff = this.PointDifference(_truePositions[i], _trackersPositions[i]);
                    distance = ObjectLocationDiagnostic.CalculateDistance(diff.X, diff.Y);
                    _differences.Add(diff);
                    _distances.Add(distance);
                }
            }
            
        }

        private Point PointDifference(Point p1, Point p2)
        {
            return new Point(p1.X - p2.X, p1.Y - p2.Y);
        }

        /// <summary>
        /// Euclidean length of the offset; the parameters carry the x and y differences, not a
        /// size.
        /// </summary>
        private static double CalculateDistance(int width, int height)
        {
            double distance = Math.Sqrt(Math.Pow(Math.Abs(width),2) + Math.Pow(Math.Abs(height),2) );
            return distance;
        }

        private string PrepareFile(string path)
        {
            string newFile =String.Empty;
            try
            {
                DirectoryInfo directory = new DirectoryInfo(path);
                if (!directory.Exists)
                {
                    directory.Create();
                }
                int amountOfFiles = directory.GetFiles().Length;
                // The name is the count of files already present, e.g. 2 existing files gives
                // "2.txt", or the next number not taken when an earlier report was deleted.
                // Counting starts at 0, unlike the image folders.
                newFile = System.IO.Path.Combine(path, amountOfFiles.ToString() + ".txt");
                // Steps past names already taken, e.g. with 0.txt, 1.txt and 3.txt present the
                // count 3 is taken, so 4.txt is used.
                while (File.Exists(newFile))
                {
                    newFile = System.IO.Path.Combine(path, (++amountOfFiles).ToString() + ".txt");
                }
                FileInfo file = new FileInfo(newFile);
                // The empty file is created here so the name is taken before SaveResults opens it
                // for writing.
                FileStream fileStream = file.Create();
                fileStream.Close();
                fileStream.Dispose();
                fileStream = null;
            }
            catch(Exception)
            {}
            // Any exception above is swallowed; if it happens before the name is built, the empty
            // string returned makes Save skip the report.
            return newFile;
        }


    }
}
