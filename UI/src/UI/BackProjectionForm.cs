using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace UI
{
    /// <summary>
    /// Form that displays the back projection result
    /// </summary>
    public class BackProjectionForm : Form
    {
        private const int DEFAULT_PADDING = 40;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBoxBP;


        /// <summary>
        /// Occur when this window is about to close
        /// </summary>
        public event WindowClosed OnWindowClosed;

        /// <summary>
        /// Singleton instance of this form
        /// </summary>
        private static BackProjectionForm _instance;

        /// <summary>
        /// The main form this window is docked to
        /// </summary>
        private Form _parent;

        /// <summary>
        /// Get Singleton instance of this form
        /// </summary>
        public static BackProjectionForm Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The instance is created lazily; SetParent must still be called before
                    // docking.
                    _instance = new BackProjectionForm();
                }

                return _instance;
            }
            private set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Get a value indicating whether this form has been loaded
        /// </summary>
        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Get or set a value indicating whether this form should be close in forced manner
        /// </summary>
        private bool IsForcedClosing { get; set; }


        /// <summary>
        /// Private constructor
        /// </summary>
        private BackProjectionForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Set the main form of this window
        /// </summary>
        public static void SetParent(Form parent)
        {
            //  set the "MaximizeBox" to false to prevent state change which will generate a repaint request

            BackProjectionForm.Instance.MaximizeBox = false;
            // The parent is stored for DockWindow, which reads its bounds, so SetParent must be
            // called before DockWindow.
            BackProjectionForm.Instance._parent = parent;

            // Manual start position lets the Location assigned by DockWindow take effect instead
            // of the system default.
            BackProjectionForm.Instance.StartPosition = FormStartPosition.Manual;
            // The flag starts false here, so user closes are turned into hides until ForcedClose
            // is called.
            BackProjectionForm.Instance.IsForcedClosing = false;
            // The window starts hidden and is shown only when activated.
            BackProjectionForm.Instance.Visible = false;
        }

        /// <summary>
        /// Set an image to the picture field
        /// </summary>
        /// <param name="bmp"></param>
        public void SetImage(Bitmap bmp)
        {
            // The picture box holds a reference to the given bitmap; the caller must not dispose
            // it while it is displayed.
            this.pictureBoxBP.Image = bmp;
        }

        /// <summary>
        /// Dock up this window to the main form
        /// </summary>
        public void DockWindow()
        {
            // set this window docked to the parent
            this.Location = new Point(_parent.Right, _parent.Top);
        }

        /// <summary>
        /// Force to close this window
        /// </summary>
        public void ForcedClose()
        {
            // The flag is set before Close so that OnClosing lets the close go through.
            IsForcedClosing = true;
            Close();
        }

        /// <summary>
        /// When this window is loaded
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            IsLoaded = true;
        }

        /// <summary>
        /// Before this window is going to close
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // A close not requested through ForcedClose is cancelled; the window is only hidden
            // and the singleton survives.
            e.Cancel = !IsForcedClosing;
            base.OnClosing(e);

            this.Visible = false;
            this.ShowInTaskbar = false;

            // Listeners receive true for a hide and false for a real close.
            if (OnWindowClosed != null)
                OnWindowClosed(e.Cancel);
        }

        /// <summary>
        /// When this window is activated or being focused
        /// </summary>
        /// <param name="e"></param>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            // Display this window when it's actived
            this.Visible = true;
            // The taskbar entry is restored together with visibility, undoing what OnClosing hid.
            this.ShowInTaskbar = true;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBoxBP = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBP)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxBP
            // 
            this.pictureBoxBP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxBP.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxBP.Name = "pictureBoxBP";
            this.pictureBoxBP.Size = new System.Drawing.Size(586, 327);
            this.pictureBoxBP.TabIndex = 0;
            this.pictureBoxBP.TabStop = false;
            // 
            // BackProjectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(586, 327);
            this.Controls.Add(this.pictureBoxBP);
            this.Name = "BackProjectionForm";
            this.Text = "Back Projection";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBP)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
