/*
 * Runs colour-histogram object tracking on a folder of numbered JPEG frames or on a live camera
 * stream, and shows the result. The user opens a folder or switches to the live tab, then drags a
 * rectangle on the picture box. TargetSelection reports that rectangle to
 * selection_OnTargetSelected, which builds an AdaptiveTargetArea and creates a MeanShift, CAMShift
 * or CAMShiftDM tracker from the menu choice, bin counts and histogram type. On each tick, a
 * Windows Forms timer calls SendImageToAnalyze, which hands the next numbered file or the next
 * buffered camera frame to Tracking. The tracker's TargetFound event draws the result, logs a line
 * and, in diagnostic mode, records measurements. btnStart.Tag holds the play state that Start and
 * Stop switch, and settings are loaded in the constructor and saved on closing.
 */
using RGBHistogramGenerator.Enumerations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Tracker;
using TrackerGraphic;
using UI;
using UI.Buffer;
using UI.Properties;
using Timer = System.Windows.Forms.Timer;
namespace RGBHistogramGenerator
{   
    ///<summary>
    /// MEANSHIFT & CAMSHIFT FORM
    ///</summary>
    public partial class ObjectTrackingForm : Form
    {
        /// <summary>
        /// Save every frame to hard drive?
        /// </summary>
        private const bool SAVE_IMAGES = false;

        private const int PEN_WIDTH = 2;        

        /// <summary>
        /// Interval of timer to send frame
        /// </summary>
        private const int TIMER_INTERVAL = 25;

        private const int NUMBER_OF_FRAMES = Int32.MaxValue;
        /// <summary>
        /// Default number of histogram bins per colour channel. These seed the bin fields and fill
        /// any bin text box that is still empty after settings are loaded.
        /// </summary>
        private const int R = 6;
        private const int G = 6;
        private const int B = 6;
        /// <summary>
        /// Captions that btnStart.Text switches between; Start shows STOP and Stop shows START.
        /// </summary>
        private const string START = "Start";
        private const string STOP = "Stop";
        /// <summary>
        /// Frames are found by concatenating the folder path, a frame number and this extension, so
        /// a folder must hold files such as 0.jpg, 1.jpg, 2.jpg.
        /// </summary>
        private const string FILENAME_EXTENSION = ".jpg";
        private const string DEFAULT_RATIO = "0";
        /// <summary>
        /// Paddings used by ResizeForm and SetPictureBox when fitting the tab control and the
        /// window around the current frame.
        /// </summary>
        private const int WINDOW_MIDDLE_PADDING = 100;
        private const int DEFAULT_PADDING = 20;

        /// <summary>
        /// TARGET_COLOR outlines the target on the frame and TARGET_COLOR_BACKPROJECTION outlines
        /// it on the CAMShift back-projection image.
        /// </summary>
        private readonly Color TARGET_COLOR = Color.GreenYellow;
        private readonly Color SEARCHING_AREA_COLOR = Color.BlueViolet;
        private readonly Color TARGET_COLOR_BACKPROJECTION = Color.Red;
        /// <summary>
        /// DEFAULT_SIZE is applied in the constructor before LoadSettings, so a saved non-zero
        /// width and height replace it.
        /// </summary>
        private readonly Size DEFAULT_SIZE = new Size(800, 640);
        private readonly Size DEFAULT_PICTUREBOX_SIZE = new Size(50, 50);

        #region PROPERTIES

        /// <summary>
        /// Is all of images removed and the sequence is end
        /// </summary>
        public bool IsEndSequence
        {
            // Becomes true when SendImageToAnalyzeFromDrive finds no file for the next frame
            // number. Start refuses to run while it is set, and Open and Reload clear it.
            get { return _endSequence; }
        }

        /// <summary>
        /// Is Mean Shift running
        /// </summary>
        public bool IsPlaying { get; private set; }

        #endregion

        #region FIELDS  & CONSTRUCTOR

        /// <summary>
        /// Count of Frames 
        /// </summary>
        private int _imageCounter;

        /// <summary>
        /// Collection of Frames 
        /// </summary>
        private List<Bitmap> _images;

        /// <summary>
        /// Path to Images
        /// </summary>
        private string _path;

        /// <summary>
        /// Timer for frame sender
        /// </summary>
        private Timer _timerImageSender;

        /// <summary>
        /// MeanShift instance
        /// </summary>
        private MeanShift _meanShift;

        /// <summary>
        /// Targetting Pens
        /// </summary>
        private Pen _penObject;
        /// <summary>
        /// Pens of width PEN_WIDTH built in the constructor from the colour fields above.
        /// </summary>
        private Pen _penSearch;
        private Pen _penObjectBP;

        /// <summary>
        /// Target selecting class
        /// </summary>
        private TargetSelection _selection;

        /// <summary>
        /// Ratio of adaptive scale
        /// </summary>
        private int _scaleRatio;

        /// <summary>
        /// True if last frame is reached
        /// </summary>
        private bool _endSequence;

        /// <summary>
        /// Tooltip
        /// </summary>
        private ToolTip _toolTip;

        /// <summary>
        /// Histogram size for Red 
        /// </summary>
        private int _redBins = R;

        /// <summary>
        /// Histogram size for Green 
        /// </summary>
        private int _greenBins = G;

        /// <summary>
        /// Histogram size for Blue 
        /// </summary>
        private int _blueBins = B;

        /// <summary>
        /// Class serves to capture stream from webcamera
        /// </summary>
        private FrameCapturer _frameCapturer;

        /// <summary>
        /// Is Real Time sequence is in progress
        /// </summary>
        private bool _isRealTrackingRunning;

        /// <summary>
        /// Record Form instance
        /// </summary>
        private RecordForm _recordForm;

        /// <summary>
        /// Upper-cased name of the opened folder, written into the diagnostic header by
        /// GetDiagnosticName.
        /// </summary>
        private string _sequenceName;

        /// <summary>
        /// Backing field of IsRealTimeSelected. It is set from the tab-change handler, and it
        /// decides which picture box receives tracking results.
        /// </summary>
        private bool _isRealTimeSelected;

        /// <summary>
        /// Collects positions, times, iterations and areas while diagnostic mode is on.
        /// btnReload_Click saves them with the header from GetDiagnosticName.
        /// </summary>
        private ObjectLocationDiagnostic _diagnostic;
        /// <summary>
        /// The last selected target area. Mark target reuses it when the coordinate box is empty,
        /// and it is passed to the diagnostic save.
        /// </summary>
        private TargetArea _area;

