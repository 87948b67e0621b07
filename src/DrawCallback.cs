/*
 * Shows frames rendered by native code in a Silverlight Image through a WriteableBitmap. draw
 * copies the pixel data into a managed buffer on the calling thread, then copies it into the
 * bitmap on the UI dispatcher. On a quarter turn, orientationChanged rotates the current contents
 * and swaps the bitmap's width and height, so native code must query getWidth and getHeight again
 * and send frames of the new size. m_bitmapLock guards the bitmap, the buffer and its recorded
 * size across these threads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using Microsoft.Phone.Controls;

namespace Tallarel
{
    public class DrawCallback : Tallarel.IDrawCallback
    {
        Image                   m_image;
        WriteableBitmap         m_bitmap;
        /// <summary>
        /// Guards m_bitmap, m_buffer and the recorded buffer size, which both the native caller's
        /// thread and the UI thread touch.
        /// </summary>
        object                  m_bitmapLock = new object();
        /// <summary>
        /// Reused from frame to frame and reallocated only when the byte count changes.
        /// </summary>
        byte[]                  m_buffer;
        PageOrientation         m_lastOrientation;
        /// <summary>
        /// Size of the frame held in m_buffer. It is checked again on the UI thread because a
        /// rotation may resize the bitmap after the copy.
        /// </summary>
        int                     m_nBufferImageWidth;
        int                     m_nBufferImageHeight;

        public DrawCallback(System.Windows.Controls.Image _image, PageOrientation _pageOrientation)
        {
            m_image             = _image;
            // The bitmap starts at the Image control's layout size, so the Image needs an explicit
            // Width and Height before construction.
            m_bitmap            = new WriteableBitmap((int)m_image.Width, (int)m_image.Height);
            m_image.Source      = m_bitmap;
            // Seeds the orientation that the first rotation is measured from.
            m_lastOrientation   = _pageOrientation;
        }

        public void orientationChanged(object _sender, OrientationChangedEventArgs _e)
        {
            lock (m_bitmapLock)
            {
                PageOrientation currentOrientation  = _e.Orientation;
                int             nAngle              = 0;
                // The angle depends on both the new and the previous orientation. PortraitUp to
                // LandscapeRight gives 90, LandscapeRight to LandscapeLeft gives 180,
                // LandscapeLeft to Portrait gives 90, and other moves into portrait give -90.
                // Orientations not listed, such as PortraitDown, leave the angle at 0.
                switch (currentOrientation)
                {
                    case PageOrientation.Landscape:
                    case PageOrientation.LandscapeRight:
                        nAngle = PageOrientation.PortraitUp == m_lastOrientation ? 90 : 180;
                        break;
                    case PageOrientation.LandscapeLeft:
                        nAngle = PageOrientation.LandscapeRight == m_lastOrientation ? 180 : -90;
                        break;
                    case PageOrientation.Portrait:
                    case PageOrientation.PortraitUp:
                        nAngle = PageOrientation.LandscapeLeft == m_lastOrientation ? 90 : -90;
                        break;
                }
                m_lastOrientation = currentOrientation;

                // Runs under the lock, so draw cannot copy a frame sized for the old dimensions
                // while the bitmap is replaced.
                _rotatePage(nAngle);
            }
        }

        void _rotatePage(int _nAngle)
        {
            // A half turn keeps the dimensions, so the Image is rendered rotated about its centre
            // into a bitmap of the same size.
            if (180 == _nAngle)
            {
                WriteableBitmap newBitmap               = new WriteableBitmap(m_bitmap.PixelWidth, m_bitmap.PixelHeight);

                RotateTransform rotate                  = new RotateTransform();
                rotate.Angle                            = _nAngle;
                rotate.CenterX                          = m_bitmap.PixelWidth / 2;
                rotate.CenterY                          = m_bitmap.PixelHeight / 2;
                newBitmap.Render(m_image, rotate);
                newBitmap.Invalidate();

                m_image.Source                          = newBitmap;
                m_bitmap                                = newBitmap;

                return;
            }

            // For a quarter turn, the bitmap is placed in a square Image whose side is the longer
            // dimension, so rotating about the square's centre keeps the content inside the
            // square.
            Image   img                                 = new Image();
            img.Stretch                                 = Stretch.None;
            int nImageLen                               = Math.Max(m_bitmap.PixelWidth, m_bitmap.PixelHeight);
            img.Width                                   = nImageLen;
            img.Height                                  = nImageLen;
            img.Source                                  = m_bitmap;

            RotateTransform rotateTransform             = new RotateTransform();
            rotateTransform.Angle                       = _nAngle;
            rotateTransform.CenterX                     = nImageLen / 2;
            rotateTransform.CenterY                     = nImageLen / 2;

            WriteableBitmap rotatedBmp                  = new WriteableBitmap(nImageLen, nImageLen);
            rotatedBmp.Render(img, rotateTransform);
            rotatedBmp.Invalidate();
            img.Source                                  = rotatedBmp;

            TranslateTransform translate = new TranslateTransform();

            // The rotated square is then cropped into a bitmap with width and height swapped,
            // shifted by half the size difference. Example: a 480x800 bitmap uses an 800 square, Y
            // becomes (800-480)/-2 = -160, and the result is 800x480.
            if (m_bitmap.PixelHeight > m_bitmap.PixelWidth)
            {
                translate.X                             = 0;
                translate.Y                             = (nImageLen - m_bitmap.PixelWidth) / -2;
            }
            else
            {
                translate.X                             = (nImageLen - m_bitmap.PixelHeight) / -2;
                translate.Y                             = 0;
            }

            m_bitmap                                    = new WriteableBitmap(m_bitmap.PixelHeight, m_bitmap.PixelWidth);
            m_bitmap.Render(img, translate);
            m_bitmap.Invalidate();

            // The Image control is resized to the new pixel size so layout matches the swapped
            // bitmap.
            m_image.Width                               = m_bitmap.PixelWidth;
            m_image.Height                              = m_bitmap.PixelHeight;

            m_image.Source                              = m_bitmap;
        }

        public void getWidth([In, Out, MarshalAs(UnmanagedType.I4)] ref int _nWidth)
        {
            // Locked so the value reflects a finished rotation, not one that is halfway through
            // replacing m_bitmap.
            lock (m_bitmapLock)
            {
                _nWidth = m_bitmap.PixelWidth;
            }
        }

        public void getHeight([In, Out, MarshalAs(UnmanagedType.I4)] ref int _nHeight)
        {
            lock (m_bitmapLock)
            {
                _nHeight = m_bitmap.PixelHeight;
            }
        }

        /// <summary>
        /// Frames whose size differs from the current bitmap are dropped, not scaled. _nDataSize is
        /// a byte count, and the bytes are later copied straight into the bitmap's int pixel array.
        /// </summary>
        public void draw([In] System.IntPtr _pixels, [In, MarshalAs(UnmanagedType.I4)] int _nDataSize, [In, MarshalAs(UnmanagedType.I4)] int _nWidth, [In, MarshalAs(UnmanagedType.I4)] int _nHeight)
        {
            lock (m_bitmapLock)
            {
                if (_nWidth != m_bitmap.PixelWidth || _nHeight != m_bitmap.PixelHeight)
                {
                    return;
                }

                if (null == m_buffer || m_buffer.Length != _nDataSize)
                {
                    m_buffer = new byte[_nDataSize];
                }

                Microsoft.Phone.InteropServices.Marshal.Copy(_pixels, m_buffer, 0, _nDataSize);
                m_nBufferImageWidth     = _nWidth;
                m_nBufferImageHeight    = _nHeight;
            }

            // The bitmap may be touched only on the UI thread, so the copy is queued there and
            // draw returns first. A later draw can overwrite m_buffer before this runs, so only
            // the newest frame is shown.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                lock (m_bitmapLock)
                {
                    // Checked again because a rotation between the copy and this callback can swap
                    // the bitmap's size, which would give the buffered frame the wrong shape.
                    if (m_nBufferImageWidth != m_bitmap.PixelWidth || m_nBufferImageHeight != m_bitmap.PixelHeight)
                    {
                        return;
                    }

                    int [] pixels = m_bitmap.Pixels;
                    if (null != pixels)
                    {
                        // BlockCopy counts bytes, so every four bytes of the native frame become
                        // one 32-bit pixel value.
                        System.Buffer.BlockCopy(m_buffer, 0, pixels, 0, m_buffer.Length);
                        m_bitmap.Invalidate();
                        m_image.Source = m_bitmap;
                    }
                }
            });
        }
    }
}
