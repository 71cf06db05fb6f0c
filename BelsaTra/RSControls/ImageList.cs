using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelsaTra.Utils;

namespace BelsaTra.RSControls
{
    // a strip of equally wide images cut into its cells, with a colour that becomes transparent
    public class ImageList
    {
        public readonly List<BitmapSource> Images = new List<BitmapSource>();

        public ImageList(BitmapImage strip, int cellWidth, Color transparentColor)
        {
            for (int x = 0; x + cellWidth <= strip.PixelWidth; x += cellWidth)
                Images.Add(ImageUtils.GetImageWithTransparentBackground(new CroppedBitmap(strip, new Int32Rect(x, 0, cellWidth, strip.PixelHeight)), transparentColor));
        }
    }
}
