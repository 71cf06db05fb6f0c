/*
 * Determines once, at construction, which product view is installed and answers feature questions
 * from it. The view is derived from two native values, a configured view and a free view. The
 * chosen result is written back to native storage and to the script side before being kept.
 */
namespace SyvoNix
{
    class TormeraView
    {
        eTormeraViews viewType;
        bool isTormeraPlatinum;

        public TormeraView()
        {
            viewType = VerifyCurrentInstalledView();
            isTormeraPlatinum = false;
        }
       
        public eTormeraViews getViewType()
        {
            return viewType;
        }

        public bool hasSearchMusic()
        {
            // Search is offered for None, Power, Light and Platinum.
            return (eTormeraViews.eTormeraViewNone == viewType
                || eTormeraViews.eTormeraViewPower == viewType
                || eTormeraViews.eTormeraViewLight == viewType
                || eTormeraViews.eTormeraViewPlatinum == viewType            
                );
        }
        public bool hasConvertFiles()
        {
            // Convert is offered for None, One, PlatinumOEM and Platinum, so only None and
            // Platinum have both features.
            return (eTormeraViews.eTormeraViewNone == viewType
                || eTormeraViews.eTormeraViewOne == viewType
                || eTormeraViews.eTormeraViewPlatinumOEM == viewType
                || eTormeraViews.eTormeraViewPlatinum == viewType            
                );
        }
        public bool isTormeraLight()
        {
            return (eTormeraViews.eTormeraViewLight == viewType);            
        }
        public void setIsTormeraPlatinum(bool value)
        {
            isTormeraPlatinum = value;
        }

        protected eTormeraViews VerifyCurrentInstalledView()
        {
            eTormeraViews currentView = eTormeraViews.eTormeraViewNone;

            int nViewNavigationList;
            int nViewFreeTormeraOne;

            // reads correct configuration view
            nViewNavigationList = TormeraView_Registry.TormeraView_GetTormeraViewFromUnmanaged();
            nViewFreeTormeraOne = TormeraView_Registry.TormeraView_GetTormeraFreeViewFromUnmanaged();

            if (TormeraView_Registry.CheckForCorrectTormeraView(nViewNavigationList))
            {
                currentView = (eTormeraViews) nViewNavigationList;

                // When both values are valid but differ, the view falls back to None. If the
                // configured value maps to Power and the free one to One the result is None, while
                // equal values keep that view.
                if (TormeraView_Registry.CheckForCorrectTormeraView(nViewFreeTormeraOne) &&
                     nViewNavigationList != nViewFreeTormeraOne)  // hack, so that free/pro dialogs are not displayed in pro mode
                {
                    currentView = eTormeraViews.eTormeraViewNone;
                }
            }
            else
            {
                // If only the free value is valid it is used; if neither value is valid the view
                // is None.
                if (TormeraView_Registry.CheckForCorrectTormeraView(nViewFreeTormeraOne))
                {
                    currentView = (eTormeraViews) nViewFreeTormeraOne;
                }
                else
                {
                    currentView = eTormeraViews.eTormeraViewNone;
                }
            }

            // The result is saved back even when it is None, so native code and the script side
            // see the same view as this object.
            TormeraView_Registry.SaveRegistryViewByUnmanaged((int) currentView);
            TormeraView_Registry.SaveRegistryViewByUnmanagedToJavascript();

            return currentView;
        }
    }
}