        /// <summary>
        /// Construct ObjectTrackingForm
        /// </summary>
        public ObjectTrackingForm()
        {
            // The diagnostic collector exists before any control, so chbDiagnostic_CheckedChanged
            // can always set its Path.
            _diagnostic = new ObjectLocationDiagnostic();
            InitializeComponent();

            // BackprojForm ON CLOSING
            BackProjectionForm.Instance.OnWindowClosed += (closed)=> { menuInnerBP.Checked = !closed; };

            // TrackingDetailsForm ON CLOSING
            TrackingDetailsForm.Instance.OnWindowClosed += (closed) => { menuTrackingDetails.Checked = !closed; };

            // These defaults (CAMShift, 320x240) are overwritten by LoadSettings a few lines
            // later.
            menuComboBoxTrackers.SelectedIndex = 1;            
            menuInner320x240.Checked = true;
            // The histogram combo box is bound to three enum values. SaveHistogramType stores the
            // selected value as an int, and LoadSettings casts it back to select it.
            cbHistogramType.DataSource = new HistogramType[] {HistogramType.Unweighted, HistogramType.KernelBased, HistogramType.Weighted};
            // The timer must exist before LoadSettings, because the SenderInterval setter writes
            // its Interval.
            _timerImageSender = new Timer();

            _penObject = new Pen(TARGET_COLOR, PEN_WIDTH);
            _penSearch = new Pen(SEARCHING_AREA_COLOR, PEN_WIDTH);
            _penObjectBP = new Pen(TARGET_COLOR_BACKPROJECTION, PEN_WIDTH);
            this.Size = DEFAULT_SIZE;

            // CheckedChanged and TextChanged handlers are attached only further down, so the
            // values LoadSettings writes raise no handlers. That is why the resolution flag is
            // copied into FrameCapturer by hand on the next line.
            LoadSettings();
            FrameCapturer.IsDefaultResolutionSelected = Settings.Default.IsDefaultResolution;

            // Only empty boxes are filled, so bin counts restored from settings stay as they are.
            InitializeHistogramTextBoxes();
            _toolTip = new ToolTip();

            // btnStart.Tag holds the play state as a bool, and btnStart_Click casts it. It must be
            // set before any click or key can reach the toggle.
            btnStart.Tag = false;

            // This fallback sets only the text. It runs before the TextChanged handler is
            // attached, so the timer keeps its own Interval until the text next changes.
            if (string.IsNullOrEmpty(txeTimerInterval.Text))
            {
                txeTimerInterval.Text = TIMER_INTERVAL.ToString();
            }
            #region unused controls
            lblScaleAdaptation.Visible = lblPercent.Visible = txeScaleRatio.Visible = chbSaveImages.Visible = false;
            btnMark.Visible = txtTopLeft.Visible = false;
            chbDiagnostic.Visible = true;
            #endregion

            // Swallowing key presses on the histogram combo box stops typed letters from changing
            // the selected histogram type.
            cbHistogramType.KeyPress += (sender, e) => { e.Handled = true; };
            // Each tick pulls exactly one frame. A Windows Forms timer ticks on the UI thread, so
            // every tracking step runs there.
            _timerImageSender.Tick += (sender, e) => { SendImageToAnalyze(); };

            #region ScaleRatioCheck            
            txeTimerInterval.TextChanged += txeTimerInterval_TextChanged;
            txeScaleRatio.TextChanged += txeScaleRatio_TextChanged;
            #endregion

            pictureBoxTracker.MouseMove += pictureBoxTracker_MouseMove;
            pictureBoxRealTracking.MouseMove += pictureBoxRealTracking_MouseMove;
            pictureBoxTracker.SizeChanged += (sender, e) => { ResizeForm(); };
            pictureBoxRealTracking.SizeChanged += pictureBoxRealTracking_SizeChanged;
            // Settings are saved when the form starts closing, and the live picture box is
            // disposed at the same point.
            FormClosing += (sender, e) =>
            {
                SaveSettings();
                pictureBoxRealTracking.Dispose();
            };

            // The recording menu is hidden, so its item can't be reached from the menu bar.
            menuItemStartRecording.Visible = false;
            recordToolStripMenuItem.Visible = false;

            // Switching tabs starts or stops the camera and moves target selection between the two
            // picture boxes.
            tcSource.Selected += tcSource_SelectedTabChanged;

            chbDiagnostic.CheckedChanged += chbDiagnostic_CheckedChanged;

            // Both picture boxes share one handler that hides the cursor coordinate labels.
            pictureBoxTracker.MouseLeave += pictureBoxTracker_MouseLeave;
            pictureBoxRealTracking.MouseLeave += pictureBoxTracker_MouseLeave;

            BackProjectionForm.SetParent(this);

            // Every item except Simple size goes through menuInner_CheckedChanged, which works out
            // from the sender which item changed.
            menuInner320x240.CheckedChanged += menuInner_CheckedChanged;
            menuInner640x480.CheckedChanged += menuInner_CheckedChanged;
            menuInnerFirstAid.CheckedChanged += menuInner_CheckedChanged;
            menuInnerBP.CheckedChanged += menuInner_CheckedChanged;
            menuTrackingDetails.CheckedChanged += menuInner_CheckedChanged;
            menuItemSimpleSize.CheckedChanged += menuItemSimpleSize_CheckedChanged;

            // Simple size has no CheckOnClick, so its Click flips Checked by hand. The flip raises
            // menuItemSimpleSize_CheckedChanged, which updates the tracker and the setting.
            menuItemSimpleSize.Click += (sender, e) => { menuItemSimpleSize.Checked = !menuItemSimpleSize.Checked; };

            // Validating the form on entry to the sequence picture box raises Validating for the
            // focused bin box, so an edited bin count is committed, or rejected, before a target
            // is dragged.
            pictureBoxTracker.MouseEnter += (sender, e) => { this.Validate(); };

            txeRedBins.Validating += txeRedBins_Validating;
            txeGreenBins.Validating += txeGreenBins_Validating;
            txeBlueBins.Validating += txeBlueBins_Validating;

            #region Tooltip
            // Tooltips are attached on the first hover, not up front.
            txeScaleRatio.MouseHover += (sender, e) => { _toolTip.SetToolTip((Control)sender, "0 = disable adaptive scale"); };
            txeTimerInterval.MouseHover += (sender, e) => { _toolTip.SetToolTip((Control)sender, "Shortcut: [Up] - Increase  [Down] - Decrease"); };
            btnOpen.MouseHover += (sender, e) => { _toolTip.SetToolTip((Control)sender, "Shortcut: [O] "); };
            btnStart.MouseHover += (sender, e) => { _toolTip.SetToolTip((Control)sender, "Shortcut: Start / Stop  [Space] or [Pause]"); };
            btnResetSequence.MouseHover += (sender, e) => { _toolTip.SetToolTip((Control)sender, "Shortcut: [R]"); };
            txtTopLeft.MouseHover += (sender, e) => { _toolTip.SetToolTip((Control)sender, "X-TopLeft ,Y-TopLeft ; X-BottomRight ,Y-BottomRight"); };
            #endregion

            #region ShortCutControls
            // KeyPreview isn't set on the form, so keys pressed while one of these controls has
            // focus reach the shortcut handler only through the forwarders below.
            this.KeyDown += new KeyEventHandler(ObjectTrackingForm_KeyDown);
            btnOpen.KeyDown += (sender, e) => { ObjectTrackingForm_KeyDown(sender, e); };
            btnResetSequence.KeyDown += (sender, e) => { ObjectTrackingForm_KeyDown(sender, e); };
            btnStart.KeyDown += (sender, e) => { ObjectTrackingForm_KeyDown(sender, e); };
            gbHistogramSize.KeyDown += (sender, e) => { ObjectTrackingForm_KeyDown(sender, e); };
            this.txeTimerInterval.KeyDown += (sender, e) => { ObjectTrackingForm_KeyDown(sender, e); };
            this.txeScaleRatio.KeyDown += (sender, e) => { ObjectTrackingForm_KeyDown(sender, e); };
            #endregion
        }
        #endregion

        #region BUTTON EVENT METHODS

        /// <summary>
        /// In diagnostic mode the collected data is saved under a header and the last area before
        /// the sequence is reset.
        /// </summary>
        private void btnReload_Click(object sender, EventArgs e)
        {
            if (chbDiagnostic.Checked)
            {
                _diagnostic.Save(GetDiagnosticName(),_area);
            }
            ResetSequence();
        }

        /// <summary>
        /// The counter and the end flag are reset before the dialog opens, so they are reset even
        /// when the dialog is cancelled.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            errorProvider.SetError(btnOpen, string.Empty);
            _imageCounter = 0;
            _endSequence = false;
            FolderBrowserDialog fbd = new FolderBrowserDialog();

