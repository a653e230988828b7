using System;
using AForge.Video.DirectShow;

namespace UI
{
    /// <summary>
    /// Arguments of FrameCapturer.DeviceFound: the cameras found in the last scan.
    /// </summary>
    public class DevicesEventArgs : EventArgs
    {
        public DevicesEventArgs(FilterInfoCollection devices)
        {
            Devices = devices;
        }

        public FilterInfoCollection Devices { get; private set; }
    }

    /// <summary>
    /// Arguments of DeviceDetectedForm.DeviceSelected: the index of the chosen camera.
    /// </summary>
    public class SelectedDeviceEventArgs : EventArgs
    {
        public SelectedDeviceEventArgs(int selectedIndex)
        {
            SelectedIndex = selectedIndex;
        }

        public int SelectedIndex { get; private set; }
    }
}
