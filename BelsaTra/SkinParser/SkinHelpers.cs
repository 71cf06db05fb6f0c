/*
 * Configures button and image controls from skin data. RSButtonSkinHelper first resets the button.
 * If the control is marked not used, it collapses the button; otherwise it sizes and positions it.
 * It then builds one or more RSButtonState objects, each with up, mouse-over, down and disabled
 * images, caption, colours, font, margins and alignment, adds them to the button and calls
 * UpdateState. Its three public methods differ only in how state keys are suffixed: none, numbers
 * from 1, or off/on. MMSImageSkinHelper loads a counted list of image files as bytes into its
 * control and reports any failure through the log and a message box.
 */
using System;
using BelsaTra.RSControls;
using BelsaTra.Types;
using BelsaTra.Utils;

namespace BelsaTra.SkinParser
{
	////////////////////////////////////////////////////
	class RSButtonSkinHelper : CBaseControlSkinHelper
	{
		private RSButton m_rsButton;

		public RSButtonSkinHelper(RSButton btn, String sdf, String cmp, String section, XYType xyCoordAdjust, CSkin skin)
			: base(sdf, cmp, section, xyCoordAdjust, skin)
		{
			m_rsButton = btn;
		}

		/// <summary>
		/// A collapsed, unused button returns true. False comes only from a missing or empty
		/// "bitmap_up" key.
		/// </summary>
		public bool SkinRSButton()
		{
			m_rsButton.Reset();

			if (!HandleNotUsedAndPos())
				return true;

			if (!SkinState(""))
				return false;

			m_rsButton.UpdateState();
			return true;
		}

		/// <summary>
		/// Tries suffixes 1, 2, 3, … until SkinState fails. For example, with bitmap_up1 to
		/// bitmap_up3 present and bitmap_up4 absent, the loop ends at i=4 and succeeds. With only
		/// bitmap_up1 present, i ends at 2, so the method returns false after one state was already
		/// added and without calling UpdateState.
		/// </summary>
		public bool SkinMMSButton()
		{
			m_rsButton.Reset();

			if (!HandleNotUsedAndPos())
				return true;

			int i = 1;
			while (SkinState(i.ToString()))
				i++;
			if (i <= 2)
				return false; // should have at lease bitmap_up1 and bitmap_up2

			m_rsButton.UpdateState();
			return true;
		}

		public bool SkinOnOffButton()
		{
			m_rsButton.Reset();

			if (!HandleNotUsedAndPos())
				return true;

			// The off state is added first. Because && short-circuits, a missing off up-bitmap
			// means the on state is never tried.
			if (SkinOnOffState("off") && SkinOnOffState("on"))
			{
				m_rsButton.UpdateState();
				return true;
			}

			return false;
		}

		/////////////////////////////////////////////////
		private bool HandleNotUsedAndPos()
		{
			// Returning false means the caller stops skinning but still reports success. Size and
			// position are applied only to used buttons.
			if (m_mb.IsNotUsed())
			{
				m_rsButton.Visibility = System.Windows.Visibility.Collapsed;
				return false;
			}

			m_skin.SetSizeAndPosition(m_rsButton, m_sdfName, m_cmpName, m_sectionName, m_xyCoordAdjust);

			return true;
		}

