/*
 * Groups a font's family, size, weight and style into one value type.
 */
using System.Windows;
using System.Windows.Media;

namespace BelsaTra.Types
{
    public struct struFontDetails
    {
        public FontFamily ffamily;
        public double fsize;
        public FontWeight fweight;
        public FontStyle fstyle;
    }
}
