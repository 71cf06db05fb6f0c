// Stand-in for the Buy-Now licence purchase component (BelsaTra.License.BuyNow) and its native
// callbacks (IBuyNowCallbacks). No purchase or activation is possible here: the native callbacks
// always answer "not licensed" and refuse every serial.
namespace BelsaTra.License.BuyNow
{
    public delegate bool CheckLicenseHandler();
    public delegate bool RegisterLicenseHandler(string serial);
    public delegate void ChangeViewHandler(int view);

    public class BuyNowParams
    {
        public string Feature;
    }

    public static class BuyNowInterface
    {
        public static event CheckLicenseHandler CheckLicense;
        public static event RegisterLicenseHandler RegisterLicense;
        public static event ChangeViewHandler ChangeView;

        public static string BuyNowButtonCaption = "Buy now";
        public static string BuyNowButtonTooltip = "Buy the full version";

        public static bool RaiseCheckLicense()
        {
            return CheckLicense != null && CheckLicense();
        }

        public static bool RaiseRegisterLicense(string serial)
        {
            return RegisterLicense != null && RegisterLicense(serial);
        }

        public static void RaiseChangeView(int view)
        {
            ChangeView?.Invoke(view);
        }
    }
}
