using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tracker;

namespace UI
{
    /// <summary>
    /// Form that displays the result of tracking algorithm in every individual step
    /// </summary>
    public class TrackingDetailsForm : Form
    {
        /// <summary>
        /// Is the form should be close in forced manner.
        /// If this is true it means the form should be close by application and not the user
        /// </summary>
        private bool _isForcedClosed;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox listBox1;

        /// <summary>
        /// Occur when this window is about to close
        /// </summary>
        public event WindowClosed OnWindowClosed;

        /// <summary>
        /// Singleton instance of this form
        /// </summary>
        private static TrackingDetailsForm _instance;

        /// <summary>
        /// Get Singleton instance of this form
        /// </summary>
        public static TrackingDetailsForm Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The instance is created lazily on first access, on the calling thread, which
                    // should be the UI thread.
                    _instance = new TrackingDetailsForm();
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
        /// private constructor
        /// </summary>
        private TrackingDetailsForm()
        {
            // The designer call comes first so that listBox1 exists before any member below
            // touches it.
            this.InitializeComponent();
            this._isForcedClosed = false;
            this.IsLoaded = false;
            // Width is capped at 450 pixels while height may grow to 2000, so the window stays a
            // narrow side panel.
            this.MaximumSize = new System.Drawing.Size(450, 2000);
        }

        /// <summary>
        /// Add record to this window
        /// </summary>
        public void AddRecord(string record)
        {
            this.listBox1.Items.Add(record);
            // Selecting the last item keeps the newest record scrolled into view; with one item
            // the index is 0.
            this.listBox1.SelectedIndex = this.listBox1.Items.Count - 1;
        }

        /// <summary>
        /// Force to close this form
        /// </summary>
        public void ForcedClose()
        {
            this._isForcedClosed = true;
            this.Close();
        }

        /// <summary>
        /// Dock this form to the right side of an specified parent window
        /// </summary>
        /// <param name="parent"></param>
        public void Dock(Form parent)
        {
            // The form is placed against the parent's right edge with its top aligned, so the
            // parent must already have its final bounds.
            this.Location = new Point(parent.Right, parent.Top);
        }

        /// <summary>
        /// Clear all records in this form
        /// </summary>
        public void Clear()
        {
            this.listBox1.Items.Clear();
        }

        /// <summary>
        /// Before this form is going to close
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Unless ForcedClose set the flag, the close is cancelled and the form is only hidden,
            // so the singleton instance stays usable.
            e.Cancel = !(this._isForcedClosed);
            base.OnClosing(e);

            // Hiding runs even for a forced close, before the form is destroyed.
            this.Visible = false;
            this.ShowInTaskbar = false;

            // Listeners receive true when the window was only hidden and false when it is really
            // closing.
            if (OnWindowClosed != null)
                OnWindowClosed(e.Cancel);
        }

        /// <summary>
        /// When this form is being shown
        /// </summary>
        /// <param name="e"></param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The taskbar entry removed on hide is restored each time the form is shown again.
            this.ShowInTaskbar = true;
        }

        /// <summary>
        /// When this form is loaded at the first time
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // IsLoaded becomes true only after the base Load handlers have run.
            IsLoaded = true;
        }

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(0, 0);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(719, 335);
            this.listBox1.TabIndex = 0;
            // 
            // TrackingDetailsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(719, 335);
            this.Controls.Add(this.listBox1);
            this.Name = "TrackingDetailsForm";
            this.Text = "Tracker output";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
