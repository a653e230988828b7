using System;
using System.Drawing;
using System.Windows.Forms;
using AForge.Video;
using AForge.Video.DirectShow;
using System.Threading;

namespace UI
{
    /// <summary>
    /// Class that wraps those internal logic concerning image frame
    /// retrieval from device and then invokes client events. 
    /// This class has been made as singleton
    /// </summary>
    public sealed class FrameCapturer : IDisposable
    {
        #region Fields

        /// <summary>
        /// singleton instance of this class
        /// </summary>
        private static FrameCapturer _frameCapturer;

        /// <summary>
        /// Video capture device
        /// </summary>
        private VideoCaptureDevice _vcDevice;

        /// <summary>
        /// Collection of valid devices connected to machine
        /// </summary>
        private FilterInfoCollection _filterCollection;

        /// <summary>
        /// timer that detects any available devices connected
        /// </summary>
        private System.Windows.Forms.Timer _camDetector;

        /// <summary>
        /// to hold the number og devices available in the last scan
        /// </summary>
        private int _devicesCount;

        /// <summary>
        /// size of each captured frame
        /// </summary>
        private Size _frameSize;

        /// <summary>
        /// a value indicating whether the default resolution has been selected
        /// </summary>
        private static bool _isDefaultResolutionSelected;
        #endregion

        #region Events

        /// <summary>
        /// Frame captured event handler. will be triggered if a frame has been captured
        /// from the device
        /// </summary>
        public event FrameCaptureEventHandler FrameCaptured;

        /// <summary>
        /// device found event handler. will be triggered if a device has been connected to
        /// machine
        /// </summary>
        public event EventHandler DeviceFound;

        #endregion

        #region Properties

        /// <summary>
        /// Get the current connected verified video capture device
        /// </summary>
        public VideoCaptureDevice VideoCaptureDevices
        {
            get { return _vcDevice; }
        }

        /// <summary>
        /// Get the current connected verified devices
        /// </summary>
        public FilterInfoCollection FilterInfoCollection
        {
            get { return _filterCollection; }
        }

        /// <summary>
        /// Check if the device is currently working or running
        /// </summary>
        public bool IsRunning
        {
            // The constructor always assigns _vcDevice, so this never dereferences null.
            get { return _vcDevice.IsRunning; }
        }

        /// <summary>
        /// Check if a device has been selected
        /// </summary>
        public bool IsDeviceSet
        {
            // A source counts as set only when the moniker string is neither null nor empty.
            get { return (!string.IsNullOrEmpty(_vcDevice.Source)); }
        }

        /// <summary>
        /// Get the size of captured frame, after changing this, the device will
        /// be resetted and captured frame's size will be changed
        /// </summary>
        public Size FrameSize
        {
            get { return _frameSize; }
            set
            {
                // Changing the size does not touch the device itself; it only restarts the
                // detector scan.
                _frameSize = value;

                // wait some deviecs that requires time to reset its resolution
                Reset();
            }
        }

        /// <summary>
        /// Get or set a value indicating whether the default 320x240 image resolution has selected.
        /// if false 640x480 image resolution will be selected
        /// </summary>
        public static bool IsDefaultResolutionSelected
        {
            get { return _isDefaultResolutionSelected; }
            set { _isDefaultResolutionSelected = value; }
        }

        #endregion

        #region Ctors

