/*
 * Drives the main form through its controls and menu items without a user. Find looks a control up
 * by name and falls back to the menu strip's items. Raise invokes protected input handlers by
 * reflection. Two tests point the camera capture at a folder of JPEG frames through the
 * CAMERA_FRAMES variable, then pump messages until frames arrive.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RGBHistogramGenerator;
using RGBHistogramGenerator.Enumerations;
using UI;
using Xunit;

namespace ObjectTracking.Tests
{
    public class FormTests
    {
        private static T Find<T>(Form form, string name) where T : class
        {
            // Searches all nested controls. Menu entries are ToolStripItems rather than Controls,
            // so they are never found here.
            Control[] controls = form.Controls.Find(name, true);
            if (controls.Length > 0)
                return controls[0] as T;
            // Single throws unless the form holds exactly one MenuStrip.
            return Find(form.Controls.OfType<MenuStrip>().Single().Items, name) as T;
        }

        private static ToolStripItem Find(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripMenuItem menu = item as ToolStripMenuItem;
                // Depth first: an item matches by its own name, otherwise the search goes into a
                // menu item's drop-down entries.
                ToolStripItem found = item.Name == name ? item : menu != null ? Find(menu.DropDownItems, name) : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void MainWindowOpensAndGetsBackTheSettingsSavedOnClose()
        {
            ObjectTrackingForm form = new ObjectTrackingForm();
            form.Show();
            Assert.Equal("Object Tracking", form.Text);
            ComboBox histogramType = Find<ComboBox>(form, "cbHistogramType");
            Assert.Equal(new object[] { HistogramType.Unweighted, HistogramType.KernelBased, HistogramType.Weighted },
                histogramType.Items.Cast<object>().ToArray());
            // Changes two settings that the form stores when it closes. The next form instance
            // must then start with them.
            histogramType.SelectedItem = HistogramType.Weighted;
            Find<ToolStripComboBox>(form, "menuComboBoxTrackers").SelectedIndex = 2;
            form.Close();

            ObjectTrackingForm next = new ObjectTrackingForm();
            Assert.Equal(HistogramType.Weighted, Find<ComboBox>(next, "cbHistogramType").SelectedItem);
            Assert.Equal(2, Find<ToolStripComboBox>(next, "menuComboBoxTrackers").SelectedIndex);
            next.Dispose();
        }

        [Fact]
        public void BinBoxesRefuseNegativesAndNonNumbers()
        {
            ObjectTrackingForm form = new ObjectTrackingForm();
            form.Show();
            TextBox red = Find<TextBox>(form, "txeRedBins");
            // The error provider is a private field, so reflection is the only way to read the
            // message shown beside the box.
            ErrorProvider errors = (ErrorProvider)typeof(ObjectTrackingForm)
                .GetField("errorProvider", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);

            red.Text = "-3";
            Assert.False(form.ValidateChildren());
            // A negative count gets the message for zero or negative sizes.
            Assert.Equal("Velikost nesmí nabývat nulových nebo záporných hodnot.", errors.GetError(red));
            red.Text = "abc";
            Assert.False(form.ValidateChildren());
            Assert.Equal("Zadaná hodnota není číslo", errors.GetError(red));
            red.Text = "8";
            // A positive whole number passes validation and clears the error, leaving an empty
            // string.
            Assert.True(form.ValidateChildren());
            Assert.Equal(string.Empty, errors.GetError(red));
            form.Dispose();
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            // Calls a protected On-method such as OnKeyDown, which raises the event as real input
            // would.
            typeof(Control).GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(control, new object[] { e });
        }

        [Fact]
        public void IntervalKeysStepANumberAndLeaveOtherTextAlone()
        {
            ObjectTrackingForm form = new ObjectTrackingForm();
            form.Show();
            TextBox interval = Find<TextBox>(form, "txeTimerInterval");
            interval.Text = "24";
            Raise(interval, "OnKeyDown", new KeyEventArgs(Keys.Up));
            // The Up key adds one: 24 becomes 25.
            Assert.Equal("25", interval.Text);
            foreach (string text in new[] { "", "abc" })
            {
                interval.Text = text;
                // Empty or non-numeric text is left as it is by both Up and Down.
                Raise(interval, "OnKeyDown", new KeyEventArgs(Keys.Up));
                Raise(interval, "OnKeyDown", new KeyEventArgs(Keys.Down));
                Assert.Equal(text, interval.Text);
            }
            form.Dispose();
        }

        [Fact]
        public void MarkTargetWithAnEmptyBoxAndNoTargetYetDoesNothing()
        {
            ObjectTrackingForm form = new ObjectTrackingForm();
            form.Show();
            Button mark = Find<Button>(form, "btnMark");
            // PerformClick raises Click only for a button that can be selected, so the button is
            // made visible first.
            mark.Visible = true;
            mark.PerformClick();
            Assert.False(form.IsPlaying);
            form.Dispose();
        }

        [Fact]
        public void LiveTrackingGoesOnWhenTheIntervalChanges()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            for (int i = 1; i <= 2; i++)
                TrackerTests.Frame(100 + i, 80).Save(Path.Combine(folder, i + ".jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
            // Points capture at the JPEG folder, where the form finds a single device. The
            // variable is cleared in the finally block because it is shared by the whole process.
            Environment.SetEnvironmentVariable("CAMERA_FRAMES", folder);
            ObjectTrackingForm form = new ObjectTrackingForm();
            try
            {
                form.Show();
                // Opening the live tab starts capture. The test then waits until a frame is shown.
                Find<TabControl>(form, "tcSource").SelectedTab = Find<TabPage>(form, "tpRealTimeOT");
                PictureBox live = Find<PictureBox>(form, "pictureBoxRealTracking");
                Assert.True(DiagnosticTests.PumpUntil(() => live.Image != null, 5000));
                // Dragging from (100,80) to (140,120) selects the 40x40 red square, which starts
                // tracking.
                Raise(live, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, 80, 0));
                Raise(live, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 140, 120, 0));
                Assert.True(form.IsPlaying);

                // Changing the timer interval while tracking must not stop it.
                Find<TextBox>(form, "txeTimerInterval").Text = "30";
                Assert.True(form.IsPlaying);
                // With tracking running, the start button stops it.
                Find<Button>(form, "btnStart").PerformClick();
                Assert.False(form.IsPlaying);
            }
            finally
            {
                form.Close();
                Environment.SetEnvironmentVariable("CAMERA_FRAMES", null);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void CameraFramesArriveAtTheChosenResolution()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            for (int i = 1; i <= 2; i++)
                new Bitmap(64, 48).Save(Path.Combine(folder, i + ".jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
            Environment.SetEnvironmentVariable("CAMERA_FRAMES", folder);
            FrameCapturer.IsDefaultResolutionSelected = true;
            FrameCapturer capturer = new FrameCapturer();
            Bitmap captured = null;
            capturer.DeviceFound += (sender, e) =>
            {
                // The frame folder shows up as exactly one device. The device must be set before
                // Start.
                Assert.Equal(1, ((DevicesEventArgs)e).Devices.Count);
                capturer.SetDevice(0);
                capturer.Start();
            };
            capturer.FrameCaptured += (sender, frame) => captured = frame;
            try
            {
                Assert.True(DiagnosticTests.PumpUntil(() => captured != null, 5000));
                Assert.Equal(new Size(320, 240), captured.Size);
                Assert.True(capturer.IsRunning);

                // Stopped, then started again: the frames come again.
                capturer.Stop();
                // Stop does not finish at once, so the test waits until the capturer reports it is
                // no longer running.
                Assert.True(DiagnosticTests.PumpUntil(() => !capturer.IsRunning, 5000));
                // Clears the last frame, so only a frame captured after the restart can satisfy
                // the wait.
                captured = null;
                capturer.Start();
                Assert.True(DiagnosticTests.PumpUntil(() => captured != null, 5000));
            }
            finally
            {
                capturer.Stop();
                Environment.SetEnvironmentVariable("CAMERA_FRAMES", null);
                Directory.Delete(folder, true);
            }
        }
    }
}
