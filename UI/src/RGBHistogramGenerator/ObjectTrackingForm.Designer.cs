namespace RGBHistogramGenerator
{
    partial class ObjectTrackingForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnResetSequence;
        private System.Windows.Forms.TextBox txeTimerInterval;
        private System.Windows.Forms.Label lblImageSender;
        private System.Windows.Forms.Label lblImageSendMS;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.TextBox txeScaleRatio;
        private System.Windows.Forms.Label lblScaleAdaptation;
        private System.Windows.Forms.GroupBox gbHistogramSize;
        private System.Windows.Forms.TextBox txeBlueBins;
        private System.Windows.Forms.TextBox txeGreenBins;
        private System.Windows.Forms.TextBox txeRedBins;
        private System.Windows.Forms.Label lblBlue;
        private System.Windows.Forms.Label lblGreen;
        private System.Windows.Forms.Label lblRedBins;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.GroupBox gbControl;
        private System.Windows.Forms.ComboBox cbHistogramType;
        private System.Windows.Forms.Label lblHistogramType;
        private System.Windows.Forms.Label lblPercent;
        private System.Windows.Forms.TabControl tcSource;
        private System.Windows.Forms.TabPage tpSequenceOT;
        private System.Windows.Forms.PictureBox pictureBoxTracker;
        private System.Windows.Forms.TabPage tpRealTimeOT;
        private System.Windows.Forms.PictureBox pictureBoxRealTracking;
        private System.Windows.Forms.CheckBox chbDiagnostic;
        private System.Windows.Forms.CheckBox chbSaveImages;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuSettings;
        private System.Windows.Forms.ToolStripMenuItem menuInnerTrackers;
        private System.Windows.Forms.ToolStripMenuItem menuView;
        private System.Windows.Forms.ToolStripMenuItem menuTrackingDetails;
        private System.Windows.Forms.ToolStripMenuItem menuInnerBP;
        private System.Windows.Forms.ToolStripComboBox menuComboBoxTrackers;
        private System.Windows.Forms.ToolStripMenuItem menuInnerFirstAid;
        private System.Windows.Forms.ToolStripMenuItem menuInnerResolution;
        private System.Windows.Forms.ToolStripMenuItem menuInner320x240;
        private System.Windows.Forms.ToolStripMenuItem menuInner640x480;
        private System.Windows.Forms.ToolStripMenuItem recordToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuItemStartRecording;
        private System.Windows.Forms.TextBox txtTopLeft;
        private System.Windows.Forms.Button btnMark;
        private System.Windows.Forms.ToolStripMenuItem menuItemSimpleSize;
        private System.Windows.Forms.Label lblY;
        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.Label lblYValue;
        private System.Windows.Forms.Label lblXValue;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnResetSequence = new System.Windows.Forms.Button();
            this.txeTimerInterval = new System.Windows.Forms.TextBox();
            this.lblImageSender = new System.Windows.Forms.Label();
            this.lblImageSendMS = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.txeScaleRatio = new System.Windows.Forms.TextBox();
            this.lblScaleAdaptation = new System.Windows.Forms.Label();
            this.gbHistogramSize = new System.Windows.Forms.GroupBox();
            this.cbHistogramType = new System.Windows.Forms.ComboBox();
            this.lblHistogramType = new System.Windows.Forms.Label();
            this.lblBlue = new System.Windows.Forms.Label();
            this.lblGreen = new System.Windows.Forms.Label();
            this.lblRedBins = new System.Windows.Forms.Label();
            this.txeBlueBins = new System.Windows.Forms.TextBox();
            this.txeGreenBins = new System.Windows.Forms.TextBox();
            this.txeRedBins = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.gbControl = new System.Windows.Forms.GroupBox();
            this.lblPercent = new System.Windows.Forms.Label();
            this.txtTopLeft = new System.Windows.Forms.TextBox();
            this.btnMark = new System.Windows.Forms.Button();
            this.tcSource = new System.Windows.Forms.TabControl();
            this.tpSequenceOT = new System.Windows.Forms.TabPage();
            this.pictureBoxTracker = new System.Windows.Forms.PictureBox();
            this.tpRealTimeOT = new System.Windows.Forms.TabPage();
            this.pictureBoxRealTracking = new System.Windows.Forms.PictureBox();
            this.chbDiagnostic = new System.Windows.Forms.CheckBox();
            this.chbSaveImages = new System.Windows.Forms.CheckBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuInnerTrackers = new System.Windows.Forms.ToolStripMenuItem();
            this.menuComboBoxTrackers = new System.Windows.Forms.ToolStripComboBox();
            this.menuInnerFirstAid = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSimpleSize = new System.Windows.Forms.ToolStripMenuItem();
            this.menuInnerResolution = new System.Windows.Forms.ToolStripMenuItem();
            this.menuInner320x240 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuInner640x480 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTrackingDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.menuInnerBP = new System.Windows.Forms.ToolStripMenuItem();
            this.recordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemStartRecording = new System.Windows.Forms.ToolStripMenuItem();
            this.lblX = new System.Windows.Forms.Label();
            this.lblY = new System.Windows.Forms.Label();
            this.lblXValue = new System.Windows.Forms.Label();
            this.lblYValue = new System.Windows.Forms.Label();
            this.gbHistogramSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.gbControl.SuspendLayout();
            this.tcSource.SuspendLayout();
            this.tpSequenceOT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTracker)).BeginInit();
            this.tpRealTimeOT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRealTracking)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(22, 28);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(75, 25);
            this.btnOpen.TabIndex = 0;
            this.btnOpen.Text = "Open";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnResetSequence
            // 
            this.btnResetSequence.Location = new System.Drawing.Point(22, 59);
            this.btnResetSequence.Name = "btnResetSequence";
            this.btnResetSequence.Size = new System.Drawing.Size(75, 23);
            this.btnResetSequence.TabIndex = 1;
            this.btnResetSequence.Text = "Reload";
            this.btnResetSequence.UseVisualStyleBackColor = true;
            this.btnResetSequence.Click += new System.EventHandler(this.btnReload_Click);
            // 
            // txeTimerInterval
            // 
            this.txeTimerInterval.Location = new System.Drawing.Point(103, 94);
            this.txeTimerInterval.MaxLength = 5;
            this.txeTimerInterval.Name = "txeTimerInterval";
            this.txeTimerInterval.Size = new System.Drawing.Size(55, 20);
            this.txeTimerInterval.TabIndex = 5;
            this.txeTimerInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblImageSender
            // 
            this.lblImageSender.AutoSize = true;
            this.lblImageSender.Location = new System.Drawing.Point(22, 100);
            this.lblImageSender.Name = "lblImageSender";
            this.lblImageSender.Size = new System.Drawing.Size(57, 13);
            this.lblImageSender.TabIndex = 6;
            this.lblImageSender.Text = "Frame rate";
            // 
            // lblImageSendMS
            // 
            this.lblImageSendMS.AutoSize = true;
            this.lblImageSendMS.Location = new System.Drawing.Point(164, 97);
            this.lblImageSendMS.Name = "lblImageSendMS";
            this.lblImageSendMS.Size = new System.Drawing.Size(20, 13);
            this.lblImageSendMS.TabIndex = 7;
            this.lblImageSendMS.Text = "ms";
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(103, 28);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.TabIndex = 8;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // txeScaleRatio
            // 
            this.txeScaleRatio.Location = new System.Drawing.Point(137, 116);
            this.txeScaleRatio.Name = "txeScaleRatio";
            this.txeScaleRatio.Size = new System.Drawing.Size(39, 20);
            this.txeScaleRatio.TabIndex = 9;
            this.txeScaleRatio.Text = "0";
            this.txeScaleRatio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblScaleAdaptation
            // 
            this.lblScaleAdaptation.AutoSize = true;
            this.lblScaleAdaptation.Location = new System.Drawing.Point(22, 119);
            this.lblScaleAdaptation.Name = "lblScaleAdaptation";
            this.lblScaleAdaptation.Size = new System.Drawing.Size(113, 13);
            this.lblScaleAdaptation.TabIndex = 10;
            this.lblScaleAdaptation.Text = "Scale adaptation ratio:";
            // 
            // gbHistogramSize
            // 
            this.gbHistogramSize.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbHistogramSize.Controls.Add(this.cbHistogramType);
            this.gbHistogramSize.Controls.Add(this.lblHistogramType);
            this.gbHistogramSize.Controls.Add(this.lblBlue);
            this.gbHistogramSize.Controls.Add(this.lblGreen);
            this.gbHistogramSize.Controls.Add(this.lblRedBins);
            this.gbHistogramSize.Controls.Add(this.txeBlueBins);
            this.gbHistogramSize.Controls.Add(this.txeGreenBins);
            this.gbHistogramSize.Controls.Add(this.txeRedBins);
            this.gbHistogramSize.Location = new System.Drawing.Point(637, 27);
            this.gbHistogramSize.Name = "gbHistogramSize";
            this.gbHistogramSize.Size = new System.Drawing.Size(135, 168);
            this.gbHistogramSize.TabIndex = 12;
            this.gbHistogramSize.TabStop = false;
            this.gbHistogramSize.Text = "Histogram size";
            // 
            // cbHistogramType
            // 
            this.cbHistogramType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHistogramType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbHistogramType.FormattingEnabled = true;
            this.cbHistogramType.Location = new System.Drawing.Point(16, 135);
            this.cbHistogramType.Name = "cbHistogramType";
            this.cbHistogramType.Size = new System.Drawing.Size(113, 21);
            this.cbHistogramType.TabIndex = 17;
            // 
            // lblHistogramType
            // 
            this.lblHistogramType.AutoSize = true;
            this.lblHistogramType.Location = new System.Drawing.Point(14, 119);
            this.lblHistogramType.Name = "lblHistogramType";
            this.lblHistogramType.Size = new System.Drawing.Size(80, 13);
            this.lblHistogramType.TabIndex = 16;
            this.lblHistogramType.Text = "Histogram type:";
            // 
            // lblBlue
            // 
            this.lblBlue.AutoSize = true;
            this.lblBlue.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            this.lblBlue.Location = new System.Drawing.Point(57, 85);
            this.lblBlue.Name = "lblBlue";
            this.lblBlue.Size = new System.Drawing.Size(28, 13);
            this.lblBlue.TabIndex = 15;
            this.lblBlue.Text = "Blue";
            // 
            // lblGreen
            // 
            this.lblGreen.AutoSize = true;
            this.lblGreen.ForeColor = System.Drawing.Color.Green;
            this.lblGreen.Location = new System.Drawing.Point(58, 59);
            this.lblGreen.Name = "lblGreen";
            this.lblGreen.Size = new System.Drawing.Size(36, 13);
            this.lblGreen.TabIndex = 14;
            this.lblGreen.Text = "Green";
            // 
            // lblRedBins
            // 
            this.lblRedBins.AutoSize = true;
            this.lblRedBins.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.lblRedBins.Location = new System.Drawing.Point(58, 33);
            this.lblRedBins.Name = "lblRedBins";
            this.lblRedBins.Size = new System.Drawing.Size(27, 13);
            this.lblRedBins.TabIndex = 13;
            this.lblRedBins.Text = "Red";
            // 
            // txeBlueBins
            // 
            this.txeBlueBins.Location = new System.Drawing.Point(17, 82);
            this.txeBlueBins.MaxLength = 3;
            this.txeBlueBins.Name = "txeBlueBins";
            this.txeBlueBins.Size = new System.Drawing.Size(35, 20);
            this.txeBlueBins.TabIndex = 2;
            this.txeBlueBins.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txeGreenBins
            // 
            this.txeGreenBins.Location = new System.Drawing.Point(17, 56);
            this.txeGreenBins.MaxLength = 3;
            this.txeGreenBins.Name = "txeGreenBins";
            this.txeGreenBins.Size = new System.Drawing.Size(35, 20);
            this.txeGreenBins.TabIndex = 1;
            this.txeGreenBins.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txeRedBins
            // 
            this.txeRedBins.Location = new System.Drawing.Point(17, 30);
            this.txeRedBins.MaxLength = 3;
            this.txeRedBins.Name = "txeRedBins";
            this.txeRedBins.Size = new System.Drawing.Size(35, 20);
            this.txeRedBins.TabIndex = 0;
            this.txeRedBins.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // gbControl
            // 
            this.gbControl.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbControl.Controls.Add(this.lblYValue);
            this.gbControl.Controls.Add(this.lblPercent);
            this.gbControl.Controls.Add(this.lblXValue);
            this.gbControl.Controls.Add(this.txtTopLeft);
            this.gbControl.Controls.Add(this.lblY);
            this.gbControl.Controls.Add(this.btnOpen);
            this.gbControl.Controls.Add(this.lblX);
            this.gbControl.Controls.Add(this.btnMark);
            this.gbControl.Controls.Add(this.btnResetSequence);
            this.gbControl.Controls.Add(this.txeTimerInterval);
            this.gbControl.Controls.Add(this.lblScaleAdaptation);
            this.gbControl.Controls.Add(this.lblImageSender);
            this.gbControl.Controls.Add(this.txeScaleRatio);
            this.gbControl.Controls.Add(this.lblImageSendMS);
            this.gbControl.Controls.Add(this.btnStart);
            this.gbControl.Location = new System.Drawing.Point(424, 27);
            this.gbControl.Name = "gbControl";
            this.gbControl.Size = new System.Drawing.Size(207, 245);
            this.gbControl.TabIndex = 14;
            this.gbControl.TabStop = false;
            this.gbControl.Text = "Control";
            // 
            // lblPercent
            // 
            this.lblPercent.AutoSize = true;
            this.lblPercent.Location = new System.Drawing.Point(182, 119);
            this.lblPercent.Name = "lblPercent";
            this.lblPercent.Size = new System.Drawing.Size(15, 13);
            this.lblPercent.TabIndex = 15;
            this.lblPercent.Text = "%";
            // 
            // txtTopLeft
            // 
            this.txtTopLeft.Location = new System.Drawing.Point(20, 176);
            this.txtTopLeft.Name = "txtTopLeft";
            this.txtTopLeft.Size = new System.Drawing.Size(74, 20);
            this.txtTopLeft.TabIndex = 25;
            // 
            // btnMark
            // 
            this.btnMark.Location = new System.Drawing.Point(109, 173);
            this.btnMark.Name = "btnMark";
            this.btnMark.Size = new System.Drawing.Size(75, 23);
            this.btnMark.TabIndex = 24;
            this.btnMark.Text = "Mark target";
            this.btnMark.UseVisualStyleBackColor = true;
            this.btnMark.Click += new System.EventHandler(this.btnMark_Click);
            // 
            // tcSource
            // 
            this.tcSource.Controls.Add(this.tpSequenceOT);
            this.tcSource.Controls.Add(this.tpRealTimeOT);
            this.tcSource.Location = new System.Drawing.Point(12, 27);
            this.tcSource.Name = "tcSource";
            this.tcSource.SelectedIndex = 0;
            this.tcSource.Size = new System.Drawing.Size(343, 286);
            this.tcSource.TabIndex = 15;
            // 
            // tpSequenceOT
            // 
            this.tpSequenceOT.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tpSequenceOT.Controls.Add(this.pictureBoxTracker);
            this.tpSequenceOT.Location = new System.Drawing.Point(4, 22);
            this.tpSequenceOT.Name = "tpSequenceOT";
            this.tpSequenceOT.Padding = new System.Windows.Forms.Padding(3);
            this.tpSequenceOT.Size = new System.Drawing.Size(335, 260);
            this.tpSequenceOT.TabIndex = 0;
            this.tpSequenceOT.Text = "Sequence";
            // 
            // pictureBoxTracker
            // 
            this.pictureBoxTracker.Location = new System.Drawing.Point(6, 6);
            this.pictureBoxTracker.Name = "pictureBoxTracker";
            this.pictureBoxTracker.Size = new System.Drawing.Size(320, 240);
            this.pictureBoxTracker.TabIndex = 17;
            this.pictureBoxTracker.TabStop = false;
            // 
            // tpRealTimeOT
            // 
            this.tpRealTimeOT.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tpRealTimeOT.Controls.Add(this.pictureBoxRealTracking);
            this.tpRealTimeOT.Location = new System.Drawing.Point(4, 22);
            this.tpRealTimeOT.Name = "tpRealTimeOT";
            this.tpRealTimeOT.Padding = new System.Windows.Forms.Padding(3);
            this.tpRealTimeOT.Size = new System.Drawing.Size(335, 260);
            this.tpRealTimeOT.TabIndex = 1;
            this.tpRealTimeOT.Text = "Real time";
            // 
            // pictureBoxRealTracking
            // 
            this.pictureBoxRealTracking.Location = new System.Drawing.Point(6, 6);
            this.pictureBoxRealTracking.Name = "pictureBoxRealTracking";
            this.pictureBoxRealTracking.Size = new System.Drawing.Size(320, 240);
            this.pictureBoxRealTracking.TabIndex = 18;
            this.pictureBoxRealTracking.TabStop = false;
            // 
            // chbDiagnostic
            // 
            this.chbDiagnostic.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbDiagnostic.AutoSize = true;
            this.chbDiagnostic.Location = new System.Drawing.Point(637, 227);
            this.chbDiagnostic.Name = "chbDiagnostic";
            this.chbDiagnostic.Size = new System.Drawing.Size(105, 17);
            this.chbDiagnostic.TabIndex = 21;
            this.chbDiagnostic.Text = "Diagnostic mode";
            this.chbDiagnostic.UseVisualStyleBackColor = true;
            // 
            // chbSaveImages
            // 
            this.chbSaveImages.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbSaveImages.AutoSize = true;
            this.chbSaveImages.Location = new System.Drawing.Point(637, 255);
            this.chbSaveImages.Name = "chbSaveImages";
            this.chbSaveImages.Size = new System.Drawing.Size(87, 17);
            this.chbSaveImages.TabIndex = 22;
            this.chbSaveImages.Text = "Save images";
            this.chbSaveImages.UseVisualStyleBackColor = true;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSettings,
            this.menuView,
            this.recordToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(784, 24);
            this.menuStrip1.TabIndex = 23;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // menuSettings
            // 
            this.menuSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuInnerTrackers,
            this.menuInnerResolution});
            this.menuSettings.Name = "menuSettings";
            this.menuSettings.Size = new System.Drawing.Size(61, 20);
            this.menuSettings.Text = "Settings";
            // 
            // menuInnerTrackers
            // 
            this.menuInnerTrackers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuInnerTrackers.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuComboBoxTrackers,
            this.menuInnerFirstAid,
            this.menuItemSimpleSize});
            this.menuInnerTrackers.Name = "menuInnerTrackers";
            this.menuInnerTrackers.Size = new System.Drawing.Size(163, 22);
            this.menuInnerTrackers.Text = "Tracker";
            // 
            // menuComboBoxTrackers
            // 
            this.menuComboBoxTrackers.CausesValidation = false;
            this.menuComboBoxTrackers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.menuComboBoxTrackers.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.menuComboBoxTrackers.Items.AddRange(new object[] {
            "Mean Shift",
            "Continously Adaptive Mean Shift ",
            "Continously Adaptive Mean Shift DM"});
            this.menuComboBoxTrackers.Name = "menuComboBoxTrackers";
            this.menuComboBoxTrackers.Size = new System.Drawing.Size(250, 23);
            // 
            // menuInnerFirstAid
            // 
            this.menuInnerFirstAid.CheckOnClick = true;
            this.menuInnerFirstAid.Name = "menuInnerFirstAid";
            this.menuInnerFirstAid.Size = new System.Drawing.Size(310, 22);
            this.menuInnerFirstAid.Text = "Adapt when target is lost";
            // 
            // menuItemSimpleSize
            // 
            this.menuItemSimpleSize.Name = "menuItemSimpleSize";
            this.menuItemSimpleSize.Size = new System.Drawing.Size(310, 22);
            this.menuItemSimpleSize.Text = "Calculate simple target area";
            // 
            // menuInnerResolution
            // 
            this.menuInnerResolution.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuInner320x240,
            this.menuInner640x480});
            this.menuInnerResolution.Name = "menuInnerResolution";
            this.menuInnerResolution.Size = new System.Drawing.Size(163, 22);
            this.menuInnerResolution.Text = "Frame resolution";
            // 
            // menuInner320x240
            // 
            this.menuInner320x240.CheckOnClick = true;
            this.menuInner320x240.Name = "menuInner320x240";
            this.menuInner320x240.Size = new System.Drawing.Size(121, 22);
            this.menuInner320x240.Text = "320 x 240";
            // 
            // menuInner640x480
            // 
            this.menuInner640x480.CheckOnClick = true;
            this.menuInner640x480.Name = "menuInner640x480";
            this.menuInner640x480.Size = new System.Drawing.Size(121, 22);
            this.menuInner640x480.Text = "640 x 480";
            // 
            // menuView
            // 
            this.menuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTrackingDetails,
            this.menuInnerBP});
            this.menuView.Name = "menuView";
            this.menuView.Size = new System.Drawing.Size(44, 20);
            this.menuView.Text = "View";
            // 
            // menuTrackingDetails
            // 
            this.menuTrackingDetails.CheckOnClick = true;
            this.menuTrackingDetails.Name = "menuTrackingDetails";
            this.menuTrackingDetails.Size = new System.Drawing.Size(198, 22);
            this.menuTrackingDetails.Text = "Output window";
            // 
            // menuInnerBP
            // 
            this.menuInnerBP.CheckOnClick = true;
            this.menuInnerBP.Name = "menuInnerBP";
            this.menuInnerBP.Size = new System.Drawing.Size(198, 22);
            this.menuInnerBP.Text = "Backprojection window";
            // 
            // recordToolStripMenuItem
            // 
            this.recordToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemStartRecording});
            this.recordToolStripMenuItem.Name = "recordToolStripMenuItem";
            this.recordToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.recordToolStripMenuItem.Text = "Record";
            // 
            // menuItemStartRecording
            // 
            this.menuItemStartRecording.Name = "menuItemStartRecording";
            this.menuItemStartRecording.Size = new System.Drawing.Size(152, 22);
            this.menuItemStartRecording.Text = "Start recording";
            // 
            // lblX
            // 
            this.lblX.AutoSize = true;
            this.lblX.Location = new System.Drawing.Point(22, 138);
            this.lblX.Name = "lblX";
            this.lblX.Size = new System.Drawing.Size(20, 13);
            this.lblX.TabIndex = 18;
            this.lblX.Text = "X: ";
            this.lblX.Visible = false;
            // 
            // lblY
            // 
            this.lblY.AutoSize = true;
            this.lblY.Location = new System.Drawing.Point(22, 156);
            this.lblY.Name = "lblY";
            this.lblY.Size = new System.Drawing.Size(23, 13);
            this.lblY.TabIndex = 24;
            this.lblY.Text = "Y:  ";
            this.lblY.Visible = false;
            // 
            // lblXValue
            // 
            this.lblXValue.AutoSize = true;
            this.lblXValue.Location = new System.Drawing.Point(48, 138);
            this.lblXValue.Name = "lblXValue";
            this.lblXValue.Size = new System.Drawing.Size(0, 13);
            this.lblXValue.TabIndex = 25;
            // 
            // lblYValue
            // 
            this.lblYValue.AutoSize = true;
            this.lblYValue.Location = new System.Drawing.Point(48, 156);
            this.lblYValue.Name = "lblYValue";
            this.lblYValue.Size = new System.Drawing.Size(0, 13);
            this.lblYValue.TabIndex = 27;
            // 
            // ObjectTrackingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 335);
            this.Controls.Add(this.tcSource);
            this.Controls.Add(this.chbSaveImages);
            this.Controls.Add(this.chbDiagnostic);
            this.Controls.Add(this.gbControl);
            this.Controls.Add(this.gbHistogramSize);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(800, 320);
            this.Name = "ObjectTrackingForm";
            this.Text = "Object Tracking";
            this.gbHistogramSize.ResumeLayout(false);
            this.gbHistogramSize.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.gbControl.ResumeLayout(false);
            this.gbControl.PerformLayout();
            this.tcSource.ResumeLayout(false);
            this.tpSequenceOT.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTracker)).EndInit();
            this.tpRealTimeOT.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRealTracking)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
