/*
 * Saves tracking frames, with the target rectangle drawn on, and optional back-projection images
 * as numbered files in a per-session folder under a fixed root. NewFolderRequest must run first.
 * It sets the shared folder path and resets the counter that SaveImagesSet increments, so each
 * later call writes one numbered pair into the latest folder.
 */
using System;
using System.IO;
using System.Drawing;
using TrackerGraphic;

namespace Diagnostic {
    public static class ImageManager {
        private const string PATH = @"C:\CameraStore\Picture sets\";
        private const string EXTENSION = ".jpg";
        private const string BACKPROJECTION = "bp";
        private static int _imageCounter;
        private static string _folderPath;
        private static Pen _penTarget = new Pen(Color.Green);

        public static void NewFolderRequest() {
            string[] paths = Directory.GetDirectories(PATH);

            // The folder name is one more than the count of existing subfolders, e.g. three
            // present gives "4".
            _folderPath = Path.Combine(PATH, (paths.Length + 1).ToString());
            Directory.CreateDirectory(_folderPath);

            _imageCounter = 0;
        }

        public static void SaveImagesSet(Bitmap trackingW, Bitmap backProjection, Size size, TargetArea area) {
            // The counter is raised before saving, so the first set after NewFolderRequest is
            // named "1.jpg" and "1bp.jpg".
            _imageCounter++;
            if (area != null && area.ObjectArea != null) {
                // The rectangle is drawn onto the caller's own bitmap before any thumbnail is
                // made, so it also appears in the scaled copy.
                using (Graphics gfx = Graphics.FromImage(trackingW)) {
                    gfx.DrawRectangle(_penTarget, area.ObjectArea.AreaRectangle);
                }
            }
            if (!size.IsEmpty) {
                // An empty size saves both images at full size; otherwise both are scaled to
                // exactly this width and height.
                trackingW = (Bitmap)trackingW.GetThumbnailImage(size.Width, size.Height, null, IntPtr.Zero);
                if (backProjection != null) {
                    backProjection = (Bitmap)backProjection.GetThumbnailImage(size.Width, size.Height, null, IntPtr.Zero);
                }
            }
            if (trackingW != null) {
                trackingW.Save(Path.Combine(_folderPath, GenerateLabel(false, _imageCounter)), System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            if (backProjection != null) {
                backProjection.Save(Path.Combine(_folderPath, GenerateLabel(true, _imageCounter)));
            }
            if (!size.IsEmpty) {
                // The thumbnails made above are released; the caller's bitmaps stay as they are.
                trackingW.Dispose();
                if (backProjection != null) {
                    backProjection.Dispose();
                }
            }
        }

        private static string GenerateLabel(bool backProjection, int count) {
            string res = count.ToString();
            res = backProjection ? res + BACKPROJECTION : res;
            res = res + EXTENSION;
            return res;
        }
    }
}
