/*
 * Collects tracker frames in memory, each with the target rectangle drawn on, and writes them all
 * as JPEG files into a new numbered folder once frames stop arriving. Add numbers the frames and
 * starts the timer from the second frame on. Each tick compares the frame counter with the value
 * recorded at the previous tick. It saves and stops the timer only when no new frame has come in
 * between.
 */
using System;
using System.Collections.Generic;

using System.IO;
using TrackerGraphic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Diagnostic {
    public class TrackerIterationDiagnostic {

        private const string PATH = @"C:\CameraStore\Diagnostics\";
        private const string EXTENSION = ".jpg";
        private List<Bitmap> _framesList;
        private List<string> _names;
        private Pen _targetPen;
        private int _frameCounter;
        private int _timerCheckCounter;
        
        private Timer _checkTimer;

        public TrackerIterationDiagnostic () {
            _framesList = new List<Bitmap>();
            _names = new List<string>();
            _checkTimer = new Timer();
            // A save therefore needs at least one full two-second interval in which no new frame
            // was added.
            _checkTimer.Interval = 2000;
            _targetPen = new Pen(Color.GreenYellow,2.0f);
            _checkTimer.Tick += new EventHandler(checkTimer_Tick);
        }

        private void checkTimer_Tick(object sender, EventArgs e) {
            if (_frameCounter > _timerCheckCounter) {
                _timerCheckCounter = _frameCounter;
                return;
            }
            this.SaveResults();
            _checkTimer.Stop();
        }

        /// <summary>
        /// Draws on the caller's bitmap and returns that same object, so the stored frame is the
        /// caller's bitmap; area and its ObjectArea must be non-null.
        /// </summary>
        private Bitmap MarkTarget(Bitmap frame, TargetArea area) {
            using (Graphics gfx = Graphics.FromImage(frame))
            {
                gfx.DrawRectangle(_targetPen, area.ObjectArea.AreaRectangle);
            }
            return frame;
        }

        private string GetFrameName(int no, int iteration) {
            string name = string.Format("frame {0} iter {1}", no, iteration);
            return name;
        }

        /// <summary>
        /// Iteration 0 marks the start of a new frame, so later iterations of that frame share its
        /// number, e.g. "frame 2 iter 0", "frame 2 iter 1".
        /// </summary>
        public void Add(Bitmap frame, TargetArea area, int iteration)
        {
            if (iteration == 0)
            {
                _frameCounter++;
            }
            frame = this.MarkTarget(frame, area);
            _framesList.Add(frame);
            _names.Add(this.GetFrameName(_frameCounter,iteration));
            if (_frameCounter > 1) {
                _checkTimer.Start();    
            }
        }

        private void SaveResults()
        {
            // The new folder is named one more than the count of existing subfolders of PATH. The
            // frame counter is not reset, so numbering continues across folders.
            string[] dirNames = Directory.GetDirectories(PATH);
            string dirPath = Path.Combine(PATH, (dirNames.Length + 1).ToString());
            Directory.CreateDirectory(dirPath);
            string savePath = string.Empty;
            Bitmap current;
            for (int i = 0; i < _framesList.Count; i++)
            {
                savePath = Path.Combine(dirPath, _names[i] + EXTENSION);
                current = _framesList[i];
                current.Save(savePath, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            // Saved frames are let go, so frames that arrive after this save go to the next folder
            // alone.
            _framesList.Clear();
            _names.Clear();
        }
        /// <summary>
        /// Scales any bitmap to 640 by 480 with bicubic interpolation and then disposes the input,
        /// so the caller may use only the returned bitmap.
        /// </summary>
        public static Bitmap Resize(Bitmap bmp)
        {
            Bitmap result = new Bitmap(640, 480);
            Graphics g = Graphics.FromImage(result);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic; 
            g.DrawImage(bmp, 0, 0, result.Width, result.Height);
            bmp.Dispose();
            g.Dispose();
            return result;
        }


    }
}
