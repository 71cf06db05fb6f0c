/*
 * Loads a skin from its component, bitmap and style folders and styles WPF controls from it. The
 * constructor builds the section parser, the image resource manager, and the font and colour
 * tables from the .s3 style files. Each Make method creates a fresh helper bound to this skin and
 * returns that helper's success flag. The image getters look up a key in a parsed section, resolve
 * the file through CFileLocator and the resource manager, and return null on any gap. Most
 * operations run inside a StopWatchNET block for timing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using BelsaTra.RSControls;
using BelsaTra.Types;
using BelsaTra.Utils;
using System.Windows.Media;

namespace BelsaTra.SkinParser
{
	/// <summary>
	/// Parser, resources, fonts and colours are set once by the constructor and never replaced by
	/// the code here.
	/// </summary>
	public class CSkin
	{
		private CSkinParser m_skinParser;
		private CFonts m_fonts;
		private CColors m_colors;
		private CSkinResourcesManager m_skinRes;
		private bool m_bUseOnDemandFeature = false;

		//==============================
		public CSkin(string strCMPBaseDir, string strBMPBaseDir, string strStylesStartPath, string lang, bool bUseOnDemandFeature)
		{
			m_strStylesPath = strStylesStartPath;

			using (new StopWatchNET("CSkin.CSkin Init"))
			{
				m_bUseOnDemandFeature = bUseOnDemandFeature;

				m_skinParser = new CSkinParser(lang, m_bUseOnDemandFeature, strBMPBaseDir, strBMPBaseDir);
				// With on-demand off, the parser's RecurseAddSDF and CheckAddTDFs run eagerly
				// here; with it on, both calls are skipped.
				if (!m_bUseOnDemandFeature)
				{
					m_skinParser.RecurseAddSDF();
					m_skinParser.CheckAddTDFs();
				}

				m_skinRes = new CSkinResourcesManager(strCMPBaseDir, strBMPBaseDir, m_bUseOnDemandFeature);

				string strError;
				// A missing style.s3 is only reported: it is logged and shown in a message box,
				// and construction continues, still passing that path to CColors.
				if (!File.Exists(Path.Combine(strStylesStartPath, "style.s3")))
				{
					strError = "The *.s3 folder was not found!";
					Logger.Instance().WriteLog(LogLevels.ERROR, strError);
					System.Windows.MessageBox.Show(strError, "WPF");
				}

				// Prefers a language-specific font file: for lang "de" it tries font_de.s3 and
				// otherwise falls back to font.s3, whose own existence is not checked.
				string strFontFileName = Path.Combine(strStylesStartPath, "font_" + lang + ".s3");
				if (!File.Exists(strFontFileName))
					strFontFileName = Path.Combine(strStylesStartPath, "font.s3");
				m_fonts = new CFonts(strFontFileName);

				List<String> color_files = new List<String>();
				// Only one colour file is given, although CColors takes a list.
				color_files.Add(Path.Combine(strStylesStartPath, "color.s3"));

				m_colors = new CColors(color_files, Path.Combine(strStylesStartPath, "style.s3"));

				// Now sets the skin name:
				try
				{
				    // The skin name is the last backslash-separated segment. "C:\Skins\Blue" gives
				    // "Blue", a path with no backslash gives "-", and a trailing backslash gives
				    // an empty name.
				    int i = strCMPBaseDir.LastIndexOf('\\');
				    if (i == -1)
				        m_strSkinName = "-";
				    else
				        m_strSkinName = strCMPBaseDir.Substring(i + 1);
				}
				catch (Exception)
				{
				    // A null base folder makes LastIndexOf throw, which lands here and also yields
				    // "-".
				    m_strSkinName = "-";
				}
			}
		}
			
		//==============================
		public CSkinParser GetSkinParser()
		{
			return m_skinParser;
		}

		//==============================
		public CFonts GetSkinFonts()
		{
			return m_fonts;
		}

		//==============================
		public CColors GetSkinColors()
		{
			return m_colors;
		}

		//==============================
		public CSkinResourcesManager GetSkinResources()
		{
			return m_skinRes;
		}
		
		//==============================
		private string m_strStylesPath;
		public string GetStylesPath()
		{
			return m_strStylesPath;
		}

		//==============================
		public bool MakeSimpleButton(RSButton rsbutton, String sdf, String cmp, String section, XYType xyCoordAdjust)
		{
			using (new StopWatchNET("CSkin.MakeSimpleButton"))
			{
				// Each call builds a new helper around the control, section and offset, so no
				// skinning state carries over between calls.
				RSButtonSkinHelper helper = new RSButtonSkinHelper(rsbutton, sdf, cmp, section, xyCoordAdjust, this);
				return helper.SkinRSButton();
			}
		}

		//==============================
		public bool MakeMMSButton(RSButton rsbutton, String sdf, String cmp, String section, XYType xyCoordAdjust)
		{
			using (new StopWatchNET("CSkin.MakeMMSButton"))
			{
				// Uses the same helper type as the simple button; only the skinning routine
				// differs.
				RSButtonSkinHelper helper = new RSButtonSkinHelper(rsbutton, sdf, cmp, section, xyCoordAdjust, this);
				return helper.SkinMMSButton();
			}
		}

		//==============================
		public bool MakeOnOffButton(RSButton rsbutton, String sdf, String cmp, String section, XYType xyCoordAdjust)
		{
			using (new StopWatchNET("CSkin.MakeOnOffButton"))
			{
				RSButtonSkinHelper helper = new RSButtonSkinHelper(rsbutton, sdf, cmp, section, xyCoordAdjust, this);
				return helper.SkinOnOffButton();
			}
		}

		//==============================
		public bool MakeToggleButton(ToggleButton toggleButton, String sdf, String cmp, String section, XYType xyCoordAdjust)
		{
			using (new StopWatchNET("CSkin.MakeToggleButton"))
			{
				ToggleButtonSkinHelper helper = new ToggleButtonSkinHelper(toggleButton, sdf, cmp, section, xyCoordAdjust, this);
				return helper.SkinToggleButton();
			}
		}

		//==============================
		public bool MakeListBox(ListBox lb, String sdf, String cmp, String section, XYType xyCoordAdjust)
		{
			using (new StopWatchNET("CSkin.MakeListBox"))
			{
				CListBoxSkinHelper helper = new CListBoxSkinHelper(lb, sdf, cmp, section, xyCoordAdjust, this);
				return helper.SkinListBox();
			}
		}

		//==============================
		public bool MakeRSListView(RSListView lw, String sdf, String cmp, String section, XYType xyCoordAdjust)
		{
			using (new StopWatchNET("CSkin.MakeListView"))
			{
				RSListViewSkinHelper helper = new RSListViewSkinHelper(lw, sdf, cmp, section, xyCoordAdjust, this);
				return helper.SkinControl();
			}
		}

		//==============================
		public void MakeScrollViewer(ScrollViewer scroll)
		{
            using (new StopWatchNET("CSkin.MakeScrollViewer"))
            {
                // A dynamic resource reference by key means the template is found in the resource
                // tree at run time and follows later changes to that resource; the skin sections
                // play no part here.
                scroll.SetResourceReference(Control.TemplateProperty, "RSSkinnedScrollViewerTemplate");
            }
		}

		//==============================
		public bool MakeTextBlock(TextBlock tb, String sdf, String cmp, String section, XYType xyCoordAdjust)
		{
			using (new StopWatchNET("CSkin.MakeTextBlock"))
			{
				CTextBlockSkinHelper helper = new CTextBlockSkinHelper(tb, sdf, cmp, section, xyCoordAdjust, this);
				return helper.SkinTextBlock();
			}
		}

		//==============================
		public void SetSizeAndPosition(FrameworkElement control, String sdf, String cmp, String section, XYType xyCoordAdjust)
		{
			using (new StopWatchNET("CSkin.SetSizeAndPosition"))
			{
				// A missing section leaves the control untouched, and a section marked unused
				// collapses the control without sizing it.
				CMeaningBuilder mb = GetSkinParser().GetMeaningfulSection(sdf, section);
				if (mb == null)
					return;
				if (mb.IsNotUsed())
				{
					control.Visibility = Visibility.Collapsed;
					return;
				}
				XYType xySize = mb.GetXY("size");
				// Size is applied only when present, but position is passed on together with the
				// offset even when its key is absent.
				if (xySize != null)
					GenControlSkinHelper.SetSize(control, xySize);
				GenControlSkinHelper.SetPositionAndAlignment(control, mb.GetXY("position"), xyCoordAdjust);
			}
		}

		//==============================
		public bool MakeListBoxEmptyLabel(TextBlock tb, String sdf, String cmp, String section, XYType xyCoordAdjust)
		{
			using (new StopWatchNET("CSkin.MakeListBoxEmptyLabel"))
			{
				CTextBlockSkinHelper helper = new CTextBlockSkinHelper(tb, sdf, cmp, section, xyCoordAdjust, this);
				return helper.SkinListBoxEmptyLabel();
			}
		}

		//==============================
		public ImageList ImageListFromKey(String sdf, String cmp, String section, String key)
		{
			using (new StopWatchNET("CSkin.ImageListFromKey"))
			{
				// Unlike the other image getters, this one has no try block, so exceptions from
				// the lookups reach the caller.
				CMeaningBuilder mb = GetSkinParser().GetMeaningfulSection(sdf, section);
				if (mb == null)
					return null;
				// The key must hold three non-empty strings: the image file, the cell width and
				// the colour name. For ("strip.bmp", "16", "white") and a 64-pixel-wide image, the
				// result has four cells.
				List<String> strs = mb.Get3Strings(key);
				if (strs == null)
					return null;
				for (int i = 0; i < 3; i++)
				{
					if (String.IsNullOrEmpty(strs[i]))
						return null;
				} // for i

				BitmapImage bi = m_skinRes.GetImage(CFileLocator.MakeFileLocator(cmp, strs[0]));
				if (bi == null)
					return null;

				int x;
				// A width that is not an integer yields null, and nothing is logged.
				if (!Int32.TryParse(strs[1], out x))
					return null;

				Color? c = m_colors.GetColor(null, strs[2]);
				if (c == null)
					return null;

				return (new ImageList(bi, x, (Color)c));
			}
		}

        //==============================
        public Dictionary<int, BitmapSource> GetListOfBitmapsFromKeys(Dictionary<int, String> listOfBitmaps, String sdf, String cmp, String section)
        {
            using (new StopWatchNET("CSkin.GetListOfBitmapsFromKeys"))
            {
                try
                {
                    // A missing section makes the GetText call below throw, which the catch turns
                    // into a logged error, a message box and null.
                    CMeaningBuilder mb = GetSkinParser().GetMeaningfulSection(sdf, section);

                    Dictionary<int, BitmapSource> bitmapSourceDictionary = new Dictionary<int, BitmapSource>();

                    // The optional progress_transparency_color key, when it names a known colour,
                    // makes every image in the result transparent in that colour. An unknown
                    // colour name falls back to plain images.
                    string colorKey = mb.GetText("progress_transparency_color");
                    Color? transparentColor = null;
                    if (colorKey != null)
                        transparentColor = m_colors.GetColor(null, colorKey);

                    foreach (KeyValuePair<int, String> bitmapDescription in listOfBitmaps)
                    {
                        // Empty descriptions and keys missing from the section still get an entry
                        // with a null bitmap. An image that fails to load leaves its key out, so
                        // callers must allow both a null value and an absent key.
                        if (!String.IsNullOrEmpty(bitmapDescription.Value))
                        {
                            BitmapSource bitmap = null;
                            String strKey = mb.GetText(bitmapDescription.Value);
                            if (strKey != null)
                            {
                                if (transparentColor != null)
                                    bitmap = ImageUtils.GetImageWithTransparentBackground(m_skinRes.GetImage(CFileLocator.MakeFileLocator(cmp, strKey)), (Color)transparentColor); // for the progress bar
                                else
                                    bitmap = m_skinRes.GetImage(CFileLocator.MakeFileLocator(cmp, strKey));

                                if (bitmap != null)
                                    bitmapSourceDictionary.Add(bitmapDescription.Key, bitmap);
                            }
                            else
                                bitmapSourceDictionary.Add(bitmapDescription.Key, null);
                        }
                        else
                            bitmapSourceDictionary.Add(bitmapDescription.Key, null);
                    }
                    return bitmapSourceDictionary;
                }
                catch (Exception e)
                {
                    String error = "Failed getting the list of Bitmaps " + section + ". Error: " + e.Message;
                    Logger.Instance().WriteLog(LogLevels.ERROR, error);
                    System.Windows.MessageBox.Show(error, "WPF");
                    return null;
                }
            }
        }

        //==============================
		public BitmapSource GetSkinImageWithTransparency(String sdf, String cmp, String section, String key)
		{
			using (new StopWatchNET("CSkin.GetSkinImage"))
			{
				try
				{
					CMeaningBuilder mb = m_skinParser.GetMeaningfulSection(sdf, section);
					// The key must hold two non-empty strings, the image file and the colour to
					// make transparent; any gap returns null.
					List<String> strs = mb.Get2Strings(key);
					if (strs == null)
						return null;

					for (int i = 0; i < 2; i++)
					{
						if (String.IsNullOrEmpty(strs[i]))
							return null;
					} // for i

					// When not using a bitmap with alpha we need to set a color to be transparent:
					BitmapImage bitmapImage = m_skinRes.GetImage(CFileLocator.MakeFileLocator(cmp, strs[0]));
					if (bitmapImage == null)
						return null;
					Color? transparentColorKey = m_colors.GetColor(null, strs[1]);
					if (transparentColorKey == null)
						return null;

					return ImageUtils.GetImageWithTransparentBackground(bitmapImage, (Color)transparentColorKey);
				}
				catch (Exception e)
				{
					// Failures are logged as critical and return null with no message box, unlike
					// the bitmap list above.
					Logger.Instance().WriteLog(LogLevels.CRITICAL, "Error in GetSkinImage (" + sdf + "," + key + "):" + e.Message);
					return null;
				}
			}
		}

		//==============================
		public bool MakeTextBox(TextBox tb, String sdf, String cmp, String section, XYType xyCoordAdjust)
		{
			using (new StopWatchNET("CSkin.MakeTextBox"))
			{
				CTextBoxSkinHelper helper = new CTextBoxSkinHelper(tb, sdf, cmp, section, xyCoordAdjust, this);
				return helper.SkinTextBox();
			}
		}

		//==============================
		public bool MakeInfoTextBox(InfoTextBox infotext, String sdf, String cmp, String section, XYType xyCoordAdjust)
		{
			using (new StopWatchNET("CSkin.MakeInfoTextBox"))
			{
				InfoTextBoxSkinHelper helper = new InfoTextBoxSkinHelper(infotext, sdf, cmp, section, xyCoordAdjust, this);
				return helper.SkinInfoTextBox();
			}
		}

		//==============================
		public bool MakeComboBox(ComboBox cb, String sdf, String cmp, String section, XYType xyCoordAdjust)
		{
			using (new StopWatchNET("CSkin.MakeComboBox"))
			{
				CComboBoxSkinHelper helper = new CComboBoxSkinHelper(cb, sdf, cmp, section, xyCoordAdjust, this);
				return helper.SkinComboBox();
			}
		}

		//==============================
		public bool MakeSearchProposalControl(SearchProposalUserControl searchProposal, String sdf, String cmp, String section, XYType xyCoordAdjust)
		{
			using (new StopWatchNET("CSkin.MakeSearchProposalControl"))
			{
				SearchProposalSkinHelper helper = new SearchProposalSkinHelper(searchProposal, sdf, cmp, section, xyCoordAdjust, this);
				return helper.Skin();
			}
		}

		//==============================
		public BitmapImage GetSkinImage(String sdf, String cmp, String section, String key)
		{
			using (new StopWatchNET("CSkin.GetSkinImage"))
			{
				try
				{
					CMeaningBuilder mb = m_skinParser.GetMeaningfulSection(sdf, section);
					// The key's single text is the image file name, so a missing key yields null;
					// a missing section throws into the catch.
					String bitmap_name = mb.GetText(key);
					if (bitmap_name == null)
						return null;

					return m_skinRes.GetImage(CFileLocator.MakeFileLocator(cmp, bitmap_name));
				}
				catch (Exception e)
				{
					Logger.Instance().WriteLog(LogLevels.CRITICAL, "Error in GetSkinImage (" + sdf + "," + key + "):" + e.Message);
					return null;
				}
			}
		}

		//==============================
		public bool ApplyBackgroundImage(Panel grid, String sdf, String cmp, String section, String key, bool useBitmapWidth)
		{
			using (new StopWatchNET("CSkin.ApplyBackgroundImage"))
			{
				try
				{
					// Returns false and leaves the background as it was when the image is missing
					// or the lookup fails.
					BitmapImage bitmap = GetSkinImage(sdf, cmp, section, key);
					if (bitmap != null)
					{
						grid.Background = new ImageBrush(bitmap);
						// The pixel count is assigned directly as the WPF width, which is measured
						// in device-independent units.
						if (useBitmapWidth)
							grid.Width = bitmap.PixelWidth;
						return true;
					}
				}
				catch (Exception e)
				{
					Logger.Instance().WriteLog(LogLevels.CRITICAL, "Error in ApplyBackgroundImage (" + sdf + "," + key + "):" + e.Message);
				}
				return false;
			}
		}

		//==============================
		public bool ApplyBackgroundImage(Border grid, String sdf, String cmp, String section, String key, bool useBitmapWidth)
		{
			// A separate overload is needed because Border and Panel each declare their own
			// Background and share no base class that has it; the body is otherwise identical.
			using (new StopWatchNET("CSkin.ApplyBackgroundImage"))
			{
				try
				{
					BitmapImage bitmap = GetSkinImage(sdf, cmp, section, key);
					if (bitmap != null)
					{
						grid.Background = new ImageBrush(bitmap);
						if (useBitmapWidth)
							grid.Width = bitmap.PixelWidth;
						return true;
					}
				}
				catch (Exception e)
				{
					Logger.Instance().WriteLog(LogLevels.CRITICAL, "Error in ApplyBackgroundImage (" + sdf + "," + key + "):" + e.Message);
				}
				return false;
			}
		}

		//==============================
		private string m_strSkinName = "";
		/// <summary>
		/// Set on every constructor path, so it is only empty when the base folder ends in a
		/// backslash.
		/// </summary>
		public string GetSkinName()
		{
			return m_strSkinName;
		}

		//==============================
		public bool MakeMMSImage(MMSImage mms, String sdf, String cmp, String section, XYType xyCoordAdjust)
		{
			using (new StopWatchNET("CSkin.MakeMMSImage"))
			{
				MMSImageSkinHelper helper = new MMSImageSkinHelper(mms, sdf, cmp, section, xyCoordAdjust, this);
				return helper.SkinIt();
			}
		}

		//==============================
		public bool IsUsingOnDemandFeature
		{
			// Fixed at construction and read only through this property.
			get { return m_bUseOnDemandFeature; }
		}

		//==============================
		public bool CheckFrameExist(String frame)
		{
			// Delegates the frame check to the resources manager.
			return m_skinRes.CheckFrameExist(frame);
		}

	} // CSkin
}
