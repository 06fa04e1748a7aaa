/*
 * SetImages stops the timer, keeps the non-null images, shows the first one and restarts the timer
 * only when there are at least two. Each tick then moves to the next image, wrapping back to the
 * first. The Windows Forms timer raises Tick on the UI thread, so the PictureBox is set directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GuiControls
{
    /// <summary>
    /// Shows a list of images one after the other in a PictureBox, changing image every timer
    /// period.
    /// </summary>
    public class ImageCarousel : UserControl
    {
        public PictureBox picture_box;

        private Timer _timer;
        private List<Image> _images = new List<Image>();
        private int _index = 0;

        public ImageCarousel()
        {
            picture_box = new PictureBox();
            picture_box.Dock = DockStyle.Fill;
            Controls.Add(picture_box);

            _timer = new Timer();
            _timer.Interval = 5000;
            _timer.Tick += timer_Tick;
        }

        public void SetTimerPeriod(int ms)
        {
            // A zero or negative period is ignored, and the current one stays (5000 ms unless
            // changed).
            if (ms > 0)
            {
                _timer.Interval = ms;
            }
        }

        /// <summary>
        /// Shows the first image at once; with more than one image the timer starts cycling.
        /// </summary>
        public void SetImages(List<Image> images)
        {
            _timer.Stop();
            // A new list, so later changes to the caller's list do not reach the carousel.
            _images = new List<Image>();
            if (images != null)
            {
                foreach (Image img in images)
                {
                    if (img != null)
                        _images.Add(img);
                }
            }
            _index = 0;
            picture_box.Image = (_images.Count > 0) ? _images[0] : null;
            if (_images.Count > 1)
            {
                _timer.Start();
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (_images.Count > 0)
            {
                // With three images the index runs 0, 1, 2, 0.
                _index = (_index + 1) % _images.Count;
                picture_box.Image = _images[_index];
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stopped before disposal so no further tick changes the image.
                _timer.Stop();
                _timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
