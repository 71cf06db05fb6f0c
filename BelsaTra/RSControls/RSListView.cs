/*
 * Only SetListBackground changes the view itself. The header setters just record values in public
 * fields, and nothing here applies them, so a template or other code must read those fields.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelsaTra.RSControls
{
    // a list view whose background and column header come from the skin
    public class RSListView : ListView
    {
        /// <summary>
        /// Three header background images, each set by its own setter and stored as given.
        /// </summary>
        public ImageSource HeaderBackgroundUP, HeaderBackgroundMO, HeaderBackgroundDO;
        public Color HeaderSeparatorColor, HeaderTextColor;
        public double HeaderSeparatorWidth, HeaderHeight;
        public Thickness HeaderSeparatorMargin;
        /// <summary>
        /// Nullable, so it stays null until UseFixedColumns is called.
        /// </summary>
        public bool? FixedColumns;

        public void SetListBackground(BitmapImage image)
        {
            // Each call replaces the whole background with a new image brush set to tile mode.
            Background = new ImageBrush(image) { TileMode = TileMode.Tile };
        }

        public void SetHeaderBackgroundUP(BitmapImage image) { HeaderBackgroundUP = image; }
        public void SetHeaderBackgroundMO(BitmapImage image) { HeaderBackgroundMO = image; }
        public void SetHeaderBackgroundDO(BitmapImage image) { HeaderBackgroundDO = image; }
        public void SetHeaderSeparatorColor(Color color) { HeaderSeparatorColor = color; }
        public void SetHeaderTextColor(Color color) { HeaderTextColor = color; }
        public void SetHeaderSeparatorWidth(double width) { HeaderSeparatorWidth = width; }
        public void SetHeaderSeparatorMargin(Thickness margin) { HeaderSeparatorMargin = margin; }
        public void UseFixedColumns(bool? fixedColumns) { FixedColumns = fixedColumns; }
        public void SetHeaderHeight(double height) { HeaderHeight = height; }
    }
}
