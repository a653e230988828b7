/*
 * Shows a fixed dialog listing the names of the capture devices it is given. The OK button, which
 * is also the Enter key, raises DeviceSelected with the index of the highlighted entry and then
 * closes the dialog. The list positions match the positions in the device collection.
 */
using System;
using System.Windows.Forms;
using AForge.Video.DirectShow;

namespace UI
{
    /// <summary>
    /// Lists the cameras found; confirming a chosen one raises DeviceSelected and closes.
    /// </summary>
    public class DeviceDetectedForm : Form
    {
        private ListBox listBoxDevices;
        private Button btnOk;

        public event EventHandler DeviceSelected;

        public DeviceDetectedForm(FilterInfoCollection devices)
        {
            this.InitializeComponent();
            for (int i = 0; i < devices.Count; i++)
            {
                this.listBoxDevices.Items.Add(devices[i].Name);
            }
            // Preselects the first camera, so the collection must hold at least one device; on an
            // empty list this setter throws.
            this.listBoxDevices.SelectedIndex = 0;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (DeviceSelected != null)
                DeviceSelected(this, new SelectedDeviceEventArgs(this.listBoxDevices.SelectedIndex));
            this.Close();
        }

        private void InitializeComponent()
        {
            this.listBoxDevices = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBoxDevices
            // 
            this.listBoxDevices.Location = new System.Drawing.Point(12, 12);
            this.listBoxDevices.Name = "listBoxDevices";
            this.listBoxDevices.Size = new System.Drawing.Size(260, 95);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(197, 115);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // DeviceDetectedForm
            // 
            this.AcceptButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(284, 150);
            this.Controls.Add(this.listBoxDevices);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DeviceDetectedForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select camera";
            this.ResumeLayout(false);
        }
    }
}
