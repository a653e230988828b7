/*
 * Tests the diagnostic outputs. A numbered text report records true and tracked positions, their
 * differences and their distances. Frames from tracker iterations are saved into numbered folders,
 * and frame and back projection pairs into picture sets. Each test runs in its own temporary
 * working directory. PumpUntil runs the Windows Forms message loop so that output written later
 * can be awaited.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Diagnostic;
using RGBHistogramGenerator.Enumerations;
using Tracker;
using TrackerGraphic;
using UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObjectTracking.Tests
{
    public class DiagnosticTests : IDisposable
    {
        private readonly string _oldDirectory = Environment.CurrentDirectory;
        /// <summary>
        /// A fresh folder for each test instance, so report numbering always starts from an empty
        /// directory.
        /// </summary>
        private readonly string _directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public DiagnosticTests()
        {
            Directory.CreateDirectory(_directory);
            // Report files are written relative to the working directory as well as to Path, so
            // both point to the temporary folder.
            Environment.CurrentDirectory = _directory;
        }

        public void Dispose()
        {
            // Restores the working directory before deleting the folder, because Windows refuses
            // to delete a directory that is in use.
            Environment.CurrentDirectory = _oldDirectory;
            Directory.Delete(_directory, true);
        }

        /// <summary>
        /// Runs the message loop until the condition holds or the time is up.
        /// </summary>
        internal static bool PumpUntil(Func<bool> condition, int milliseconds)
        {
            // DoEvents lets queued window messages and marshalled callbacks run on this thread.
            // Sleeping 20 ms between checks keeps the wait from spinning the CPU.
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            // Checks once more after the loop, so a condition that became true on the last pass
            // still counts.
            return condition();
        }

        [Fact]
        public void ReportHoldsPositionsDifferencesAndDistancesAndIsNumbered()
        {
            // The first pair differs by (10-7, 5-1) = (3, 4), so its distance is 5. The second
            // pair is equal, so its differences and distance are 0.
            ObjectLocationDiagnostic diagnostic = new ObjectLocationDiagnostic { Path = _directory };
            TargetArea area = new TargetArea(new Point(0, 0), new Point(20, 10));
            diagnostic.AddPositionSet(new Point(10, 5), new Point(7, 1));
            diagnostic.AddPositionSet(new Point(4, 4), new Point(4, 4));
            diagnostic.AddEllapsedTime(12);
            diagnostic.AddIteration(3);
            diagnostic.AddTargetArea(area);

            // The first save writes 0.txt and the second writes 1.txt. The point added in between
            // gives the second report something to record.
            diagnostic.Save("SEQUENCE", area);
            diagnostic.AddPositionSet(new Point(1, 1), new Point(1, 1));
            diagnostic.Save("SECOND", area);

            string[] report = File.ReadAllLines(Path.Combine(_directory, "0.txt"));
            Assert.Equal("SEQUENCE", report[0]);
            int differences = Array.FindIndex(report, l => l.Contains("Difference (True - tracker)"));
            Assert.Equal(new[] { "3", "0" }, new[] { report[differences + 3], report[differences + 4] });
            Assert.Equal(new[] { "4", "0" }, new[] { report[differences + 7], report[differences + 8] });
            int distances = Array.FindIndex(report, l => l.Contains("DISTANCES BETWEEN LOCATIONS"));
            Assert.Equal(new[] { "5", "0" }, new[] { report[distances + 1], report[distances + 2] });
            Assert.Contains("12", report);
            Assert.Equal("SECOND", File.ReadAllLines(Path.Combine(_directory, "1.txt"))[0]);

            // With 0.txt deleted, one file is left, yet 1.txt is taken: the next report is 2.txt.
            File.Delete(Path.Combine(_directory, "0.txt"));
            diagnostic.AddPositionSet(new Point(1, 1), new Point(1, 1));
            diagnostic.Save("THIRD", area);
            Assert.Equal("SECOND", File.ReadAllLines(Path.Combine(_directory, "1.txt"))[0]);
            Assert.Equal("THIRD", File.ReadAllLines(Path.Combine(_directory, "2.txt"))[0]);
        }

        [Fact]
        public void IterationFramesAreSavedWhenFramesStop()
        {
            // Iteration frames go under this fixed root, one numbered subfolder per save,
            // regardless of the working directory.
            string root = Directory.CreateDirectory(@"C:\CameraStore\Diagnostics\").FullName;
            Bitmap first = TrackerTests.Frame(100, 80);
            MeanShift tracker = TrackerTests.Create(0, HistogramType.Unweighted, ref first,
                new AdaptiveTargetArea(new Point(100, 80), new Point(140, 120)));
            tracker.EnableDiagnosticMode = true;
            int iterations = 0;
            // Keeps the iteration count of the most recent frame, which names the last file of
            // frame 4.
            tracker.TargetFound += (sender, e) => iterations = e.MeanshiftIterations;
            for (int i = 1; i <= 3; i++)
            {
                // Each frame moves the square by (4, 2). The frame given to the constructor counts
                // as frame 1, so these frames are numbered 2 to 4.
                Bitmap frame = TrackerTests.Frame(100 + 4 * i, 80 + 2 * i);
                tracker.Tracking(ref frame);
                // Compares with a fresh copy to show that diagnostic drawing never alters the
                // frame the caller passed in.
                Bitmap clean = TrackerTests.Frame(100 + 4 * i, 80 + 2 * i);
                for (int x = 0; x < frame.Width; x++)
                    for (int y = 0; y < frame.Height; y++)
                        Assert.Equal(clean.GetPixel(x, y), frame.GetPixel(x, y));
            }

            string folder = Path.Combine(root, "1");
            // The files appear only after frames stop arriving, so the test pumps messages for up
            // to 10 s while it waits.
            Assert.True(PumpUntil(() => Directory.Exists(folder) && Directory.GetFiles(folder).Length > 0, 10000));
            Assert.True(File.Exists(Path.Combine(folder, "frame 2 iter 0.jpg")));
            Assert.True(File.Exists(Path.Combine(folder, "frame 4 iter " + (iterations - 1) + ".jpg")));
            using (Bitmap saved = new Bitmap(Path.Combine(folder, "frame 2 iter 0.jpg")))
            {
                bool marked = false;
                for (int x = 0; x < saved.Width; x++)
                    for (int y = 0; y < saved.Height; y++)
                        marked |= saved.GetPixel(x, y).G > 200 && saved.GetPixel(x, y).R > 120;
                Assert.True(marked);
            }

            // Frames that come after the save go to the next folder, without the saved ones.
            Bitmap next = TrackerTests.Frame(116, 88);
            tracker.Tracking(ref next);
            string second = Path.Combine(root, "2");
            Assert.True(PumpUntil(() => Directory.Exists(second) && Directory.GetFiles(second).Length > 0, 10000));
            // The fourth tracked frame after the constructor's frame is numbered 5, and the
            // numbering goes on across folders.
            Assert.True(File.Exists(Path.Combine(second, "frame 5 iter 0.jpg")));
            Assert.False(File.Exists(Path.Combine(second, "frame 2 iter 0.jpg")));
        }

        [Fact]
        public void ImageManagerSavesFrameAndBackProjectionPairs()
        {
            string root = Directory.CreateDirectory(@"C:\CameraStore\Picture sets\").FullName;
            // Creating folder 1 first means the new folder request must pick the next number, 2.
            Directory.CreateDirectory(Path.Combine(root, "1"));

            ImageManager.NewFolderRequest();
            ImageManager.SaveImagesSet(TrackerTests.Frame(100, 80), TrackerTests.Frame(10, 10), Size.Empty,
                new TargetArea(new Point(100, 80), new Point(140, 120)));

            // Each set is saved as a numbered frame plus the same number with "bp" for the back
            // projection.
            Assert.True(File.Exists(Path.Combine(root, "2", "1.jpg")));
            Assert.True(File.Exists(Path.Combine(root, "2", "1bp.jpg")));
        }

        [Fact]
        public void ResizeGivesA640x480Frame()
        {
            // The frame is 320x240, so the resize must scale it up to 640x480.
            Assert.Equal(new Size(640, 480), TrackerIterationDiagnostic.Resize(TrackerTests.Frame(0, 0)).Size);
        }
    }
}