		//================================================
		private bool SkinState(String stateStr)
		{
			// Every key gets stateStr appended. Only the up image is required; the results for the
			// other three images are ignored, so they are optional.
			RSButtonState xbs = new RSButtonState();

			if (!AddImage("bitmap_up" + stateStr, eButtonStates.eBS_UP, xbs))
				return false;
			AddImage("bitmap_mo" + stateStr, eButtonStates.eBS_MOUSE_OVER, xbs);
			AddImage("bitmap_do" + stateStr, eButtonStates.eBS_DOWN, xbs);
			AddImage("bitmap_da" + stateStr, eButtonStates.eBS_DISABLED, xbs);

			String str = m_mb.GetText("caption" + stateStr);
			// A null caption leaves the default, but an empty string is still applied.
			if (str != null)
				xbs.m_strCaption = GenUtils.MakeMultiline(str); 

			// "style" has no suffix, so every numbered state shares one style, while the colour
			// keys within it carry the suffix.
			str = m_mb.GetText("style");
			if (!String.IsNullOrEmpty(str))
			{
				xbs.SetStateForegroundColor(eButtonStates.eBS_UP, m_skin.GetSkinColors().GetColor(str, "font_color_up" + stateStr));
				xbs.SetStateForegroundColor(eButtonStates.eBS_MOUSE_OVER, m_skin.GetSkinColors().GetColor(str, "font_color_mo" + stateStr));
				xbs.SetStateForegroundColor(eButtonStates.eBS_DOWN, m_skin.GetSkinColors().GetColor(str, "font_color_do" + stateStr));
				xbs.SetStateForegroundColor(eButtonStates.eBS_DISABLED, m_skin.GetSkinColors().GetColor(str, "font_color_da" + stateStr));
			}

			str = m_mb.GetText("font" + stateStr);
			if (str != null)
				xbs.m_fontDetails = m_skin.GetSkinFonts().GetRSFont(str);

			xbs.SetMargins(new System.Windows.Thickness(GenUtils.MakeInt(m_mb.GetInt("textLeftMargin" + stateStr)),
													 GenUtils.MakeInt(m_mb.GetInt("textUpperMargin" + stateStr)),
													 GenUtils.MakeInt(m_mb.GetInt("textRightMargin" + stateStr)),
													 GenUtils.MakeInt(m_mb.GetInt("textLowerMargin" + stateStr))));

			xbs.SetAlignment(m_mb.GetHorizontalAlign("textHorizontalAlignment" + stateStr),
				m_mb.GetVerticalAlign("textVerticalAlignment" + stateStr));

			m_rsButton.AddState(xbs);

			return true;
		}
		
		//================================================
		private bool SkinOnOffState(String stateOnOff)
		{
			// Only the bitmap keys carry on/off, as in "bitmap_off_up". Caption, style, font,
			// margin and alignment keys have no suffix, so both states read identical values.
			RSButtonState xbs = new RSButtonState();

			if (!AddImage("bitmap_" + stateOnOff + "_up", eButtonStates.eBS_UP, xbs))
				return false;
			AddImage("bitmap_" + stateOnOff + "_mo", eButtonStates.eBS_MOUSE_OVER, xbs);
			AddImage("bitmap_" + stateOnOff + "_do", eButtonStates.eBS_DOWN, xbs);
			AddImage("bitmap_" + stateOnOff + "_da", eButtonStates.eBS_DISABLED, xbs);

			String str = m_mb.GetText("caption");
			if (str != null)
				xbs.m_strCaption = GenUtils.MakeMultiline(str); 

			str = m_mb.GetText("style");
			if (!String.IsNullOrEmpty(str))
			{
				xbs.SetStateForegroundColor(eButtonStates.eBS_UP, m_skin.GetSkinColors().GetColor(str, "font_color_up"));
				xbs.SetStateForegroundColor(eButtonStates.eBS_MOUSE_OVER, m_skin.GetSkinColors().GetColor(str, "font_color_mo"));
				xbs.SetStateForegroundColor(eButtonStates.eBS_DOWN, m_skin.GetSkinColors().GetColor(str, "font_color_do"));
				xbs.SetStateForegroundColor(eButtonStates.eBS_DISABLED, m_skin.GetSkinColors().GetColor(str, "font_color_da"));
			}

			str = m_mb.GetText("font");
			if (str != null)
				xbs.m_fontDetails = m_skin.GetSkinFonts().GetRSFont(str);

			xbs.SetMargins(new System.Windows.Thickness(GenUtils.MakeInt(m_mb.GetInt("textLeftMargin")),
													 GenUtils.MakeInt(m_mb.GetInt("textUpperMargin")),
													 GenUtils.MakeInt(m_mb.GetInt("textRightMargin")),
													 GenUtils.MakeInt(m_mb.GetInt("textLowerMargin"))));

			xbs.SetAlignment(m_mb.GetHorizontalAlign("textHorizontalAlignment"),
				m_mb.GetVerticalAlign("textVerticalAlignment"));

			m_rsButton.AddState(xbs);
			
			return true;
		}

