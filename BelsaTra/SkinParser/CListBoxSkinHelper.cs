/*
 * Applies one skin section to a list-like control: visibility, size, position, tiled background
 * image, font, and highlight and inactive colours scoped to the control's own resources.
 * SkinListBox records the inner ScrollViewer's offsets before skinning. It hooks LayoutUpdated
 * once, so the next layout pass scrolls back to those offsets and then removes the handler.
 * Failures are logged, shown in a message box and reported as false.
 */
namespace BelsaTra.SkinParser
{
    public class CListBoxSkinHelper : BelsaTra.SkinParser.CBaseControlSkinHelper
    {
		private System.Windows.Controls.Control m_control;

		/// <summary>
		/// Both offsets default to 0. If no ScrollViewer is found before skinning, the restore step
		/// scrolls to 0, or to values kept from an earlier call.
		/// </summary>
		private double sbVertOffset, sbHorizOffset;

        public CListBoxSkinHelper(System.Windows.Controls.Control lb, string sdf, string cmp, string section, BelsaTra.Types.XYType xyCoordAdjust, BelsaTra.SkinParser.CSkin skin)
            : base(sdf, cmp, section, xyCoordAdjust, skin)
        {
            m_control = lb;
        }

		public bool SkinListBox() {
			System.Windows.Controls.ScrollViewer scrollViewer = BelsaTra.Utils.GUIUtils.FindVisualChild<System.Windows.Controls.ScrollViewer>(m_control);
			if(scrollViewer != null) {
				sbVertOffset = scrollViewer.VerticalOffset;
				sbHorizOffset = scrollViewer.HorizontalOffset;
			}

			bool bToReturn = SkinIt();

			// The handler is attached even when SkinIt returns false, so the restore still happens
			// on the next layout pass.
			m_control.LayoutUpdated += control_LayoutUpdated;

			return bToReturn;
		}

		private void control_LayoutUpdated(object sender, System.EventArgs e) {
			System.Windows.Controls.ScrollViewer scrollViewer = BelsaTra.Utils.GUIUtils.FindVisualChild<System.Windows.Controls.ScrollViewer>(m_control);
			if(scrollViewer != null) {
				scrollViewer.ScrollToVerticalOffset(sbVertOffset);
				scrollViewer.ScrollToHorizontalOffset(sbHorizOffset);
			}

			// Unsubscribing keeps the restore one-shot, so later scrolling by the user is not
			// undone on every layout.
			m_control.LayoutUpdated -= control_LayoutUpdated;
		}

		private bool SkinIt() {
            try
            {
				if(m_mb == null)
					throw new System.Exception("Meaning builder creation failed");

		        // An unused section only collapses the control and counts as success. No other
		        // settings are applied.
		        if(m_mb.IsNotUsed())
		        {
		            m_control.Visibility = System.Windows.Visibility.Collapsed;
		            return true;
		        }

                // Size is set before position because SetPositionAndAlignment reads Width and
                // Height for right- or bottom-anchored controls.
                BelsaTra.SkinParser.GenControlSkinHelper.SetSize(m_control, m_mb.GetXY("size"));

                System.Nullable<bool> bNullableMaximizeToParent = m_mb.GetBoolean("maximize_to_parent");
				// Position is applied when maximize_to_parent is missing or false. A true value
				// leaves the current placement untouched.
				if (!bNullableMaximizeToParent.HasValue || !bNullableMaximizeToParent.Value) {	// don't skin if size is maximized to parent
                	BelsaTra.Types.XYType xyPos = m_mb.GetXY("position");
                	if (xyPos != null)
                	{
	                    BelsaTra.SkinParser.GenControlSkinHelper.SetPositionAndAlignment(m_control, xyPos, m_xyCoordAdjust);
                	}
				}

                string strBG = m_mb.GetText("bitmap_bg");
                if (strBG != null)
                {
                    // The image is located relative to the cmp name. A missing image leaves the
                    // background unchanged.
                    System.Windows.Media.Imaging.BitmapImage bsResource = m_skin.GetSkinResources().GetImage(BelsaTra.SkinParser.CFileLocator.MakeFileLocator(m_cmpName, strBG));
                    if (bsResource != null)
                    {
                        SetListBoxBackground(bsResource);
                    }
                }
                
				string strFontName = m_mb.GetText("font");
                if (strFontName != null)
                {
                    // An unknown font name is ignored here. The text block helper throws in the
                    // same case.
                    System.Nullable<BelsaTra.Types.struFontDetails> fontdets = m_skin.GetSkinFonts().GetRSFont(strFontName);
                    if (fontdets != null)
                    {
                        m_control.FontFamily = fontdets.Value.ffamily;
                        m_control.FontSize = fontdets.Value.fsize;
                        m_control.FontStyle = fontdets.Value.fstyle;
                        m_control.FontWeight = fontdets.Value.fweight;
                    }
                }

				System.Nullable<System.Windows.Media.Color> colorToSet = null;

                string strStyle = m_mb.GetText("style");
                // Each style colour is applied only if the style defines it. Putting them in
                // m_control.Resources overrides the system highlight colours for this control
                // alone.
                if (strStyle != null)
				{
					colorToSet = m_skin.GetSkinColors().GetColor(strStyle, "color_highlight_bg");
					if(colorToSet != null) {
						m_control.Resources[System.Windows.SystemColors.HighlightBrushKey] = new System.Windows.Media.SolidColorBrush(colorToSet.Value);
					}

					colorToSet = m_skin.GetSkinColors().GetColor(strStyle, "color_highlight_text");
					if(colorToSet != null) {
						// The highlight text key gets a Color value, while the other keys get
						// brushes.
						m_control.Resources[System.Windows.SystemColors.HighlightTextColorKey] = colorToSet;
						m_control.Resources[System.Windows.SystemColors.ControlTextBrushKey] = new System.Windows.Media.SolidColorBrush(colorToSet.Value);
					}

					colorToSet = m_skin.GetSkinColors().GetColor(strStyle, "color_inactive_items");
                    if(colorToSet != null) {
                        m_control.Resources[System.Windows.SystemColors.ControlBrushKey] = new System.Windows.Media.SolidColorBrush(colorToSet.Value);
                    }
				}

                return true;
            }
            catch (System.Exception exc)
            {
                string strMsg = "Failed skinning the ListBox or Tree " + m_sectionName + ". Error: " + exc.Message;
				BelsaTra.Utils.Logger.Instance().WriteLog(BelsaTra.Utils.LogLevels.ERROR, strMsg);
                System.Windows.MessageBox.Show(strMsg, "WPF");
                return false;
            }
        }
        /// <summary>
        /// The image is tiled at its pixel size. For example, a 32×16 bitmap repeats every 32 by 16
        /// units from the top-left corner. It is published as the "_list_background" resource.
        /// </summary>
        private void SetListBoxBackground(System.Windows.Media.Imaging.BitmapSource bsTemp)
        {
            if (bsTemp == null)
                return;
            System.Windows.Media.ImageBrush imgBrush = new System.Windows.Media.ImageBrush(bsTemp);
            imgBrush.TileMode = System.Windows.Media.TileMode.Tile;
            imgBrush.ViewportUnits = System.Windows.Media.BrushMappingMode.Absolute;
            imgBrush.Stretch = System.Windows.Media.Stretch.None;
            imgBrush.Viewport = new System.Windows.Rect(new System.Windows.Point(0, 0), new System.Windows.Size(bsTemp.PixelWidth, bsTemp.PixelHeight));
            
            m_control.Resources["_list_background"] = imgBrush;
        }
    }
}
