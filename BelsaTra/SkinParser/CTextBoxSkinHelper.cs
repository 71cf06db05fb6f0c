/*
 * Applies one skin section to a WPF TextBox: visibility, size and position, background images,
 * text and background colors, state colors, scroll-viewer margins and font. Values come from the
 * section's meaning builder and from the skin's resource, color and font tables. Images are found
 * by component name and relative file. A missing meaning builder, bitmap_bg or style aborts with a
 * logged error, a message box and false. Settings made before that point stay applied.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelsaTra.Utils;
using BelsaTra.Types;


namespace BelsaTra.SkinParser
{
    public class CTextBoxSkinHelper : CBaseControlSkinHelper
    {
        private TextBox m_textBox;

        public CTextBoxSkinHelper(TextBox tb, string sdf, string cmp, string section, XYType xyCoordAdjust, CSkin skin)
            : base(sdf, cmp, section, xyCoordAdjust, skin)
        {
            m_textBox = tb;
        }

        public bool SkinTextBox()
        {
            try
            {
                if (m_mb == null)
                    throw new Exception("Meaning builder creation failed");

                // An unused section just collapses the box and counts as success; no other key is
                // read.
                if (m_mb.IsNotUsed())
                {
                    m_textBox.Visibility = System.Windows.Visibility.Collapsed;
                    return true;
                }
                XYType size = m_mb.GetXY("size");
                if (size != null)
                    GenControlSkinHelper.SetSize(m_textBox, size);

                XYType pos = m_mb.GetXY("position");
                if (pos != null)
                    GenControlSkinHelper.SetPositionAndAlignment(m_textBox, pos, m_xyCoordAdjust);

                string file = m_mb.GetText("bitmap_bg");
                if (file == null)
                    throw new Exception("Background not defined");

                // ResourceDictionary.Add throws on an existing key, so the old entry is removed
                // first; if the new image can't be loaded the key stays absent.
                m_textBox.Resources.Remove("_background");

                BitmapImage image = m_skin.GetSkinResources().GetImage(CFileLocator.MakeFileLocator(m_cmpName, file));
                if (image != null)
                    m_textBox.Resources.Add("_background", new ImageBrush(image));

                // The alarming-state image is optional; when its key is absent any earlier
                // _backgroundAlarmingState resource is left in place.
                file = m_mb.GetText("alarming_state_bg");
                if (file != null)
                {
                    m_textBox.Resources.Remove("_backgroundAlarmingState");

                    image = m_skin.GetSkinResources().GetImage(CFileLocator.MakeFileLocator(m_cmpName, file));
                    if (image != null)
                        m_textBox.Resources.Add("_backgroundAlarmingState", new ImageBrush(image));
                }

                string style = m_mb.GetText("style");
                if (style == null)
                    throw new Exception("Style is missing");

                Color? color = m_skin.GetSkinColors().GetColor(style, "color_normal_text");
                if (color != null)
                {
                    m_textBox.Foreground = new SolidColorBrush((Color)color);

                    // Each RGB channel is bit-inverted and alpha is set to 0, so the background
                    // brush is fully transparent; for text (255, 200, 0) it holds (0, 55, 255).
                    Color invColor = new Color();
                    invColor.A = 0;
                    invColor.R = (byte)~((Color)color).R;
                    invColor.G = (byte)~((Color)color).G;
                    invColor.B = (byte)~((Color)color).B;

                    m_textBox.Background = new SolidColorBrush(invColor);
                }
                else
                {
                    // Without color_normal_text the box falls back to pink text on black.
                    m_textBox.Foreground = new SolidColorBrush(Colors.Pink);
                    m_textBox.Background = new SolidColorBrush(Colors.Black);
                }

                // Disabled
                color = m_skin.GetSkinColors().GetColor(style, "color_deact_text");
                // The indexer adds or replaces the entry, so unlike Add it needs no prior Remove.
                m_textBox.Resources["_colorDisabled"] = color == null ? Colors.Pink : (Color)color;

                // Focused - when used like in search fields, color should be the same as the other color_deact_text
                color = m_skin.GetSkinColors().GetColor(style, "color_deact_text");
                m_textBox.Resources["_colorFocused"] = color == null ? Colors.Pink : (Color)color;

                // Each side comes from its own *_margin key, converted by GenUtils.MakeInt.
                int left = GenUtils.MakeInt(m_mb.GetInt("left_margin"));
                int top = GenUtils.MakeInt(m_mb.GetInt("top_margin"));
                int right = GenUtils.MakeInt(m_mb.GetInt("right_margin"));
                int bottom = GenUtils.MakeInt(m_mb.GetInt("bottom_margin"));
                m_textBox.Resources["_scrollviewerMargin"] = new System.Windows.Thickness(left, top, right, bottom);

                string rsFont = m_mb.GetText("font");
                struFontDetails? efont;
                // Font settings apply only when the font key is present and the skin's font table
                // knows that name; otherwise the box keeps its current font.
                if (rsFont != null)
                {
                    efont = m_skin.GetSkinFonts().GetRSFont(rsFont);
                    if (efont != null)
                    {
                        m_textBox.FontFamily = efont.Value.ffamily;
                        m_textBox.FontSize = efont.Value.fsize;
                        m_textBox.FontStyle = efont.Value.fstyle;
                        m_textBox.FontWeight = efont.Value.fweight;
                    }
                }


                return true;
            }
            catch (Exception e)
            {
                string msg = "Failed skinning the TextBox " + m_sectionName + ". Error: " + e.Message;
                Logger.Instance().WriteLog(LogLevels.logERROR, msg);
                System.Windows.MessageBox.Show(msg, "WPF");
                return false;
            }
        }
    }
}