            // The dialog starts at the last saved folder.
            fbd.SelectedPath = Settings.Default.Path;
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                // A trailing separator is appended, so frame file names can be concatenated
                // directly onto _path.
                _path = fbd.SelectedPath + Path.DirectorySeparatorChar;

                if (Directory.GetFiles(_path).Length == 0)
                {
                    errorProvider.SetError(btnOpen, "Vybraný adresář je prázdný");
                    return;
                }

                // Shows the first frame: 0.jpg, or 1.jpg when 0.jpg is missing.
                LoadSingleImage();

                // The folder is saved at once, without waiting for the form to close.
                Settings.Default.Path = _path;
                Settings.Default.Save();

                // The folder name is the next-to-last segment, because the path ends with a
                // separator. For example, /seq/walk/ splits into "", "walk" at the end, giving
                // "WALK".
                string[] pathStrings = _path.Split(Path.DirectorySeparatorChar);
                if (pathStrings.Length - 2 >= 0)
                {
                    _sequenceName = pathStrings[pathStrings.Length - 2].ToUpper();
                }

                // The new selection is built from the frame just loaded, and a new target drag
                // then creates a fresh tracker.
                SetTargetSelectionEvents(pictureBoxTracker);
                TrackingDetailsForm.Instance.Clear();
            }
        }

        /// <summary>
        /// Mark target if not denoted
        /// </summary>
        private void btnMark_Click(object sender, EventArgs e)
        {
            if (txtTopLeft.Text == string.Empty)
            {
                // When the box is empty, the previous target area is reused; with no earlier
                // selection there is none, and nothing is marked.
                if (_area != null)
                {
                    this.selection_OnTargetSelected(null, new TargetSelectionEventArgs(null, new Rectangle(_area.ObjectArea.UpperLeftCorner, new Size(_area.ObjectArea.Width, _area.ObjectArea.Height))));
                }
                return;
            }
            // Expected format is "x1,y1;x2,y2". Only the first and last segments are used. For
            // example, "10,20;110,80" gives corners (10,20) and (110,80), a size of 100x60, and
            // the same call a mouse drag would make.
            string[] points = txtTopLeft.Text.Split(';');

            Point tl = GetPoint(points[0]);
            Point br = GetPoint(points[points.Length - 1]);
            Size s = new Size();
            s.Height = br.Y - tl.Y;
            s.Width = br.X - tl.X;

            this.selection_OnTargetSelected(null, new TargetSelectionEventArgs(null, new Rectangle(tl, s)));
        }             
        #endregion

        #region CONTROL EVENT METHODS

        /// <summary>
        /// Hides the coordinate readout when the cursor leaves either picture box.
        /// </summary>
        private void pictureBoxTracker_MouseLeave(object sender, EventArgs e)
        {
            lblX.Visible = lblY.Visible = lblXValue.Visible = lblYValue.Visible=false;
        }

        /// <summary>
        /// A running tracker takes the new choice at once. The setting is written to disk only by
        /// the Settings.Default.Save in SaveSettings.
        /// </summary>
        private void menuItemSimpleSize_CheckedChanged(object sender, EventArgs e)
        {
            if (_meanShift != null)
            {
                _meanShift.IsSimpleSizeCalculation = menuItemSimpleSize.Checked;
            }
            Settings.Default.IsSimpleSizeCalc = menuItemSimpleSize.Checked;
        }

        private void pictureBoxRealTracking_SizeChanged(object sender, EventArgs e)
        {
            ResizeForm();
        }

        /// <summary>
        /// Select diagnostic file location before it is needed
        /// </summary>
        private void chbDiagnostic_CheckedChanged(object sender, EventArgs e)
        {
            // The coordinate box and Mark button appear only in diagnostic mode.
            txtTopLeft.Visible = btnMark.Visible = chbDiagnostic.Checked;

            if (chbDiagnostic.Checked && _diagnostic != null)
            {
                // A destination folder is asked for each time the box is checked.
                string path = OpenDiagnosticDestinationPathDialog();
                _diagnostic.Path = path;
            }
        }

        /// <summary>
        /// Menu controller
        /// </summary>
        private void menuInner_CheckedChanged(object sender, EventArgs e)
        {
            // Both operands of this test are ToolStripMenuItem types. The resolution flag is
            // therefore recopied from the 320x240 check whichever wired item changed.
            if (sender.GetType().Equals(menuInner640x480.GetType()) || sender.GetType().Equals(menuInner320x240.GetType()))
            {
                FrameCapturer.IsDefaultResolutionSelected = menuInner320x240.Checked;
            }
            ToolStripMenuItem item;
            item = sender as ToolStripMenuItem;

            if (item == null)
            {
                return;
            }

            // The two resolution items act as a pair. Checking 640x480 sets 320x240 to false. That
            // raises this handler for 320x240, which sets 640x480 to !false = true. It is already
            // true, so no further event fires and the recursion stops.
            if (item == menuInner320x240)
            {
                menuInner640x480.Checked = !item.Checked;
            }
            else

                if (item == menuInner640x480)
                {
                    menuInner320x240.Checked = !item.Checked;
                }
                else

                    if (item == menuInnerFirstAid)
                    {
                        // Writes a static flag on AdaptiveTargetArea, so it applies to every
                        // tracker.
                        IsFirstAidSelected = item.Checked;
                    }
                    else
                        if (item == menuTrackingDetails)
                        {
                            // The details window opens here only while playing. Checking the item
                            // while stopped leaves it closed until TargetFound opens it on the
                            // next result, and unchecking closes it if it is loaded.
                            if (menuTrackingDetails.Checked && IsPlaying)
                            {
                                TrackingDetailsForm.Instance.Show();
                            }
                            else
                                if (TrackingDetailsForm.Instance.IsLoaded)
                                {
                                    TrackingDetailsForm.Instance.Close();
                                }
                        }
                        else

                            if (menuInnerBP == item)
                            {
                                // Same rule for the back-projection window. When it is checked
                                // while stopped, IdentifyTarget opens it on the next CAMShift
                                // result.
                                if (menuInnerBP.Checked && IsPlaying)
                                {
                                    BackProjectionForm.Instance.Show();

                                }
                                else if(BackProjectionForm.Instance.IsLoaded)
                                {
                                    BackProjectionForm.Instance.Close();
                                }
                            }
        }

        /// <summary>
        /// The live rubber band is drawn straight onto the control surface, not into the frame
        /// bitmap, so it lasts only until the box next repaints.
        /// </summary>
        private void pictureBoxRealTracking_MouseMove(object sender, MouseEventArgs e)
        {
            SetPositionLabels(e);

            if (e.Button == MouseButtons.Left && _selection != null)
            {
                int x = _selection.StartPosition.X;
                int y = _selection.StartPosition.Y;

                using (Graphics g = (sender as PictureBox).CreateGraphics())
                {
                    g.DrawRectangle(_penObject, x, y, e.X - x, e.Y - y);
                }
            }
        }

        /// <summary>
        /// Shows the four coordinate labels on the first move after they were hidden, then writes
        /// the cursor position in picture box pixels.
        /// </summary>
        private void SetPositionLabels(MouseEventArgs e)
        {
            if (!lblX.Visible || !lblY.Visible)
            {
                lblX.Visible = lblY.Visible = lblXValue.Visible = lblYValue.Visible = true;
            }

            lblXValue.Text = e.X.ToString();
            lblYValue.Text = e.Y.ToString();
        }

        /// <summary>
        /// Endless drawing on PictureBoxs
        /// </summary>
        private void pictureBoxTracker_MouseMove(object sender, MouseEventArgs e)
        {
            // While the left button is held, the current frame is reloaded from disk on each move
            // to wipe the previous rectangle. The rectangle from the drag start to the cursor is
            // then drawn into the image bitmap itself.
            SetPositionLabels(e);
            if (e.Button == MouseButtons.Left && _selection != null)
            {
                LoadSingleImage();
                int x = _selection.StartPosition.X;
                int y = _selection.StartPosition.Y;
                using (Graphics g = Graphics.FromImage(pictureBoxTracker.Image))
                {
                    g.DrawRectangle(_penObject, x, y, e.X - x, e.Y - y);
                }
            }
        }

        /// <summary>
        /// Method controls which content should be shown
        /// </summary>
        private void tcSource_SelectedTabChanged(object sender, EventArgs e)
        {
            // Entering the live tab stops sequence playback, applies the resolution choice to any
            // previous capturer, and creates a new FrameCapturer.
            if (tcSource.SelectedTab == tpRealTimeOT)
            {

                IsRealTimeSelected = true;
                if ((bool)btnStart.Tag)
                {
                    Stop();
                }
                if (_frameCapturer != null)
                {
                    _frameCapturer.ChangeResolution(menuInner320x240.Checked);
                }
                _frameCapturer = new FrameCapturer();

                // DeviceFound is hooked before any start. If a device is already set, capture
                // starts here; otherwise frameCapturer_DeviceFound starts it once a device is
                // chosen.
                _frameCapturer.DeviceFound += frameCapturer_DeviceFound;

                if (_frameCapturer.IsDeviceSet)
                {
                    _frameCapturer.Start();
                }

                _frameCapturer.FrameCaptured += frameCapturer_FrameCaptured;

                // Sleep blocks the UI thread for 500 ms, after which the selection is built from
                // whatever Image the live box holds at that moment.
                Thread.Sleep(500);
                SetTargetSelectionEvents(pictureBoxRealTracking);

                // Open and Reload work only on folder sequences, so they are disabled in live
                // mode.
                btnOpen.Enabled = btnResetSequence.Enabled = false;
            }
            else
            {
                // Leaving the live tab drops buffered frames and stops capture. Unhooking
                // FrameCaptured keeps the stopped capturer from feeding this form.
                BufferManager.Instance.Reset();
                IsRealTimeSelected = false;
                if (_frameCapturer != null)
                {
                    _frameCapturer.Stop();
                    _frameCapturer.FrameCaptured -= frameCapturer_FrameCaptured;
                }
                btnOpen.Enabled = btnResetSequence.Enabled = true;
            }
        }

        /// <summary>
        /// Device selecting event manager
        /// </summary>
        private void frameCapturer_DeviceFound(object sender, EventArgs e)
        {
            DevicesEventArgs ev;
            ev = e as DevicesEventArgs;
            // With several cameras a modal list lets the user pick one by index. With exactly one,
            // index 0 is used, and capture is started either way.
            if (ev.Devices.Count > 0)
            {
                if (ev.Devices.Count > 1)
                {
                    DeviceDetectedForm ddForm = new DeviceDetectedForm(ev.Devices);
                    ddForm.DeviceSelected += (devSender, devE) => { _frameCapturer.SetDevice(((SelectedDeviceEventArgs)devE).SelectedIndex); };
                    ddForm.ShowDialog(this);
                }
                else
                {
                    _frameCapturer.SetDevice(0);
                }
                _frameCapturer.Start();
            }
            else
            {
                MessageBox.Show("Nerozpoznána žádná kamera", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // The handler removes itself, so only the first device report is acted on.
            _frameCapturer.DeviceFound -= frameCapturer_DeviceFound;
        }

        /// <summary>
        /// Frames are cloned before they are kept. Before a target is selected, each frame only
        /// refreshes the live picture box; once tracking runs, frames are queued in BufferManager
        /// and counted, and the timer drains one per tick.
        /// </summary>
        private void frameCapturer_FrameCaptured(object sender, Bitmap e)
        {
            if (!_isRealTrackingRunning)
            {
                SetPictureBox(pictureBoxRealTracking, e.Clone() as Bitmap);
            }
            else
            {
                BufferManager.Instance.Add(e.Clone() as Bitmap);
                _imageCounter++;
            }
        }

        private void ObjectTrackingForm_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Pause toggles play, R reloads, O opens a folder, and Down/Up change the timer
                // interval by 1 ms. Any other key is ignored.
                case Keys.Pause:
                    {
                        btnStart_Click(sender, e);
                        break;
                    }
                case Keys.R:
                    {
                        btnReload_Click(sender, e);
                        break;
                    }
                case Keys.O:
                    {
                        btnOpen_Click(sender, e);
                        break;
                    }
                case Keys.Down:
                    {
                        DecreaseSpeed();
                        break;
                    }
                case Keys.Up:
                    {
                        IncreaseSpeed();
                        break;
                    }
            }
        }

        /// <summary>
        /// Inc interval
        /// </summary>
        private void IncreaseSpeed()
        {
            // Empty or non-numeric text is left as it is. The new value goes through the
            // TextChanged handler, which applies it and restarts playback.
            int speed;
            if (!int.TryParse(txeTimerInterval.Text, out speed))
            {
                return;
            }
            txeTimerInterval.Text = ++speed + "";
        }

        /// <summary>
        /// Dec interval
        /// </summary>
        private void DecreaseSpeed()
        {
            // Same path as IncreaseSpeed. Going from 1 to 0 makes SetValidValue return 0 with an
            // error, and SenderInterval then falls back to TIMER_INTERVAL (25 ms).
            int speed;
            if (!int.TryParse(txeTimerInterval.Text, out speed))
            {
                return;
            }
            txeTimerInterval.Text = --speed + "";
        }
        #endregion

        #region SETTINGS

        /// <summary>
        /// Save form size and position
        /// </summary>
        private void SaveFormSize()
        {
            // Stored as is. LoadSettings restores the size only when both values are non-zero.
            Settings.Default.FormWidth = Width;
            Settings.Default.FormHeight = Height;
        }
        /// <summary>
        /// Save informations visibility
        /// </summary>
        private void SaveInformationsVisibility()
        {
            Settings.Default.InformationsVisibility = menuTrackingDetails.Checked;
        }

        /// <summary>
        /// Save bp visibility
        /// </summary>
        private void SaveBpVisibility()
        {
            Settings.Default.IsBpVisible = menuInnerBP.Checked;
        }

        /// <summary>
        /// Save speed of sending frames and scale adaptation ratio
        /// </summary>
        private void SaveSendingSpeed()
        {
            // Text that doesn't parse is stored as 0. LoadSettings skips zero values, so the
            // built-in defaults apply on the next start.
            int s = 0;
            int.TryParse(txeTimerInterval.Text, out s);
            int a = 0;
            int.TryParse(txeScaleRatio.Text, out a);

            Settings.Default.SendingSpeed = s;
            Settings.Default.AdaptiveRatio = a;
        }

        /// <summary>
        /// Save RedBins, GreenBins and BlueBins Values info
        /// </summary>
        private void SaveRGBValues()
        {
            // Stored as "red,green,blue", for example "6,6,6". LoadSettings accepts it only when
            // splitting on commas gives exactly three parts.
            string s = string.Format("{0},{1},{2}", _redBins, _greenBins, _blueBins);
            Settings.Default.RGBHist = s;
        }

        /// <summary>
        /// Save histogram type settings
        /// </summary>
        private void SaveHistogramType()
        {
            // The selected HistogramType is stored as its int value.
            Settings.Default.HistogramType = (int)cbHistogramType.SelectedItem;
        }

        /// <summary>
        /// Save path settings
        /// </summary>
        private void SavePath()
        {
            // The stored path keeps its trailing separator.
            Settings.Default.Path = _path;
        }

        /// <summary>
        /// Save resolution =)
        /// </summary>
        private void SaveResolution()
        {
            Settings.Default.IsDefaultResolution = menuInner320x240.Checked;
        }

        private void SaveAdaptation()
        {
            Settings.Default.SelfAdaptation = menuInnerFirstAid.Checked;
        }
        private void SaveTracker()
        {
            Settings.Default.Tracker = menuComboBoxTrackers.SelectedIndex;
        }
        /// <summary>
        /// Save settings from Main Form
        /// </summary>
        private void SaveSettings()
        {
            // Each helper only assigns properties. The single Save at the end writes them all,
            // including values assigned elsewhere, such as IsSimpleSizeCalc.
            SaveTracker();
            SaveFormSize();
            SaveInformationsVisibility();
            SaveBpVisibility();
            SaveSendingSpeed();
            SaveRGBValues();
            SaveHistogramType();
            SavePath();
            SaveResolution();
            SaveAdaptation();
            Settings.Default.Save();
        }

        /// <summary>
        /// Load settings from Main Form
        /// </summary>
        private void LoadSettings()
        {
            // A zero width or height means nothing has been saved, and the designer size is kept.
            if (Settings.Default.FormHeight != 0 && Settings.Default.FormWidth != 0)
            {
                Height = Settings.Default.FormHeight;
                Width = Settings.Default.FormWidth;
            }

            menuTrackingDetails.Checked = Settings.Default.InformationsVisibility;

            menuInnerBP.Checked = Settings.Default.IsBpVisible;
            // A stored speed of 0 means unset. In that case both the text and the timer are left
            // alone.
            if (Settings.Default.SendingSpeed != 0)
            {
                txeTimerInterval.Text = Settings.Default.SendingSpeed + "";
                SenderInterval = Settings.Default.SendingSpeed;
            }
            if (Settings.Default.AdaptiveRatio != 0)
            {
                _scaleRatio = Settings.Default.AdaptiveRatio;
                txeScaleRatio.Text = _scaleRatio + "";
            }
            if (!string.IsNullOrEmpty(Settings.Default.RGBHist))
            {
                string[] histSize = Settings.Default.RGBHist.Split(',');
                if (histSize.Length == 3)
                {
                    txeRedBins.Text = histSize[0];
                    txeGreenBins.Text = histSize[1];
                    txeBlueBins.Text = histSize[2];

                    // A stored part that doesn't parse leaves its bin field at 0 until that box is
                    // validated.
                    int.TryParse(txeRedBins.Text, out _redBins);
                    int.TryParse(txeGreenBins.Text, out _greenBins);
                    int.TryParse(txeBlueBins.Text, out _blueBins);
                }
            }
            cbHistogramType.SelectedItem = (HistogramType)Settings.Default.HistogramType;
            _path = Settings.Default.Path;
            menuInner320x240.Checked = Settings.Default.IsDefaultResolution;
            // Updates the check mark and the static first-aid flag together, because the menu
            // handler isn't attached yet.
            menuInnerFirstAid.Checked = IsFirstAidSelected = Settings.Default.SelfAdaptation;
            // The saved tracker index selects MeanShift, CAMShift or CAMShiftDM in
            // InitializeTracker.
            menuComboBoxTrackers.SelectedIndex = Settings.Default.Tracker;
            menuItemSimpleSize.Checked = Settings.Default.IsSimpleSizeCalc;
        }
        #endregion

        #region VALIDATOR METHODS

        private void txeBlueBins_Validating(object sender, CancelEventArgs e)
        {
            // SetValidValue returns 0 for any rejected text. Cancelling keeps focus in the box,
            // and the bin field keeps its last valid value.
            int result = SetValidValue((TextBox)sender);

            if (result == 0)
            {
                e.Cancel = true;
            }
            else
            {
                _blueBins = result;
            }
        }

        private void txeGreenBins_Validating(object sender, CancelEventArgs e)
        {
            int result = SetValidValue((TextBox)sender);

            if (result == 0)
            {
                e.Cancel = true;
            }
            else
            {
                _greenBins = result;
            }
        }

        private void txeRedBins_Validating(object sender, CancelEventArgs e)
        {
            int result = SetValidValue((TextBox)sender);

            if (result == 0)
            {
                e.Cancel = true;
            }
            else
            {
                _redBins = result;
            }
        }
        #endregion

        #region RESIZE FORM

        /// <summary>
        /// Automatic form resizing
        /// </summary>
        private void ResizeForm()
        {
            // BeginInvoke queues the work on the UI thread, so this can be called from SizeChanged
            // events raised inside Invoke calls. The tab control is sized to the image, or to the
            // box when it has no image, plus 20 px.
            this.tcSource.BeginInvoke(new MethodInvoker(() =>
            {
                if (IsRealTimeSelected)
                {
                    if (this.pictureBoxRealTracking.Image != null)
                    {
                        this.tcSource.Width = this.pictureBoxRealTracking.Image.Width + DEFAULT_PADDING;
                        this.tcSource.Height = this.pictureBoxRealTracking.Image.Height + DEFAULT_PADDING;
                    }
                    else
                    {
                        this.tcSource.Width = this.pictureBoxRealTracking.Width + DEFAULT_PADDING;
                        this.tcSource.Height = this.pictureBoxRealTracking.Height + DEFAULT_PADDING;
                    }

                    // Example for the initial layout: the picture box bottom is 246, so the height
                    // is 246 + 100 + 20 = 366. The box right is 326 and the Control group's left
                    // is 424, so the width shrinks by 424 - 326 - 40 = 58. The group is
                    // right-anchored and moves left by 58, so a repeat call shrinks by 0.
                    this.Height = this.pictureBoxRealTracking.Bottom + WINDOW_MIDDLE_PADDING + DEFAULT_PADDING;
                    this.Width -= this.gbControl.Left - this.pictureBoxRealTracking.Right - 2 * DEFAULT_PADDING;
                }
                else
                {
                    if (this.pictureBoxTracker.Image != null)
                    {
                        this.tcSource.Width = this.pictureBoxTracker.Image.Width + DEFAULT_PADDING;
                        this.tcSource.Height = this.pictureBoxTracker.Image.Height + DEFAULT_PADDING;
                    }
                    else
                    {
                        this.tcSource.Width = this.pictureBoxTracker.Width + DEFAULT_PADDING;
                        this.tcSource.Height = this.pictureBoxTracker.Height + DEFAULT_PADDING;
                    }

                    this.Height = this.pictureBoxTracker.Bottom + WINDOW_MIDDLE_PADDING + DEFAULT_PADDING;
                    this.Width -= this.gbControl.Left - this.pictureBoxTracker.Right - 2 * DEFAULT_PADDING;
                }
            }));
        }
        #endregion

        #region UNSORTED METHODS

        /// <summary>
        /// TEXT BOX SET VALUE IF VALUE IS INTEGER AND > 0 
        /// </summary>
        private int SetValidValue(TextBox textBox)
        {
            // Returns the parsed value when it is above 0, otherwise 0. The error icon is cleared
            // first and set again for non-positive or non-numeric text. For example, "12" gives 12
            // with no error, while "-3" and "abc" give 0, each with its own message.
            int result = 0;
            errorProvider.SetError(textBox, string.Empty);

            if (Int32.TryParse(textBox.Text, out result))
            {
                result = result > 0 ? result : 0;
                if (result == 0)
                {
                    errorProvider.SetError(textBox, "Velikost nesmí nabývat nulových nebo záporných hodnot.");
                }
            }
            else
            {
                errorProvider.SetError(textBox, "Zadaná hodnota není číslo");
            }
            return result;
        }

        /// <summary>
        /// Default value for histogram textboxs
        /// </summary>
        private void InitializeHistogramTextBoxes()
        {
            // Fills only boxes that are still empty after settings are loaded, using the built-in
            // default of 6 bins.
            if (string.IsNullOrEmpty(txeRedBins.Text))
            {
                txeRedBins.Text = R + "";
            }
            if (string.IsNullOrEmpty(txeGreenBins.Text))
            {
                txeGreenBins.Text = G + "";
            }
            if (string.IsNullOrEmpty(txeBlueBins.Text))
            {
                txeBlueBins.Text = B + "";
            }
        }

        /// <summary>
        /// Load and show Frame in Left position of Form's Panel
        /// </summary>
        private void LoadSingleImage()
        {
            Bitmap bitmap;
            // tmpCounter is a copy, so showing the fallback 1.jpg leaves _imageCounter unchanged.
            int tmpCounter = _imageCounter;
            // The first frame is 0.jpg when present, otherwise 1.jpg. If neither exists,
            // Image.FromFile throws FileNotFoundException. The loaded file is released once copied.
            if (File.Exists(_path + tmpCounter + FILENAME_EXTENSION))
            {
                using (Image image = Image.FromFile(_path + tmpCounter + FILENAME_EXTENSION))
                {
                    bitmap = new Bitmap(image);
                }
            }
            else
            {
                using (Image image = Image.FromFile(_path + ++tmpCounter + FILENAME_EXTENSION))
                {
                    bitmap = new Bitmap(image);
                }
            }

            // Any earlier drawing is gone, because the freshly loaded bitmap replaces the
            // displayed one.
            SetPictureBox(pictureBoxTracker, bitmap);
        }

        /// <summary>
        /// Pass the adaptive scale ratio to the tracker
        /// </summary>
        private void txeScaleRatio_TextChanged(object sender, EventArgs e)
        {
            // A valid ratio goes straight to the current tracker. A tracker built later takes
            // _scaleRatio, which is set only from settings.
            int result = 0;
            if (!int.TryParse(txeScaleRatio.Text, out result))
            {
                txeTimerInterval.Text = "0";
                return;
            }

            if (_meanShift != null)
                _meanShift.ScaleRatio = result;
        }

        /// <summary>
        /// Set Mean Shift Timer Interval
        /// </summary>
        private void txeTimerInterval_TextChanged(object sender, EventArgs e)
        {
            // Empty text is ignored, so clearing the box before typing sets no error and leaves
            // the interval unchanged.
            if (string.IsNullOrEmpty(txeTimerInterval.Text))
            {
                return;
            }
            // An invalid entry becomes 0 here, and the setter then uses TIMER_INTERVAL.
            SenderInterval = SetValidValue((TextBox)sender);

            // Calling the toggle twice restarts playback so the timer picks up the new interval;
            // when stopped it starts and stops again, leaving it stopped. Both calls are needed to
            // return to the original play state. Live tracking is not toggled, since its Stop
            // drops the tracker; the running timer takes the new interval as it is set.
            if (!_isRealTrackingRunning)
            {
                btnStart_Click(sender, e);
                btnStart_Click(sender, e);
            }
        }

        /// <summary>
        /// Send image from hard drive to Mean Shift process
        /// </summary>
        private void SendImageToAnalyzeFromDrive()
        {
            Bitmap bitMap;

            // The counter is incremented before the file check, so the first tick tracks the file
            // after the frame on screen. If 0.jpg exists, 1.jpg is tracked first. If only 1.jpg
            // was shown, the counter is still 0 and the first tick tracks 1.jpg again.
            if (File.Exists(_path + ++_imageCounter + FILENAME_EXTENSION))
            {
                bitMap = new Bitmap(Image.FromFile(_path + _imageCounter + FILENAME_EXTENSION));
            }
            else
            {
                // The end flag is set before Stop, so a later Start is refused until Open or
                // Reload clears it.
                _endSequence = true;
                Stop();
                return;
            }

            // The result comes back through the TargetFound event, not as a return value.
            _meanShift.Tracking(ref bitMap);
        }

        /// <summary>
        /// Send image from queue(TCP/IP or Capturing) to Mean Shift process
        /// </summary>
        private void SendImageToAnalyzeFromQueue()
        {
            // A tick finds nothing to do when the buffer is empty or when Stop has cleared the
            // tracker.
            if (!BufferManager.Instance.IsEmpty && _meanShift != null)
            {
                Bitmap nextFrame = BufferManager.Instance.GetFrame();
                _meanShift.Tracking(ref nextFrame);
            }
        }

        /// <summary>
        /// Decide where to take frame from
        /// </summary>
        private void SendImageToAnalyze()
        {
            // Outside live tracking, frames come from disk only while _images is null or empty.
            // During live tracking, they always come from the buffer.
            if (_images == null || _images.Count == 0)
            {
                if (!_isRealTrackingRunning)
                {
                    SendImageToAnalyzeFromDrive();
                    return;
                }
            }
            if (_isRealTrackingRunning)
            {
                SendImageToAnalyzeFromQueue();
            }
        }
        #endregion
        /// <summary>
        /// Init Mean Shift process
        /// </summary>
        private void selection_OnTargetSelected(TargetSelection sender, TargetSelectionEventArgs e)
        {
            // The rectangle is turned into two corners. For example, X 10, Y 20, 100x60 gives
            // (10,20) and (110,80).
            AdaptiveTargetArea area = new AdaptiveTargetArea(
                new Point(e.TargetRectangle.X, e.TargetRectangle.Y),
                new Point(e.TargetRectangle.Right, e.TargetRectangle.Bottom));
            _area = area;

            // For a sequence the tracker is only prepared, and Start begins playback. In live mode
            // it is prepared and started at once.
            if (!IsRealTimeSelected)
            {
                InitializeTracker(pictureBoxTracker, area);
            }
            else
            {
                _isRealTrackingRunning = true;
                // Setting the interval text fires the TextChanged handler, which applies a 1 ms
                // timer interval; with real-time tracking running it does not toggle Start/Stop.
                txeTimerInterval.Text = "1";

                // _isRealTrackingRunning is already true, so Start skips its live branch and does
                // not reset the frame counter.
                InitializeTracker(pictureBoxRealTracking, area);
                btnStart_Click(this, new EventArgs());
            }
        }

        /// <summary>
        /// Initializes MeanShift or CamShift detection light kernel
        /// </summary>
        private void InitializeTracker(PictureBox pictureBox, AdaptiveTargetArea ata)
        {
            // The outline is drawn on the control surface only, so the reference frame bitmap
            // stays unmarked.
            using (Graphics pictG = pictureBox.CreateGraphics())
            {
                pictG.DrawRectangle(_penObject, ata.ObjectArea.AreaRectangle);
            }

            // The frame shown now is the reference image the tracker builds its target model from.
            Bitmap image = pictureBox.Image as Bitmap;
            HistogramType selectedHistogram = (HistogramType)cbHistogramType.SelectedItem;
            
            // Index 0 builds MeanShift, index 2 builds CAMShiftDM, and any other index builds
            // CAMShift. The constant TIMER_INTERVAL is passed, not the interval chosen in the text
            // box.
            if (menuComboBoxTrackers.SelectedIndex == 0)
            {
                _meanShift = new MeanShift(_redBins, _greenBins, _blueBins, TIMER_INTERVAL, selectedHistogram, ref image, ata);
            }
            else if (menuComboBoxTrackers.SelectedIndex == 2)
            {
                _meanShift = new CAMShiftDM(_redBins, _greenBins, _blueBins, TIMER_INTERVAL, selectedHistogram, ref image, ata);
            }
            else
            {
                _meanShift = new CAMShift(_redBins, _greenBins, _blueBins, TIMER_INTERVAL, selectedHistogram, ref image, ata);
            }

            _meanShift.IsSimpleSizeCalculation = menuItemSimpleSize.Checked;
            _meanShift.ScaleRatio = _scaleRatio;
            // Removing the handler before adding it keeps exactly one subscription on the tracker.
            _meanShift.TargetFound -= TargetFound;
            _meanShift.TargetFound += TargetFound;
            _meanShift.EnableDiagnosticMode = chbDiagnostic.Checked;

        }
        /// <summary>
        /// Mean shift/CAMShift callback event for returning detected target image and metadata
        /// </summary>
        private void TargetFound(object sender, TrackerEventArgs e)
        {
            // The result is drawn into the picture box of whichever source is active.
            if (!IsRealTimeSelected)
            {
                IdentifyTarget(pictureBoxTracker, e);
            }
            else
            {
                IdentifyTarget(pictureBoxRealTracking, e);
            }

            // One line per tracked frame: target centre, frame counter, iteration count and
            // computation time in ms.
            string output = string.Format("{0}  ImageNo: {1}     Iterations {2}     Duration: {3}   ms",
                e.TargetArea.ObjectArea.Center, _imageCounter, e.MeanshiftIterations, e.ComputationTime);

            // The details window is opened and docked on the first result while its menu item is
            // checked.
            if (menuTrackingDetails.Checked)
            {
                if (!TrackingDetailsForm.Instance.IsLoaded)
                {
                    TrackingDetailsForm.Instance.Show();
                    TrackingDetailsForm.Instance.Dock(this);
                }
            }

            // Records are added even while the window is hidden.
            TrackingDetailsForm.Instance.AddRecord(output);

            if (chbDiagnostic.Checked)
            {
                // Pairs the cursor position, in pictureBoxTracker coordinates, with the tracked
                // centre. Time, iterations and the area are recorded too.
                _diagnostic.AddPositionSet (pictureBoxTracker.PointToClient(MousePosition),e.TargetArea.Center);
                _diagnostic.AddEllapsedTime(e.ComputationTime);
                _diagnostic.AddIteration(e.MeanshiftIterations);
                _diagnostic.AddTargetArea(e.TargetArea);
            }
        }
        /// <summary>
        /// Draws tracked images metadata and render tracked image
        /// </summary>
        private void IdentifyTarget(PictureBox pictureBox, TrackerEventArgs e)
        {
            // The bitmap becomes the box image first, and the overlay is then drawn into that same
            // bitmap.
            using (Graphics gContent = Graphics.FromImage(e.CalculatedBitmap))
            {
                SetPictureBox(pictureBox, e.CalculatedBitmap);

                // An area whose height equals AdaptiveTargetArea.FIRST_AID.Height - 1 gets no
                // overlay. Otherwise a rectangle is drawn, with a vertical line through the centre
                // x and a horizontal line at the area's centre y, reaching to the right edge.
                if (!e.TargetArea.ObjectArea.AreaRectangle.Height.Equals(AdaptiveTargetArea.FIRST_AID.Height - 1))
                {
                    gContent.DrawRectangle(_penObject, e.TargetArea.ObjectArea.AreaRectangle);
                    gContent.DrawLine(_penObject,
                        new Point(e.TargetArea.Center.X, e.TargetArea.ObjectArea.AreaRectangle.Top),
                        new Point(e.TargetArea.Center.X, e.TargetArea.ObjectArea.AreaRectangle.Bottom));

                    gContent.DrawLine(_penObject,
                        new Point(e.TargetArea.Center.X - e.TargetArea.ObjectArea.Width / 2, e.TargetArea.ObjectArea.Center.Y),
                        new Point(e.TargetArea.ObjectArea.AreaRectangle.Right, e.TargetArea.ObjectArea.Center.Y));
                }
            }
            // dolni render - Jasovost - BackProject
            if (e is CAMShiftEventArgs)
            {
                // Only CAMShift-type results carry a back-projection image, and the target
                // rectangle is drawn onto it under the same height rule.
                CAMShiftEventArgs cEvent = e as CAMShiftEventArgs;
                using (Graphics gBackProject = Graphics.FromImage(cEvent.BackProjection))
                {
                    if (!e.TargetArea.ObjectArea.AreaRectangle.Height.Equals(AdaptiveTargetArea.FIRST_AID.Height - 1))
                    {
                        gBackProject.DrawRectangle(_penObjectBP, e.TargetArea.ObjectArea.AreaRectangle);
                    }

                    if (menuInnerBP.Checked)
                    {
                        if (!BackProjectionForm.Instance.IsLoaded)
                        {
                            BackProjectionForm.Instance.Show();
                            BackProjectionForm.Instance.DockWindow();
                        }
                    }
                    // The back-projection window receives every frame, whether it is shown or not.
                    BackProjectionForm.Instance.SetImage(cEvent.BackProjection);
                }
            }
        }
        /// <summary>
        /// Set image in Left picture box of the Panel
        /// </summary>
        private void SetPictureBox(PictureBox pictBox, Bitmap bmp)
        {
            // A null bitmap is ignored and leaves the current image in place.
            if (bmp == null)
            {
                return;
            }
            // Off the UI thread, the box is first sized to the bitmap and the tab control grown
            // around it. If the form was disposed meanwhile, the frame is dropped after a trace.
            if (pictBox.InvokeRequired)
            {
                try
                {
                    pictBox.Invoke(new MethodInvoker(() =>
                    {
                        pictBox.Size = new Size(bmp.Width, bmp.Height);

                        tcSource.Size = new Size
                            (bmp.Width + tcSource.Margin.Right + tcSource.Margin.Left + DEFAULT_PADDING, bmp.Height +
                            tcSource.Margin.Top + tcSource.Margin.Bottom + 30);
                    }));
                }
                catch (ObjectDisposedException ex)
                {
                    Trace.Write(ex.StackTrace);
                    return;
                }
            }

            pictBox.Invoke(new MethodInvoker(() =>
            {
                // ResizeForm runs only when the frame size differs from the box, so equal-sized
                // frames don't relayout the window.
                if (pictBox.Size != bmp.Size)
                {
                    pictBox.Size = new Size(bmp.Width, bmp.Height);

                    ResizeForm();
                }
            }));

            // The image is swapped on the UI thread, because frames can arrive from the capture
            // thread.
            pictBox.Invoke(new MethodInvoker(() =>
            {
                lock (pictBox)
                {
                    pictBox.Image = bmp;
                }
            }));
        }

        /// <summary>
        /// Set picture box to default size and content
        /// </summary>
        private void ResetPictureBox(PictureBox pictBox)
        {
            // Clears the image and shrinks the box to 50x50.
            pictBox.Image = null;
            pictBox.Size = DEFAULT_PICTUREBOX_SIZE;
        }

        /// <summary>
        /// Register Target Selection events            
        /// </summary>
        private void SetTargetSelectionEvents(PictureBox pictureBox)
        {
            // The old selection loses its handler, so only the newest selection can create a
            // tracker.
            if (_selection != null)
            {
                _selection.OnTargetSelected -= this.selection_OnTargetSelected;
            }
            // The selection is built from the image the box shows now, so a frame must already be
            // displayed.
            _selection = new TargetSelection(pictureBox.Image as Bitmap);

            // Removing the handlers before adding them keeps one of each on the picture box, however
            // often this runs; they pass the mouse on to the current selection.
            pictureBox.MouseDown -= selection_MouseDown;
            pictureBox.MouseDown += selection_MouseDown;
            pictureBox.MouseUp -= selection_MouseUp;
            pictureBox.MouseUp += selection_MouseUp;

            _selection.OnTargetSelected += new TargetSelection.TargetSelectionHandler(this.selection_OnTargetSelected);
        }

        /// <summary>
        /// These forwarders read _selection when the event fires, so they always reach the latest
        /// selection.
        /// </summary>
        private void selection_MouseDown(object sender, MouseEventArgs e)
        {
            _selection.OnMouseDown(sender, e);
        }

        private void selection_MouseUp(object sender, MouseEventArgs e)
        {
            _selection.OnMouseUp(sender, e);
        }

        /// <summary>
        /// Control Start and Stop play button
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {

            // The bool in Tag decides the action: false starts and true stops.
            if ((bool)btnStart.Tag == false)
            {
                Start();
            }
            else
            {
                Stop();
            }
        }

        /// <summary>
        /// Should Start
        /// </summary>
        private void Start()
        {
            // Without a tracker, or after the last frame, Start does nothing. A target must be
            // selected first.
            if (IsEndSequence || ReferenceEquals(null, _meanShift))
            {
                return;
            }
            {
                btnStart.Tag = true; // btnStart Started
                btnStart.Text = STOP;
                IsPlaying = true;
                _timerImageSender.Start(); // start timer for getting pictures
            }
            // The first Start in live mode switches frames over to the buffer and restarts the
            // frame count.
            if (IsRealTimeSelected && !_isRealTrackingRunning && _meanShift != null)
            {
                _isRealTrackingRunning = true;
                _imageCounter = 0;
            }
        }

        /// <summary>
        /// Stop camshift app and tmage sender
        /// </summary>
        private void Stop()
        {
            // Sequence mode keeps the tracker and counter, so Start resumes at the next file.
            btnStart.Tag = false; // btnStart called for Start
            btnStart.Text = START;
            IsPlaying = false;
            _timerImageSender.Stop();

            // In live mode, stopping drops the tracker and the buffered frames, so a new target
            // must be selected to resume.
            if (IsRealTimeSelected && _isRealTrackingRunning)
            {
                _meanShift = null;
                _isRealTrackingRunning = false;
                BufferManager.Instance.Reset();
            }
        }

        /// <summary>
        /// Sets all objects to default. Reset sequence
        /// </summary>
        private void ResetSequence()
        {
            // Nothing happens until a folder has been opened and a selection exists.
            if (string.IsNullOrEmpty(_path) || _selection == null)
            {
                return;
            }

            // The counter is reset before LoadSingleImage, so the first frame is shown again.
            _imageCounter = 0;

            Stop();

            TrackingDetailsForm.Instance.Clear();

            // The tracker is dropped, so Start is refused until a new target is selected.
            _meanShift = null;
            _endSequence = false;

            // load thumbnail
            LoadSingleImage();

            if (_images != null)
            {
                _images = null;
            }

            if (tcSource.SelectedTab == tpRealTimeOT)
            {
                BufferManager.Instance.Reset();
            }
        }

        private void ResetFrameCapturer()
        {
            // Stops the camera and unhooks its frame handler. OnClosing calls this before the base
            // close runs.
            if (_frameCapturer != null)
            {
                _frameCapturer.Stop();
                _frameCapturer.FrameCaptured -= this.frameCapturer_FrameCaptured;
            }
        }

        private string GetDiagnosticName()
        {
            // Builds a multi-line text header from the current settings. btnReload_Click passes it
            // as the first argument of the diagnostic save.
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("====================================================================");

            sb.AppendLine(string.Format("\nTracker Diagnostic ---- Date {0}  Time {1}", DateTime.Now.Date, DateTime.Now.TimeOfDay));
            sb.AppendLine("\nSequence name: " + _sequenceName);
            sb.AppendLine("\nTracker type: " + menuComboBoxTrackers.SelectedItem.ToString().ToUpper());
            sb.AppendLine("\nHistogram Type: " + cbHistogramType.SelectedItem.ToString().ToUpper());
            sb.AppendLine(string.Format("\nHistogram Size: [Red] {0} [Green] {1} [Blue] {2} ", txeRedBins.Text, txeGreenBins.Text, txeBlueBins.Text));
            sb.AppendLine(string.Format("\nAdapt when target is lost function is enabled: {0} ", IsFirstAidSelected));
            sb.AppendLine(string.Format("\nCalculate simple target area function is enabled {0} ", menuItemSimpleSize.Checked));

            sb.AppendLine("====================================================================");
            return sb.ToString();
        }

        #region HELPERS
        /// <summary>
        /// Converts "x,y" String to Point
        /// </summary>
        private Point GetPoint(string text)
        {
            // Parses "x,y". For example, "10,20" gives (10,20), and a part that doesn't parse
            // becomes 0. Text without a comma makes str[1] throw IndexOutOfRangeException.
            int x;
            int y = 0;
            string[] str = text.Split(',');
            Int32.TryParse(str[0], out x);
            Int32.TryParse(str[1], out y);
            return new Point(x, y);
        }
        public int SenderInterval
        {
            // Returns 0 only before the timer has been created.
            get
            {
                if (_timerImageSender != null)
                {
                    return _timerImageSender.Interval;
                }
                return 0;
            }
            private set
            {
                // Any value of 0 or below is replaced by TIMER_INTERVAL, so the timer never gets a
                // non-positive interval.
                if (value > 0)
                {
                    _timerImageSender.Interval = value;
                }
                else
                {
                    _timerImageSender.Interval = TIMER_INTERVAL;
                }
            }
        }

        public bool IsRealTimeSelected
        {
            get { return _isRealTimeSelected; }
            private set { _isRealTimeSelected = value; }
        }

        /// <summary>
        /// Reads and writes a static on AdaptiveTargetArea, so the value is shared by every area
        /// and tracker.
        /// </summary>
        bool IsFirstAidSelected
        {
            set
            {
                AdaptiveTargetArea.IsFirstAidEnabled = value;
            }

            get
            {
                return AdaptiveTargetArea.IsFirstAidEnabled;
            }
        }

        private string OpenDiagnosticDestinationPathDialog()
        {
            // The dialog result isn't checked, so cancelling still returns whatever SelectedPath
            // holds.
            FolderBrowserDialog diag = new FolderBrowserDialog();
            diag.ShowNewFolderButton = true;
            diag.Description = "Select destination folder for diagnostic files";
            diag.ShowDialog(this);
            return diag.SelectedPath;
        }
        /// <summary>
        /// Overriden method . Before on close the tasks
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // The camera is stopped and its handler removed before the base close logic runs. The
            // frame buffer is then cleared, and the two helper windows are force-closed.
            ResetFrameCapturer();
            base.OnClosing(e);
            BufferManager.Instance.Reset();
            BackProjectionForm.Instance.ForcedClose();
            TrackingDetailsForm.Instance.ForcedClose();
        }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // The capturer is disposed only after the form has closed.
            if (_frameCapturer != null)
            {
                _frameCapturer.Dispose();
            }
        }
        #endregion
    }
}
