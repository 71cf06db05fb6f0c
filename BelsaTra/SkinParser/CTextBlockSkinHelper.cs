/*
 * Applies a skin section to a TextBlock for one of two purposes, chosen by the public entry method
 * before the shared routine runs. A generic label uses font, font_color and caption, and wraps
 * only when multiline is 1. A list box empty label uses empty_font and color_empty_text, always
 * wraps and centres its text, and is moved inside the list area. Margins, background image, size
 * and position are shared by both. Any failure, including an undefined font name, is logged, shown
 * in a message box and returned as false.
 */
namespace BelsaTra.SkinParser
{
    public class CTextBlockSkinHelper : BelsaTra.SkinParser.CBaseControlSkinHelper
    {
        /// <summary>
        /// For the empty label, size.y shrinks by 40 and position.y grows by 40. For example, size
        /// (200,150) at (10,20) becomes (200,110) at (10,60), so the bottom edge stays at 170.
        /// </summary>
        public const int ADD_Y_LB_EMPTY_PIXELS = 40;
        private System.Windows.Controls.TextBlock m_textBlock;
        private enum eTextBlockPurpose
        {
            purposeGeneric,
            purposeListBoxEmptyLabel
        };
        /// <summary>
        /// Set by SkinTextBlock or SkinListBoxEmptyLabel just before MultiPurposeTextBlockSkinning
        /// reads it.
        /// </summary>
        private eTextBlockPurpose m_textBlockPurpose;

