/*
 * Applies one skin section to an RSListView: visibility, size, position, list and header
 * backgrounds, font, text and header colors, header separator and height, and column mode.
 * SkinControl records the current scroll offsets and restyles the control. It then subscribes a
 * one-shot LayoutUpdated handler that scrolls back to those offsets and unsubscribes itself.
 * SkinIt has no catch, so any exception leaves SkinControl before the handler is subscribed.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelsaTra.Types;
using BelsaTra.RSControls;
using System.Windows.Controls;
using BelsaTra.Utils;

namespace BelsaTra.SkinParser
{
    // RSListView helper
    internal class RSListViewSkinHelper : CBaseControlSkinHelper
    {
        private RSListView m_rsListView;
        public RSListViewSkinHelper(RSListView view, string sdf, string cmp, string section, XYType xyCoordAdjust, CSkin skin)
            : base(sdf, cmp, section, xyCoordAdjust, skin)
        {
            this.m_rsListView = view;
        }

        /// <summary>
        /// Offsets are captured in SkinControl; if no ScrollViewer is found they keep their
        /// previous values, initially 0, and the handler scrolls there.
        /// </summary>
        private double sbVertOffset = 0.0;
        private double sbHorizOffset = 0.0;

        public bool SkinControl()
        {
            ScrollViewer sc = Utils.GUIUtils.FindVisualChild<ScrollViewer>(m_rsListView);
            if (sc != null)
            {
                sbVertOffset = sc.VerticalOffset;
                sbHorizOffset = sc.HorizontalOffset;
            }

            bool res = SkinIt();
            // Subscribed after skinning so the restore runs on a layout pass that follows the
            // restyle.
            m_rsListView.LayoutUpdated += control_LayoutUpdated;
            return res;
        }

        void control_LayoutUpdated(object sender, EventArgs e)
        {
            ScrollViewer sc = Utils.GUIUtils.FindVisualChild<ScrollViewer>(m_rsListView);
            if (sc != null)
            {
                sc.ScrollToVerticalOffset(sbVertOffset);
                sc.ScrollToHorizontalOffset(sbHorizOffset);
            }

            // Removing the handler makes the restore happen once, so later layout passes don't pin
            // the scroll position.
            m_rsListView.LayoutUpdated -= control_LayoutUpdated;
        }

        private bool SkinIt()
        {
            if (m_mb.IsNotUsed())
            {
                m_rsListView.Visibility = Visibility.Collapsed;
                return true;
            }

            GenControlSkinHelper.SetSize(m_rsListView, m_mb.GetXY("size"));

            XYType pos;
            // When maximize_to_parent is set to anything but "0", position and alignment are left
            // untouched.
            bool? bMaximizeToParent = m_mb.GetBoolean("maximize_to_parent");
            if (bMaximizeToParent == null || bMaximizeToParent == false)
            {
                pos = m_mb.GetXY("position");
                if (pos != null)
                    GenControlSkinHelper.SetPositionAndAlignment(m_rsListView, pos, m_xyCoordAdjust);
            }

            string file;
            BitmapImage image;
            file = m_mb.GetText("bitmap_bg");
            if (file != null)
            {
                image = m_skin.GetSkinResources().GetImage(CFileLocator.MakeFileLocator(m_cmpName, file));
                // The image is passed on even when the lookup returned null.
                m_rsListView.SetListBackground(image);
            }

            string rsFont = m_mb.GetText("font");
            struFontDetails? efont;
            if (rsFont != null)
            {
                efont = m_skin.GetSkinFonts().GetRSFont(rsFont);
                if (efont != null)
                {
                    m_rsListView.FontFamily = efont.Value.ffamily;
                    m_rsListView.FontSize = efont.Value.fsize;
                    m_rsListView.FontStyle = efont.Value.fstyle;
                    m_rsListView.FontWeight = efont.Value.fweight;
                }
            }

            // Text falls back to black when style or its color_fg entry is missing.
            Color cColor = Colors.Black;
            string style = m_mb.GetText("style");
            if (style != null)
            {
                Color? rsColor = m_skin.GetSkinColors().GetColor(style, "color_fg");
                if (rsColor != null)
                    cColor = (Color)rsColor;
            }
            m_rsListView.Foreground = new SolidColorBrush(cColor);

            //--------------- HEADER FIELDS ------------------
            // Header background
            BitmapImage header = null;

            // Each header state takes its own image when found, otherwise the last one found
            // before it. With only bitmap_hd set, up, mouse-over and down all use it. With
            // bitmap_hd_up and bitmap_hd_do set, mouse-over reuses the up image. If none is found,
            // no header setter is called.
            file = m_mb.GetText("bitmap_hd");
            if (file == null)
                file = m_mb.GetText("bitmap_hd_up");

            image = file == null ? null : m_skin.GetSkinResources().GetImage(CFileLocator.MakeFileLocator(m_cmpName, file));
            if (image != null)
                header = image;

            if (header != null)
                m_rsListView.SetHeaderBackgroundUP(header);

            file = m_mb.GetText("bitmap_hd_mo");
            image = file == null ? null : m_skin.GetSkinResources().GetImage(CFileLocator.MakeFileLocator(m_cmpName, file));
            if (image != null)
                header = image;

            if (header != null)
                m_rsListView.SetHeaderBackgroundMO(header);

            file = m_mb.GetText("bitmap_hd_do");
            image = file == null ? null : m_skin.GetSkinResources().GetImage(CFileLocator.MakeFileLocator(m_cmpName, file));
            if (image != null)
                header = image;

            if (header != null)
                m_rsListView.SetHeaderBackgroundDO(header);

            // Header colors
            Color? color = null;
            style = m_mb.GetText("style");
            if (style != null)
            {
                color = m_skin.GetSkinColors().GetColor(style, "color_header_separator_highlight");
                if (color != null)
                    m_rsListView.SetHeaderSeparatorColor((Color)color);

                color = m_skin.GetSkinColors().GetColor(style, "color_hd_text");
                if (color != null)
                    m_rsListView.SetHeaderTextColor((Color)color);
            }

            // The border key sets the header separator width.
            int? hsw = m_mb.GetInt("border");
            if (hsw != null)
                m_rsListView.SetHeaderSeparatorWidth((double)hsw);

            // Padding top and bottom are characteristic for listview separator between header and contents
            int? mtop = m_mb.GetInt("header_divider_margin_top");
            // A missing margin counts as 0, so header_divider_margin_top=3 alone gives
            // Thickness(0, 3, 0, 0).
            if (mtop == null)
                mtop = 0;
            int? mbottom = m_mb.GetInt("header_divider_margin_bottom");
            if (mbottom == null)
                mbottom = 0;
            m_rsListView.SetHeaderSeparatorMargin(new Thickness(0, (int)mtop, 0, (int)mbottom));

            // The nullable result is passed through as is, so an absent key reaches
            // UseFixedColumns as null.
            m_rsListView.UseFixedColumns(m_mb.GetBoolean("use_fixed_columns"));

            int? h = m_mb.GetInt("header_height");
            if (h != null)
                m_rsListView.SetHeaderHeight((double)h);

            // Every path that completes returns true; failures surface only as exceptions.
            return true;
        }
    }
}
