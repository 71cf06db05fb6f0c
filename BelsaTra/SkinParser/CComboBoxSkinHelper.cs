/*
 * Applies a skin section to a WPF ComboBox. It reads size, position, drop-down list size, four
 * button bitmaps, a font, text margins and a color style through the inherited m_mb, and writes
 * them to the control's properties and its Resources dictionary. SkinComboBox has to be called
 * after construction, because the constructor only stores the control. Missing bitmaps and colors
 * fall back to pink. Any exception in these steps is logged, shown in a message box and reported
 * as false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using BelsaTra.Types;
using BelsaTra.Utils;


namespace BelsaTra.SkinParser
{
    // parser for controls of type combo box
    public class CComboBoxSkinHelper : CBaseControlSkinHelper
    {
        // SkinComboBox
        //--------------

        private ComboBox m_comboBox;

        /// <summary>
        /// Passes the skin names and the coordinate adjustment on to CBaseControlSkinHelper; only
        /// the combo box reference is kept here.
        /// </summary>
        public CComboBoxSkinHelper(ComboBox cb, string sdf, string cmp, string section, XYType xyCoordAdjust, CSkin skin)
            : base(sdf, cmp, section, xyCoordAdjust, skin)
        {
            m_comboBox = cb;
        }
        public bool SkinComboBox()
        {
            // Every step runs inside this try. A throw part-way through leaves the values set so
            // far on the control and goes to the catch, which logs, shows a message box and
            // returns false.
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
                    // An unused section hides the control and still counts as success; nothing
                    // else is applied.
                    m_comboBox.Visibility = Visibility.Collapsed;
                    return true;
                }

                // size
                // position
                GenControlSkinHelper.SetSize(m_comboBox, m_mb.GetXY("size"));
                GenControlSkinHelper.SetPositionAndAlignment(m_comboBox, m_mb.GetXY("position"), m_xyCoordAdjust);

                // listSize
                XYType listSize = m_mb.GetXY("size_list");
                // Without a size_list entry, the list width comes from the size entry and the
                // drop-down height is fixed at 100.
                if (null == listSize)
                {
                    listSize = m_mb.GetXY("size");
                    listSize.y = 100;
                }
                m_comboBox.Resources["_ComboListWidth"] = listSize.x;
                m_comboBox.Resources["_MaxDropDownHeight"] = listSize.y;

                // bitmaps
                BitmapImage btnImgUp = null;
                string bmp = m_mb.GetText("bitmap_up");
                if (bmp != null)
                {
                    btnImgUp = m_skin.GetSkinResources().GetImage(CFileLocator.MakeFileLocator(m_cmpName, bmp));
                }
                // GetImage already searches the CMP, the CMP folder, the fallback folder and
                // fallback.bmp, and it reports a miss itself. A null result becomes a pink brush,
                // so the missing state stays visible. The mo, do and da bitmaps below follow the
                // same pattern.
                m_comboBox.Resources["_btn_up"] = (btnImgUp == null) ? (Brush)new SolidColorBrush(System.Windows.Media.Colors.Pink) : (Brush)new ImageBrush(btnImgUp);

                BitmapImage btnImgMO = null;
                bmp = m_mb.GetText("bitmap_mo");
                if (bmp != null)
                {
                    btnImgMO = m_skin.GetSkinResources().GetImage(CFileLocator.MakeFileLocator(m_cmpName, bmp));
                }
                m_comboBox.Resources["_btn_mo"] = (btnImgMO == null) ? (Brush)new SolidColorBrush(System.Windows.Media.Colors.Pink) : (Brush)new ImageBrush(btnImgMO);

                BitmapImage btnImgDo = null;
                bmp = m_mb.GetText("bitmap_do");
                if (bmp != null)
                {
                    btnImgDo = m_skin.GetSkinResources().GetImage(CFileLocator.MakeFileLocator(m_cmpName, bmp));
                }
                m_comboBox.Resources["_btn_do"] = (btnImgDo == null) ? (Brush)new SolidColorBrush(System.Windows.Media.Colors.Pink) : (Brush)new ImageBrush(btnImgDo);

                BitmapImage btnImgDa = null;
                bmp = m_mb.GetText("bitmap_da");
                if (bmp != null)
                {
                    btnImgDa = m_skin.GetSkinResources().GetImage(CFileLocator.MakeFileLocator(m_cmpName, bmp));
                }
                m_comboBox.Resources["_btn_da"] = (btnImgDa == null) ? (Brush)new SolidColorBrush(System.Windows.Media.Colors.Pink) : (Brush)new ImageBrush(btnImgDa);

                // font
                string strFont = m_mb.GetText("font");
                if (strFont != null)
                {
                    // The font is applied only when the named font is found; otherwise the control
                    // keeps whatever font it already had.
                    struFontDetails? f = m_skin.GetSkinFonts().GetRSFont(strFont);

                    if (f != null)
                    {
                        m_comboBox.FontFamily = f.Value.ffamily;
                        m_comboBox.FontSize = f.Value.fsize;
                        m_comboBox.FontStyle = f.Value.fstyle;
                        m_comboBox.FontWeight = f.Value.fweight;
                    }
                }

                //textMargin
                m_comboBox.Resources["_textMargin"] = new Thickness(
                    GenUtils.MakeInt(m_mb.GetInt("textLeftMargin")),
                    GenUtils.MakeInt(m_mb.GetInt("textTopMargin")),
                    GenUtils.MakeInt(m_mb.GetInt("textRightMargin")),
                    GenUtils.MakeInt(m_mb.GetInt("textBottomMargin")));

                // style
                string style = m_mb.GetText("style");
                // All three colors start as pink and are replaced only by entries the named style
                // defines, so a missing style or entry shows pink.
                System.Windows.Media.Color textOverColor = System.Windows.Media.Colors.Pink;
                System.Windows.Media.Color textTextColor = System.Windows.Media.Colors.Pink;
                System.Windows.Media.Color textDeactColor = System.Windows.Media.Colors.Pink;

                if (style != null)
                {
                    System.Windows.Media.Color? c1 = m_skin.GetSkinColors().GetColor(style, "color_highlight_bk");
                    System.Windows.Media.Color? c2 = m_skin.GetSkinColors().GetColor(style, "color_highlight_text");
                    System.Windows.Media.Color? c3 = m_skin.GetSkinColors().GetColor(style, "color_deact_text");

                    if (c1 != null)
                        textOverColor = c1.Value;

                    if (c2 != null)
                        textTextColor = c2.Value;

                    if (c3 != null)
                        textDeactColor = c3.Value;
                }

                // These keys override WPF's system colors inside this combo box's resource scope,
                // so item highlighting and disabled text use the skin's colors.
                // HighlightTextColorKey is a color key, so a Color is stored there rather than a
                // brush.
                m_comboBox.Resources[SystemColors.HighlightBrushKey] = new SolidColorBrush(textOverColor);
                m_comboBox.Resources[SystemColors.HighlightTextColorKey] = textTextColor;
                m_comboBox.Resources[SystemColors.GrayTextBrushKey] = new SolidColorBrush(textDeactColor);

                return true;
            }
            catch (Exception e)
            {
                string strMessage = "Failed skinning the ComboBox " + m_sectionName + ". Error: " + e.Message;
                Logger.Instance().WriteLog(LogLevels.ERROR, strMessage);
                MessageBox.Show(strMessage, "WPF");
                return false;
            }
        }

    }
}