		//================================================
		private bool AddImage(String key, eButtonStates state, RSButtonState xbs)
		{
			// Returns true whenever the key names a file, even when no image is obtained. In that
			// case the state simply gets no image for it.
			String bitmap_name = m_mb.GetText(key);
			if (String.IsNullOrEmpty(bitmap_name))
				return false;

			var image = m_skin.GetSkinResources().GetImage(CFileLocator.MakeFileLocator(m_cmpName, bitmap_name));
			if (image != null)
				xbs.SetStateImage(state, image);

			return true;
		}

	} // RSButtonSkinHelper

	///////////////////////////////////////////////////
	class MMSImageSkinHelper : CBaseControlSkinHelper
	{
		private MMSImage m_control;

		public MMSImageSkinHelper(MMSImage mms, String sdf, String cmp, String section, XYType xyCoordAdjust, CSkin skin)
			: base(sdf, cmp, section, xyCoordAdjust, skin)
		{
			m_control = mms;
		}

		public bool SkinIt()
		{
			try
			{
				// Each failure inside the try becomes an exception, which is logged, shown in a
				// message box and turned into a false result.
				if (m_mb == null)
					throw new Exception("Meaning builder creation failed");

				if (m_mb.IsNotUsed())
				{
					m_control.Visibility = System.Windows.Visibility.Collapsed;
					return true;
				}

				// Size and position are each optional and applied only when present.
				XYType xy = m_mb.GetXY("size");
				if (xy != null)
					GenControlSkinHelper.SetSize(m_control, xy);

				xy = m_mb.GetXY("position");
				if (xy != null)
					GenControlSkinHelper.SetPositionAndAlignment(m_control, xy, m_xyCoordAdjust);

				// With states=3, image0 to image2 must all exist or an exception is thrown.
				// Without the key, InitImages gets null; with 0, it gets an empty list.
				int? states = m_mb.GetInt("states");
				if (states != null)
				{
					System.Collections.Generic.List<RSControls.ImageInfo> images = new System.Collections.Generic.List<RSControls.ImageInfo>();
					for (int i = 0; i < states; i++)
					{
						String filename = m_mb.GetText("image" + i);
						if (String.IsNullOrEmpty(filename))
							throw new Exception("Missing image" + i);
						RSControls.ImageInfo info = new RSControls.ImageInfo();
						// The ".gif" check is case-insensitive because of ToLower, so "A.GIF" is
						// marked animated.
						info.animated = filename.ToLower().EndsWith(".gif");
						long dataLen;
						if (!m_skin.GetSkinResources().GetBytes(CFileLocator.MakeFileLocator(m_cmpName, filename), out info.data, out dataLen))
							throw new Exception("Can't find a valid file for image" + i);
						// Here i always equals the list's count, so Insert(i) appends in order.
						images.Insert(i, info);
					}
					m_control.InitImages(images);
				}
				else
					m_control.InitImages(null);

				// Runs after InitImages on both branches.
				m_control.Update();

				return true;
			}
			catch (Exception e)
			{
				String error = "Failed skinning the MMSImage " + m_sectionName + ". Error: " + e.Message;
				Logger.Instance().WriteLog(LogLevels.ERROR, error);
				System.Windows.MessageBox.Show(error, "WPF");
				return false;
			}
		}

	} // MMSImageSkinHelper

} // namespace
