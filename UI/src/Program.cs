/*
 * Runs the object tracking window as the application's main form on a single-threaded apartment
 * thread.
 */
using System;
using System.Windows.Forms;
using RGBHistogramGenerator;

namespace UI
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new ObjectTrackingForm());
        }
    }
}
