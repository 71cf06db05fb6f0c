/*
 * Applies a skin section to a WPF ToggleButton. Size, position and caption are set first. Then
 * come the font, four state bitmaps, two foreground colors from a style, content margins and
 * content alignment, most of them written into the button's Resources dictionary. When the section
 * gives no size, the size is taken from the bitmap_up image. Values the section does not supply
 * fall back to pink brushes, pink colors, and Left and Center alignment. Any exception is logged,
 * shown in a message box and returned as false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using BelsaTra.RSControls.ExtendedControls;
using BelsaTra.Types;
using BelsaTra.Utils;

namespace BelsaTra.SkinParser
{
    // parser for controls of type toggle button
    internal class ToggleButtonSkinHelper : CBaseControlSkinHelper
    {
        // SkinToggleButton
        //------------------

        private ToggleButton m_toggleButton;

        /// <summary>
        /// Only stores the button; nothing is read until SkinToggleButton runs.
        /// </summary>
        public ToggleButtonSkinHelper(ToggleButton btn, string sdf, string cmp, string section, XYType xyCoordAdjust, CSkin skin)
            : base(sdf, cmp, section, xyCoordAdjust, skin)
        {
            m_toggleButton = btn;
        }

        public bool SkinToggleButton()
        {
            // Every step runs in this try. A throw leaves earlier changes on the button and goes
            // to the catch, which logs, shows a message box and returns false.
            try
            {
                // check meaning builder
                if (m_mb == null)
                {
                    throw new Exception("Meaning builder creation failed");
                }

                // check visibility
                if (m_mb.IsNotUsed())
                {
                    // An unused section hides the button and returns success without touching
                    // size, images or colors.
                    m_toggleButton.Visibility = Visibility.Collapsed;
                    return true;
                }

                // size
                // position
                this.SetSizeTextPosition("bitmap_up");

                // font
                string strFont = m_mb.GetText("font");
                // Size, position and caption are already set by SetSizeTextPosition at this point.
                // The font is applied only when the named font exists.
                if (strFont != null)
                {
                    struFontDetails? f = m_skin.GetSkinFonts().GetRSFont(strFont);

                    if (f != null)
                    {
                        m_toggleButton.FontFamily = f.Value.ffamily;
                        m_toggleButton.FontSize = f.Value.fsize;
                        m_toggleButton.FontStyle = f.Value.fstyle;
                        m_toggleButton.FontWeight = f.Value.fweight;
                    }
                }

                // bitmap up
                BitmapImage btnImgUp = null;
                string bmp = m_mb.GetText("bitmap_up");
                if (bmp != null)
                {
                    btnImgUp = m_skin.GetSkinResources().GetImage(CFileLocator.MakeFileLocator(m_cmpName, bmp));
                }
                // A bitmap that is missing from the section, or not found by GetImage (which
                // reports the miss itself), becomes a pink brush. The mo, do and da states follow
                // the same pattern.
                m_toggleButton.Resources["_btn_up"] = (btnImgUp == null) ? (Brush)new SolidColorBrush(System.Windows.Media.Colors.Pink) : (Brush)new ImageBrush(btnImgUp);

                // bitmap mouse over
                BitmapImage btnImgMO = null;
                bmp = m_mb.GetText("bitmap_mo");
                if (bmp != null)
                {
                    btnImgMO = m_skin.GetSkinResources().GetImage(CFileLocator.MakeFileLocator(m_cmpName, bmp));
                }
                m_toggleButton.Resources["_btn_mo"] = (btnImgMO == null) ? (Brush)new SolidColorBrush(System.Windows.Media.Colors.Pink) : (Brush)new ImageBrush(btnImgMO);

                // bitmap down
                BitmapImage btnImgDo = null;
                bmp = m_mb.GetText("bitmap_do");
                if (bmp != null)
                {
                    btnImgDo = m_skin.GetSkinResources().GetImage(CFileLocator.MakeFileLocator(m_cmpName, bmp));
                }
                m_toggleButton.Resources["_btn_do"] = (btnImgDo == null) ? (Brush)new SolidColorBrush(System.Windows.Media.Colors.Pink) : (Brush)new ImageBrush(btnImgDo);

                // bitmap down active
                BitmapImage btnImgDa = null;
                bmp = m_mb.GetText("bitmap_da");
                if (bmp != null)
                {
                    btnImgDa = m_skin.GetSkinResources().GetImage(CFileLocator.MakeFileLocator(m_cmpName, bmp));
                }
                m_toggleButton.Resources["_btn_da"] = (btnImgDa == null) ? (Brush)new SolidColorBrush(System.Windows.Media.Colors.Pink) : (Brush)new ImageBrush(btnImgDa);

                // style
                string style = m_mb.GetText("style");
                // Both colors stay pink unless the style defines font_color_up or font_color_da.
                // These entries go to _foreground_color_up and _foreground_color_da respectively.
                System.Windows.Media.Color fontColor_mouseaway = System.Windows.Media.Colors.Pink;
                System.Windows.Media.Color fontColor_mouseover = System.Windows.Media.Colors.Pink;
                if (style != null)
                {
                    System.Windows.Media.Color? c1 = m_skin.GetSkinColors().GetColor(style, "font_color_up");
                    System.Windows.Media.Color? c2 = m_skin.GetSkinColors().GetColor(style, "font_color_da");
                    if (c1 != null)
                    {
                        fontColor_mouseaway = c1.Value;
                    }
                    if (c2 != null)
                    {
                        fontColor_mouseover = c2.Value;
                    }
                }
                m_toggleButton.Resources["_foreground_color_up"] = new SolidColorBrush(fontColor_mouseaway);
                m_toggleButton.Resources["_foreground_color_da"] = new SolidColorBrush(fontColor_mouseover);

                //contentMargin
                m_toggleButton.Resources["_contentMargin"] = new Thickness(
                    GenUtils.MakeInt(m_mb.GetInt("textLeftMargin")),
                    GenUtils.MakeInt(m_mb.GetInt("textUpperMargin")),
                    GenUtils.MakeInt(m_mb.GetInt("textRightMargin")),
                    GenUtils.MakeInt(m_mb.GetInt("textLowerMargin")));

                //contentHAlign
                HorizontalAlignment? alignH = m_mb.GetHorizontalAlign("textHorizontalAlignment");
                // When the section yields no value, content is aligned Left horizontally and,
                // below, Center vertically.
                m_toggleButton.Resources["_contentHAlign"] = alignH != null ? alignH.Value : HorizontalAlignment.Left;

                //contentVAlign
                VerticalAlignment? alignV = m_mb.GetVerticalAlign("textVerticalAlignment");
                m_toggleButton.Resources["_contentVAlign"] = alignV != null ? alignV.Value : VerticalAlignment.Center;

                return true;
            }
            catch (Exception e)
            {
                string strMessage = "Failed skinning the ToggleButton " + m_sectionName + ". Error: " + e.Message;
                Logger.Instance().WriteLog(LogLevels.ERROR, strMessage);
                MessageBox.Show(strMessage, "WPF");
                return false;
            }
        }

        /// <summary>
        /// Sets size, position and caption in one step. bmpName names the section entry whose image
        /// supplies the size when the section has no size entry. If neither exists, size stays null
        /// and is passed to SetSize as is.
        /// </summary>
        private void SetSizeTextPosition(string bmpName)
        {
            XYType size = m_mb.GetXY("size");
            if (size == null)
            {
                string bmp = m_mb.GetText(bmpName);
                if (bmp != null)
                {
                    size = this.GetImageSize(CFileLocator.MakeFileLocator(m_cmpName, bmp));
                    // The image's Width and Height are in WPF device-independent units and are
                    // passed through GUIUtils.AdjustDPI. For example, a 120 by 40 image gives
                    // XYType(120, 40) before that adjustment.
                    size = new XYType(GUIUtils.AdjustDPI(size.x), GUIUtils.AdjustDPI(size.y));
                }
            }

            GenControlSkinHelper.SetSize(m_toggleButton, size);
            GenControlSkinHelper.SetPositionAndAlignment(m_toggleButton, m_mb.GetXY("position"), m_xyCoordAdjust);

            // caption

            string strCaption = m_mb.GetText("caption");
            if (null == strCaption)
                strCaption = string.Empty;

            // A missing caption becomes an empty string, so MakeMultiline always gets a non-null
            // string.
            m_toggleButton.Content = GenUtils.MakeMultiline(strCaption);
        }

        private XYType GetImageSize(CFileLocator fl)
        {
            BitmapImage temp = m_skin.GetSkinResources().GetImage(fl);
            if (null == temp)
            {
                // A missing image yields a zero size instead of null, so the caller can still read
                // x and y; GetImage has already reported the miss.
                return new XYType(0, 0);
            }
            return new XYType(temp.Width, temp.Height);
        }
    }
}