        /// <summary>
        /// Creates new instance of this class, initializes member variables
        /// and begin scanning and detecting devices
        /// </summary>
        public FrameCapturer()
        {
            // The device is created without a source; SetDevice must assign one before Start does
            // anything.
            _vcDevice = new VideoCaptureDevice();
            _filterCollection = new FilterInfoCollection(FilterCategory.VideoInputDevice);

            _vcDevice.NewFrame += new NewFrameEventHandler(vcDevice_NewFrame);

            _camDetector = new System.Windows.Forms.Timer();
            // The collection of devices is rescanned once per second on the UI thread.
            _camDetector.Interval = 1000; // 1 second
            _camDetector.Tick += new EventHandler(camDetector_Tick);

            // A count of 0 makes the first tick raise DeviceFound whenever any device is present.
            Reset();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reset device counter and re-scan any devices connected
        /// </summary>
        private void Reset()
        {
            // Zeroing the count forces the next tick to report the current devices again, unless
            // none are connected. The tick handler is attached again in case Stop detached it.
            _devicesCount = 0;
            _camDetector.Tick -= new EventHandler(camDetector_Tick);
            _camDetector.Tick += new EventHandler(camDetector_Tick);
            _camDetector.Start();
        }

        /// <summary>
        /// Scan and detect newly connected device to machine.
        /// invokes the DeviceFound event if a new device is found
        /// </summary>
        private void camDetector_Tick(object sender, EventArgs e)
        {
            _filterCollection = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            // Only a change in the number of devices is detected; swapping one device for another
            // goes unnoticed.
            if (_filterCollection.Count != _devicesCount)
            {
                _devicesCount = _filterCollection.Count;
                OnDeviceFound(new DevicesEventArgs(_filterCollection));
            }
            else
            {
                // If no devices remain while streaming continues, the current camera is treated as
                // unplugged.
                if (_filterCollection.Count == 0 && IsRunning)
                {
                    // current device has been disconnected
                    Stop();
                }
            }
        }

        /// <summary>
        /// Fired whenever a frame has retrieved from device. the invokes the FrameCaptured event
        /// </summary>
        private void vcDevice_NewFrame(object sender, NewFrameEventArgs eventArgs)
        {
            // This runs on the capture thread, so handlers that touch forms must marshal to the UI
            // thread.
            OnFrameCaptured(eventArgs);
        }

        /// <summary>
        /// Get unique instance of this class
        /// </summary>
        public static FrameCapturer GetInstance()
        {
            if (_frameCapturer == null)
            {
                _frameCapturer = new FrameCapturer();
            }

            // Every caller of GetInstance triggers a rescan, so each subscriber soon gets a
            // DeviceFound event.
            _frameCapturer.Reset();
            return _frameCapturer;
        }

        /// <summary>
        /// Set index of the device that this object should bound to
        /// </summary>
        public void SetDevice(int index)
        {
            // Indexes past the end are ignored and the source stays as it was.
            if (index <= _filterCollection.Count - 1)
            {
                _vcDevice.Source = _filterCollection[index].MonikerString;
            }
        }


        /// <summary>
        /// Raise the FrameCaptured event
        /// </summary>
        private void OnFrameCaptured(NewFrameEventArgs e)
        {
            // copy new frame
            Bitmap bmp = e.Frame.Clone() as Bitmap;

            // Frames are scaled to 320x240 or 640x480 when their size differs; for example, a
            // 1280x720 frame becomes 640x480 without keeping its aspect ratio. The copy that the
            // thumbnail replaces is released.
            if (IsDefaultResolutionSelected)
            {
                // check frame size, and retrieve thumbnail of suitable size
                if (e.Frame.Width != 320 || e.Frame.Height != 240)
                {
                    bmp.Dispose();
                    bmp = e.Frame.GetThumbnailImage(320, 240, null, IntPtr.Zero) as Bitmap;
                }
            }
            else
            {
                // check frame size, and retrieve thumbnail of suitable size
                if (e.Frame.Width != 640 || e.Frame.Height != 480)
                {
                    bmp.Dispose();
                    bmp = e.Frame.GetThumbnailImage(640, 480, null, IntPtr.Zero) as Bitmap;
                }
            }

            // raise the event
            if (FrameCaptured != null)
                FrameCaptured(this, bmp);

        }

        
        /// <summary>
        /// Raise the DeviceFound event
        /// </summary>
        private void OnDeviceFound(EventArgs e)
        {
            if (DeviceFound != null)
                DeviceFound(this, e);
        }

        /// <summary>
        /// Start streaming
        /// </summary>
        public void Start()
        {
            // start capturing from the device; the frame handler is attached again in case Stop
            // detached it
            _vcDevice.NewFrame -= new NewFrameEventHandler(vcDevice_NewFrame);
            _vcDevice.NewFrame += new NewFrameEventHandler(vcDevice_NewFrame);

            if (!_vcDevice.IsRunning && _vcDevice.Source != null)
                _vcDevice.Start();
        }

        /// <summary>
        /// Stop any operation
        /// </summary>
        public void Stop()
        {
            // stop animations and scanning
            if (_vcDevice.IsRunning)
            {
                // stop tracking for new devices connected
                _camDetector.Stop();
                // The handlers are detached here; Start and Reset attach them again.
                _camDetector.Tick -= new EventHandler(camDetector_Tick);

                _vcDevice.NewFrame -= new NewFrameEventHandler(vcDevice_NewFrame);

                // again, stop device
                ThreadPool.QueueUserWorkItem((object s) =>
                    {
                        try
                        {
                            // Stopping runs on a pool thread so the UI thread does not block while
                            // the device shuts down, and any exception is discarded.
                            _vcDevice.Stop();
                        }
                        catch (Exception) { }
                    });

            }
        }

        /// <summary>
        /// Chnage resolution of retrived frame
        /// </summary>
        /// <param name="defaultMode">if true Sets image resolution to 320*240</param>
        public void ChangeResolution(bool defaultMode)
        {
            // Warning : This request may lead device to reset
            IsDefaultResolutionSelected = defaultMode;
        }

        /// <summary>
        /// Change the frame rate of bounded device, higher frame rate leads into more smooth animation
        /// </summary>
        public void ChangeFrameRate(int rate)
        {
            // The rate is a request that takes effect the next time the device starts.
            _vcDevice.DesiredFrameRate = rate;
        }

        /// <summary>
        /// Implements IDisposable
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region Special delegates

        /// <summary>
        /// a delegate that declares the FrameCapture callback 
        /// </summary>
        public delegate void FrameCaptureEventHandler(object sender, Bitmap e);

        #endregion
    }
}
