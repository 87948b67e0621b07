// Stand-in for the phone platform: Silverlight's bitmaps and transforms, drawn pixel for pixel.
using System.Windows.Controls;

namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }

    public enum Stretch
    {
        None,
        Uniform
    }

    public abstract class Transform
    {
        /// <summary>
        /// The point of the element that the transform puts at _point.
        /// </summary>
        internal abstract Point inverse(Point _point);
    }

    /// <summary>
    /// Turns by Angle degrees, clockwise on the screen, about (CenterX, CenterY).
    /// </summary>
    public class RotateTransform : Transform
    {
        public double Angle { get; set; }

        public double CenterX { get; set; }

        public double CenterY { get; set; }

        internal override Point inverse(Point _point)
        {
            double dAngle = -Angle * Math.PI / 180;
            double dX = _point.X - CenterX;
            double dY = _point.Y - CenterY;
            return new Point(CenterX + dX * Math.Cos(dAngle) - dY * Math.Sin(dAngle),
                             CenterY + dX * Math.Sin(dAngle) + dY * Math.Cos(dAngle));
        }
    }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }

        public double Y { get; set; }

        internal override Point inverse(Point _point)
        {
            return new Point(_point.X - X, _point.Y - Y);
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public class WriteableBitmap : ImageSource
    {
        public WriteableBitmap(int _nWidth, int _nHeight)
        {
            PixelWidth = _nWidth;
            PixelHeight = _nHeight;
            Pixels = new int[_nWidth * _nHeight];
            ShownPixels = new int[_nWidth * _nHeight];
        }

        public int PixelWidth { get; }

        public int PixelHeight { get; }

        /// <summary>
        /// 32-bit pixels, row by row; the screen shows them from the next Invalidate on.
        /// </summary>
        public int[] Pixels { get; }

        /// <summary>
        /// What the screen shows: Pixels as they were at the last Invalidate.
        /// </summary>
        public int[] ShownPixels { get; private set; }

        public void Invalidate()
        {
            ShownPixels = (int[])Pixels.Clone();
        }

        /// <summary>
        /// Draws an Image whose source is a bitmap over this bitmap, through _transform. Each pixel
        /// takes the shown source pixel under its centre; Stretch None centres the source in the
        /// Image's box, Uniform scales it to fit.
        /// </summary>
        public void Render(UIElement _element, Transform _transform)
        {
            Image image = (Image)_element;
            WriteableBitmap source = (WriteableBitmap)image.Source;
            double dWidth = double.IsNaN(image.Width) ? source.PixelWidth : image.Width;
            double dHeight = double.IsNaN(image.Height) ? source.PixelHeight : image.Height;
            double dScale = Stretch.None == image.Stretch ? 1 : Math.Min(dWidth / source.PixelWidth, dHeight / source.PixelHeight);
            double dLeft = (dWidth - source.PixelWidth * dScale) / 2;
            double dTop = (dHeight - source.PixelHeight * dScale) / 2;

            for (int y = 0; y < PixelHeight; ++y)
            {
                for (int x = 0; x < PixelWidth; ++x)
                {
                    Point point = _transform.inverse(new Point(x + 0.5, y + 0.5));
                    int nX = (int)Math.Floor((point.X - dLeft) / dScale);
                    int nY = (int)Math.Floor((point.Y - dTop) / dScale);
                    if (nX >= 0 && nX < source.PixelWidth && nY >= 0 && nY < source.PixelHeight)
                    {
                        Pixels[y * PixelWidth + x] = source.ShownPixels[nY * source.PixelWidth + nX];
                    }
                }
            }
        }
    }
}
