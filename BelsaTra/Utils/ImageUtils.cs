/*
 * Loads images from absolute file paths and turns one key colour of an image transparent. Both are
 * static helpers that share no state.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelsaTra.Utils
{
    public static class ImageUtils
    {
        public static BitmapImage GetImageFromFile(string path, bool freeze)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // OnLoad reads the whole file during EndInit, so the file is not held open once the
            // image exists.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.UriSource = new Uri(path, UriKind.Absolute);
            image.EndInit();
            // A frozen image can be used from threads other than the one that created it.
            if (freeze)
                image.Freeze();
            return image;
        }

        // the pixels of the key colour become transparent
        public static BitmapSource GetImageWithTransparentBackground(BitmapSource image, Color transparentColor)
        {
            if (image == null)
                return null;
            // Converting to Bgra32 fixes the layout at four bytes per pixel (blue, green, red,
            // alpha), and the loop's indexing depends on that order.
            FormatConvertedBitmap bgra = new FormatConvertedBitmap(image, PixelFormats.Bgra32, null, 0);
            int stride = bgra.PixelWidth * 4;
            byte[] pixels = new byte[stride * bgra.PixelHeight];
            bgra.CopyPixels(pixels, stride, 0);
            for (int i = 0; i < pixels.Length; i += 4)
            {
                // The key colour's alpha plays no part here. Only an exact match of all three
                // colour bytes clears the pixel's alpha to 0.
                if (pixels[i] == transparentColor.B && pixels[i + 1] == transparentColor.G && pixels[i + 2] == transparentColor.R)
                    pixels[i + 3] = 0;
            }
            // The result keeps the source's DPI and is frozen before it is returned.
            BitmapSource result = BitmapSource.Create(bgra.PixelWidth, bgra.PixelHeight, image.DpiX, image.DpiY, PixelFormats.Bgra32, null, pixels, stride);
            result.Freeze();
            return result;
        }
    }
}
