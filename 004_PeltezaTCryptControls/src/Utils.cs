using System.Drawing;

namespace Pelteza.TCrypt.Image.Core
{
    public class Utils
    {
        /// <summary>
        /// The bitmap's 32-bit pixels as [row, column, B G R A].
        /// </summary>
        public static byte[,,] Fill_Image_Buffer(Bitmap bitmap)
        {
            byte[,,] buffer = new byte[bitmap.Height, bitmap.Width, 4];
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    buffer[y, x, 0] = c.B;
                    buffer[y, x, 1] = c.G;
                    buffer[y, x, 2] = c.R;
                    buffer[y, x, 3] = c.A;
                }
            }
            return buffer;
        }

        /// <summary>
        /// The size as shown: the picture box zooms the image, keeping its own size.
        /// </summary>
        public static Point GetActualDimension(Point original)
        {
            return new Point(original.X, original.Y);
        }
    }
}
