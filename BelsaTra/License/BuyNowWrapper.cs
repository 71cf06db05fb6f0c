/*
 * Bridges the static BuyNowInterface events to a native IBuyNowCallbacks object. The constructor
 * subscribes three private handlers, and each one forwards its call to the native pointer.
 * ReleaseCallbacks removes the handlers and clears the pointer. Because the events are static,
 * they keep this instance reachable until Dispose runs, and with no finalizer only Dispose ends
 * the subscriptions. The two caption properties read straight through to BuyNowInterface.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

using BelsaTra.Utils;

using BelsaTra.License.BuyNow;
using ManagedInterfaces;

namespace BelsaTra.License
{
    public partial class BuyNowWrapper : IDisposable
    {
        private unsafe global::IBuyNowCallbacks* m_pCallbacks;

        public unsafe BuyNowWrapper(global::IBuyNowCallbacks* pCallbacks)
        {
            m_pCallbacks = pCallbacks;
            BuyNowInterface.CheckLicense += BuyNowInterface_CheckLicense;
            BuyNowInterface.RegisterLicense += BuyNowInterface_RegisterLicense;
            BuyNowInterface.ChangeView += BuyNowInterface_ChangeView;
        }

        /// <summary>
        /// With no native callbacks a license check reports false instead of throwing. The same
        /// null rule holds for RegisterLicense, and ChangeView then simply does nothing.
        /// </summary>
        private unsafe bool BuyNowInterface_CheckLicense()
        {
            return m_pCallbacks != null && m_pCallbacks->CheckLicense();
        }

        private unsafe bool BuyNowInterface_RegisterLicense(string serial)
        {
            return m_pCallbacks != null && m_pCallbacks->RegisterLicense(serial);
        }

        private unsafe void BuyNowInterface_ChangeView(int view)
        {
            if (m_pCallbacks != null)
            {
                m_pCallbacks->ChangeView(view);
            }
        }

        private unsafe void ReleaseCallbacks()
        {
            BuyNowInterface.CheckLicense -= BuyNowInterface_CheckLicense;
            BuyNowInterface.RegisterLicense -= BuyNowInterface_RegisterLicense;
            BuyNowInterface.ChangeView -= BuyNowInterface_ChangeView;

            m_pCallbacks = null;
        }

#region IDisposable Members
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseCallbacks();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
#endregion

        public string BuyNowButtonCaption
        {
            get { return BuyNowInterface.BuyNowButtonCaption; }
        }
        public string BuyNowButtonTooltip
        {
            get { return BuyNowInterface.BuyNowButtonTooltip; }
        }
    }
}