        public CTextBlockSkinHelper(System.Windows.Controls.TextBlock tb, string sdf, string cmp, string section, BelsaTra.Types.XYType xyCoordAdjust, BelsaTra.SkinParser.CSkin skin)
            : base(sdf, cmp, section, xyCoordAdjust, skin)
        {
            m_textBlock = tb;
        }
        public bool SkinTextBlock()
        {
            m_textBlockPurpose = eTextBlockPurpose.purposeGeneric;
            return MultiPurposeTextBlockSkinning();
        }
        public bool SkinListBoxEmptyLabel()
        {
            m_textBlockPurpose = eTextBlockPurpose.purposeListBoxEmptyLabel;
            return MultiPurposeTextBlockSkinning();
        }
        private bool MultiPurposeTextBlockSkinning()
        {
            try
            {
				if(m_mb == null)
					throw new System.Exception("Meaning builder creation failed");

                if(m_mb.IsNotUsed())
                {
                    m_textBlock.Visibility = System.Windows.Visibility.Collapsed;
                    return true;
                }

				// Text is cleared first, so an empty label, or a generic label without a caption,
				// shows no stale text.
				m_textBlock.Text = "";

                BelsaTra.Types.XYType xySize = m_mb.GetXY("size");
                if (xySize != null) {
	                if (m_textBlockPurpose == eTextBlockPurpose.purposeListBoxEmptyLabel) {
						xySize.y -= ADD_Y_LB_EMPTY_PIXELS;
	                }
                    // Size goes on before position because SetPositionAndAlignment uses Width and
                    // Height when anchoring right or bottom.
                    BelsaTra.SkinParser.GenControlSkinHelper.SetSize(m_textBlock, xySize);
                }

                BelsaTra.Types.XYType xyPos = m_mb.GetXY("position");
                if (xyPos != null)
                {
	                if (m_textBlockPurpose == eTextBlockPurpose.purposeListBoxEmptyLabel) {
						xyPos.y += ADD_Y_LB_EMPTY_PIXELS;
	                }
                    BelsaTra.SkinParser.GenControlSkinHelper.SetPositionAndAlignment(m_textBlock, xyPos, m_xyCoordAdjust);
                }

                string strStyle = m_mb.GetText("style");
                if (strStyle != null)
                {
                    System.Nullable<System.Windows.Media.Color> wpfColor = null;
					// Generic labels try font_color, then font_color_up. The empty label uses
					// color_empty_text. If none is defined, the text is drawn pink. Without a
					// style, Foreground is left as it was.
					switch(m_textBlockPurpose) {
					case eTextBlockPurpose.purposeGeneric:
						if (wpfColor == null)
	                        wpfColor = m_skin.GetSkinColors().GetColor(strStyle, "font_color");
				        if(wpfColor == null)
	                        wpfColor = m_skin.GetSkinColors().GetColor(strStyle, "font_color_up");
	                    break;
					case eTextBlockPurpose.purposeListBoxEmptyLabel:
                        wpfColor = m_skin.GetSkinColors().GetColor(strStyle, "color_empty_text");
						break;
					}
                    if (wpfColor == null)
                        wpfColor = System.Windows.Media.Colors.Pink;
                    m_textBlock.Foreground = new System.Windows.Media.SolidColorBrush(wpfColor.Value);
                }

                string strBG = m_mb.GetText("bitmap_bg");
                if (strBG != null)
                {
                    System.Windows.Media.Imaging.BitmapImage bsResource = m_skin.GetSkinResources().GetImage(BelsaTra.SkinParser.CFileLocator.MakeFileLocator(m_cmpName, strBG));
                    if (bsResource != null)
                    {
                        System.Windows.Media.ImageBrush imgBkg = new System.Windows.Media.ImageBrush(bsResource);
                        // The brush is only published as the "_bgImage" resource. No property of
                        // the TextBlock is set from it here.
                        m_textBlock.Resources["_bgImage"] = imgBkg;
                    }
                }

                // Each margin not given in the section stays 0.
                int iSetToZeroIfNotSet = 0;
                int iTextLeftMargin = iSetToZeroIfNotSet, iTextUpperMargin = iSetToZeroIfNotSet, iTextRightMargin = iSetToZeroIfNotSet, iTextLowerMargin = iSetToZeroIfNotSet;
				
				System.Nullable<int> nu = m_mb.GetInt("textLeftMargin");
				if(nu != null)
					iTextLeftMargin = nu.Value;

				nu = m_mb.GetInt("textUpperMargin");
				if(nu != null)
					iTextUpperMargin = nu.Value;

				nu = m_mb.GetInt("textRightMargin");
				if(nu != null)
					iTextRightMargin = nu.Value;

				nu = m_mb.GetInt("textLowerMargin");
				if(nu != null)
					iTextLowerMargin = nu.Value;

				// Thickness takes left, top, right, bottom, matching the order of the four keys
				// read above.
				m_textBlock.Padding = new System.Windows.Thickness(iTextLeftMargin, iTextUpperMargin, iTextRightMargin, iTextLowerMargin);

                System.Windows.TextWrapping textWrap = System.Windows.TextWrapping.NoWrap;
				switch(m_textBlockPurpose) {
				case eTextBlockPurpose.purposeGeneric:
	                nu = m_mb.GetInt("multiline");
	                // Wrapping is turned on only when multiline is exactly 1. Any other value, or
	                // none, keeps NoWrap.
	                if(nu != null && nu == 1)
	                    textWrap = System.Windows.TextWrapping.Wrap;
					break;
				case eTextBlockPurpose.purposeListBoxEmptyLabel:
	                textWrap = System.Windows.TextWrapping.Wrap;
					break;
				// This default cannot be reached with the two current purposes. It fails loudly if
				// a purpose is added without a wrap rule.
				default:
					throw new System.Exception("wrap rule not defined for newly defined text block purpose");
				}
                m_textBlock.TextWrapping = textWrap;

                System.Windows.TextAlignment textAlign = BelsaTra.Utils.ParsingUtils.TextAlignFromString(m_mb.GetText("textHorizontalAlignment"));
				if(m_textBlockPurpose == eTextBlockPurpose.purposeListBoxEmptyLabel)
					textAlign = System.Windows.TextAlignment.Center;
                m_textBlock.TextAlignment = textAlign;

                System.Nullable<BelsaTra.Types.struFontDetails> fontdets = null;
                string strFontName = null;
				switch(m_textBlockPurpose) {
				case eTextBlockPurpose.purposeGeneric:
	                strFontName = m_mb.GetText("font");
					break;
				case eTextBlockPurpose.purposeListBoxEmptyLabel:
	                strFontName = m_mb.GetText("empty_font");
					break;
				default:
					throw new System.Exception("font not defined for newly defined text block purpose");
				}
                if (strFontName != null)
                {
                    fontdets = m_skin.GetSkinFonts().GetRSFont(strFontName);
                    if (fontdets == null)
                    {
                        // Unlike the list box helper, an unknown font here aborts skinning through
                        // the catch below.
                        throw new System.Exception("Font " + strFontName + "not defined in .s3 styles");
                    }
                    m_textBlock.FontFamily = fontdets.Value.ffamily;
                    m_textBlock.FontSize = fontdets.Value.fsize;
                    m_textBlock.FontStyle = fontdets.Value.fstyle;
                    m_textBlock.FontWeight = fontdets.Value.fweight;
                }

				// Only generic labels take a caption. The empty label's text stays empty.
				if (m_textBlockPurpose == eTextBlockPurpose.purposeGeneric) {
	                string strCaption = m_mb.GetText("caption");
	                if (strCaption != null)
	                {
	                    m_textBlock.Text = BelsaTra.Utils.GenUtils.MakeMultiline(strCaption);
	                }
				}

                return true;
            }
            catch (System.Exception exc)
            {
                string strMsg = "Failed skinning the TextBlock " + m_sectionName + ". Error: " + exc.Message;
                BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.ERROR, strMsg);
                System.Windows.MessageBox.Show(strMsg, "WPF");
                return false;
            }
        }
    }
}
