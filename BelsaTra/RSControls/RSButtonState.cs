/*
 * Collects one look's settings through its setters; RSButton.UpdateState reads the public fields
 * directly while this state is current.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelsaTra.Types;

namespace BelsaTra.RSControls
{
    // one look of an RSButton: caption, font, and per mouse state an image and a text colour
    public class RSButtonState
    {
        public string m_strCaption;
        /// <summary>
        /// Null keeps whatever font the button already has.
        /// </summary>
        public struFontDetails? m_fontDetails;
        /// <summary>
        /// Keyed by status, so setting the same status twice replaces the earlier image.
        /// </summary>
        public readonly Dictionary<eButtonStates, BitmapSource> images = new Dictionary<eButtonStates, BitmapSource>();
        /// <summary>
        /// A null colour may be stored, and RSButton treats it as keeping the current foreground.
        /// </summary>
        public readonly Dictionary<eButtonStates, Color?> foregroundColors = new Dictionary<eButtonStates, Color?>();
        public Thickness margins;
        /// <summary>
        /// Null alignments leave the button's content alignment as it was.
        /// </summary>
        public HorizontalAlignment? horizontalAlignment;
        public VerticalAlignment? verticalAlignment;

        public void SetStateImage(eButtonStates state, BitmapSource image)
        {
            images[state] = image;
        }

        public void SetStateForegroundColor(eButtonStates state, Color? color)
        {
            foregroundColors[state] = color;
        }

        public void SetMargins(Thickness margins)
        {
            this.margins = margins;
        }

        public void SetAlignment(HorizontalAlignment? horizontal, VerticalAlignment? vertical)
        {
            horizontalAlignment = horizontal;
            verticalAlignment = vertical;
        }
    }
}
