// Stand-in for the AForge.Video camera library (not served by any registry here, and these machines
// have no camera). It holds only the members FrameCapturer and DeviceDetectedForm use. Its cameras
// are the frame folders named in the environment variable CAMERA_FRAMES, separated by the system's
// path separator; each plays its numbered JPEG frames (0.jpg or 1.jpg, 2.jpg, ...) over and over.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;

namespace AForge.Video
{
    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        public Bitmap Frame { get; private set; }
    }
}

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public FilterInfo(string monikerString)
        {
            MonikerString = monikerString;
            Name = Path.GetFileName(monikerString.TrimEnd(Path.DirectorySeparatorChar));
        }

        public string Name { get; private set; }

        public string MonikerString { get; private set; }
    }

    /// <summary>
    /// The cameras of a category: for the video input category, one for each folder in CAMERA_FRAMES.
    /// </summary>
    public class FilterInfoCollection
    {
        private readonly List<FilterInfo> _filters = new List<FilterInfo>();

        public FilterInfoCollection(Guid category)
        {
            string folders = Environment.GetEnvironmentVariable("CAMERA_FRAMES");
            if (category != FilterCategory.VideoInputDevice || string.IsNullOrEmpty(folders))
            {
                return;
            }
            foreach (string folder in folders.Split(new[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                _filters.Add(new FilterInfo(folder));
            }
        }

        public int Count
        {
            get { return _filters.Count; }
        }

        public FilterInfo this[int index]
        {
            get { return _filters[index]; }
        }
    }

    /// <summary>
    /// Plays the frames of the folder named by Source on a background thread until Stop.
    /// </summary>
    public class VideoCaptureDevice
    {
        private const int DEFAULT_FRAME_RATE = 15;
        private Thread _thread;
        private volatile bool _stopRequested;

        public event NewFrameEventHandler NewFrame;

        public string Source { get; set; }

        public int DesiredFrameRate { get; set; }

        public bool IsRunning
        {
            get { return _thread != null && _thread.IsAlive; }
        }

        public void Start()
        {
            if (IsRunning)
            {
                return;
            }
            _stopRequested = false;
            _thread = new Thread(Play) { IsBackground = true };
            _thread.Start();
        }

        public void Stop()
        {
            _stopRequested = true;
        }

        private void Play()
        {
            int first = File.Exists(FramePath(0)) ? 0 : 1;
            int number = first;
            while (!_stopRequested)
            {
                if (!File.Exists(FramePath(number)))
                {
                    if (number == first)
                    {
                        return;
                    }
                    number = first;
                    continue;
                }
                using (Image image = Image.FromFile(FramePath(number++)))
                using (Bitmap frame = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb))
                {
                    using (Graphics g = Graphics.FromImage(frame))
                    {
                        g.DrawImage(image, 0, 0, image.Width, image.Height);
                    }
                    NewFrameEventHandler handler = NewFrame;
                    if (handler != null)
                    {
                        handler(this, new NewFrameEventArgs(frame));
                    }
                }
                Thread.Sleep(1000 / (DesiredFrameRate > 0 ? DesiredFrameRate : DEFAULT_FRAME_RATE));
            }
        }

        private string FramePath(int number)
        {
            return Path.Combine(Source, number + ".jpg");
        }
    }
}
