/*
 * Drives a hidden WebBrowser through sign-in, sign-out, login checks, one-click track purchases
 * and installation of a downloader tool on the German Amazon site, with currentOp recording which
 * operation is running. Each public method sets currentOp, clears the cache entry for its target
 * URL and navigates; amazonBrowser_DocumentCompleted then inspects every loaded page, fills forms,
 * clicks elements or extracts links, and moves currentOp on or back to idle. Purchase files are
 * fetched by a WebClient that carries the browser's cookies, and its completion handler follows a
 * saved link file to the real download before opening an .amz copy or reporting the mp3 as ended.
 * Results reach subscribers through the buyProgress, installProgress and loginProgress events,
 * while LoginCheck waits on waitLogin for up to ten seconds. The form stays hidden except when the
 * user has to sign in, and closing it only hides it unless ShuttingDown is set.
 */
using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace AmazonPurchase
{
    public partial class AmazonForm : Form
    {

        /// <summary>
        /// Lets UpdateVisible re-enter itself on the form's own thread through Invoke.
        /// </summary>
        public delegate void UpdateVisible_Invoker(bool bShow);

        #region declarations

        /// <summary>
        /// Compared with e.Url.ToString() by exact equality in the login, logout and checkLogin
        /// branches, so its exact form, including the trailing slash, must match what the browser
        /// reports.
        /// </summary>
        private const string AmazonHomeURL = "http://www.amazon.de/";
        /// <summary>
        /// Any loaded URL starting with this prefix is treated as the sign-in page, both to fill it
        /// in and to detect rejected credentials.
        /// </summary>
        private const string AmazonLoginPrefixURL = "https://www.amazon.de/ap/signin?";
        /// <summary>
        /// Reaching a URL with this prefix after credentials were submitted counts as a successful
        /// login.
        /// </summary>
        private const string AmazonLogedInPrefixURL = "https://www.amazon.de/gp/yourstore/home";
        /// <summary>
        /// Page whose form with id TOU yields the installer's download address.
        /// </summary>
        private const string AmazonDownloaderURL = "http://www.amazon.de/gp/dmusic/help/amd.html/ref=dm_sp_amd";
        /// <summary>
        /// Navigated to after the installer has run; its load ends the install operation.
        /// </summary>
        private const string AmazonPostInstallURL = "http://www.amazon.de/gp/dmusic/after_download_manager_install.html?AMDVersion=1.0.9";
        /// <summary>
        /// Navigated to by UninstallAmazonDownloader; its load alone ends the uninstall operation.
        /// </summary>
        private const string AmazonPostUninstallURL = "http://www.amazon.de/gp/dmusic/after_download_manager_uninstall.html";
        /// <summary>
        /// Relative paths captured from pages are appended directly to this, so it carries no
        /// trailing slash.
        /// </summary>
        private const string AmazonLink = "https://www.amazon.de";
        /// <summary>
        /// During a buy, a loaded URL containing either of these two fragments means the purchase
        /// needs the user to authenticate, and the browser is shown.
        /// </summary>
        private const string AmazonConfigLink1 = "gp/dmusic/order/handle-one-click.html";
        private const string AmazonConfigLink2 = "gp/one-click/one-click.html";

        /// <summary>
        /// Removes the WinINet cache entry for a URL so the next Navigate loads a fresh page; every
        /// navigation in this class calls it first and ignores its result.
        /// </summary>
        [DllImport("wininet.dll", EntryPoint = "DeleteUrlCacheEntry", SetLastError = true)]
        private static extern long DeleteUrlCacheEntry(string lpszUrlName);

        // Authenticode check of a downloaded file (WINTRUST_FILE_INFO and WINTRUST_DATA of wintrust.h)
        [StructLayout(LayoutKind.Sequential)]
        private struct WinTrustFileInfo { public int cbStruct; public IntPtr pcwszFilePath; public IntPtr hFile; public IntPtr pgKnownSubject; }

        /// <summary>
        /// Fields follow the native struct in order because WinVerifyTrust reads them by position;
        /// cbStruct is filled with sizeof so the callee sees the size it expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WinTrustData
        {
            public int cbStruct; public IntPtr pPolicyCallbackData; public IntPtr pSIPClientData; public int dwUIChoice; public int fdwRevocationChecks;
            public int dwUnionChoice; public IntPtr pFile; public int dwStateAction; public IntPtr hWVTStateData; public IntPtr pwszURLReference; public int dwProvFlags; public int dwUIContext;
        }

        /// <summary>
        /// Returns zero when the file is trusted under the given action; any other value is an
        /// error code.
        /// </summary>
        [DllImport("wintrust.dll")]
        private static extern int WinVerifyTrust(IntPtr hwnd, ref Guid pgActionID, ref WinTrustData pWVTData);

        // true only when the file carries a valid signature of a trusted publisher
        private static unsafe bool IsSignatureTrusted(string path)
        {
            // Action identifier selecting the verification policy; it is passed by reference as
            // the native signature needs.
            Guid genericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
            try
            {
                // Pinning keeps the string from moving while its pointer sits in pcwszFilePath,
                // and a .NET string is stored null-terminated, so the pointer is a valid wide C
                // string for the call.
                fixed (char* filePath = path)
                {
                    // file lives on the stack, so taking its address needs no pinning and stays
                    // valid until WinVerifyTrust returns.
                    WinTrustFileInfo file = new WinTrustFileInfo { cbStruct = sizeof(WinTrustFileInfo), pcwszFilePath = (IntPtr)filePath };
                    // no user interface (2), a file (1)
                    WinTrustData data = new WinTrustData { cbStruct = sizeof(WinTrustData), dwUIChoice = 2, dwUnionChoice = 1, pFile = (IntPtr)(&file) };
                    // Fields left at zero keep their default meaning; only a zero result counts as
                    // trusted, so every error code turns into false.
                    return WinVerifyTrust(IntPtr.Zero, ref genericVerifyV2, ref data) == 0;
                }
            }
            catch (DllNotFoundException)
            {
                // A missing wintrust.dll counts as untrusted, so the installer is not started;
                // other exceptions propagate to the caller.
                return false;
            }
        }

        /// <summary>
        /// States of the single running operation; the browser and WebClient handlers branch on it,
        /// and idle makes them ignore loads and progress.
        /// </summary>
        public enum AmazonOperation
        {
            login,
            /// <summary>
            /// Credentials were submitted or the sign-in button was hooked; the next page decides
            /// success or failure.
            /// </summary>
            loginInvoked,
            logout,
            checkLogin,
            buy,
            /// <summary>
            /// The purchased mp3 or amz file itself is downloading, as opposed to downloadingLink,
            /// which fetches the HTML page that names it.
            /// </summary>
            downloading,
            downloadingLink,
            installDownloader,
            uninstallDownloader,
            idle
        };

        /// <summary>
        /// Only one operation is tracked; starting another overwrites it, and the public setter
        /// lets callers reset it.
        /// </summary>
        private AmazonOperation currentOp = AmazonOperation.idle;
        public AmazonOperation CurrentOp { get { return currentOp; } set { currentOp = value; } }

        /// <summary>
        /// Manual-reset handle: LoginCheck resets it before navigating and the checkLogin branch
        /// sets it once the home page has loaded.
        /// </summary>
        private EventWaitHandle waitLogin;
        /// <summary>
        /// Each event is raised synchronously with a fresh object as sender, on whichever thread
        /// ran the raising code.
        /// </summary>
        public event OnBuy buyProgress;
        public event OnInstall installProgress;
        public event OnLogin loginProgress;

        /// <summary>
        /// Greeting name parsed by CheckLoginCookie; null until first parsed, emptied by Logout.
        /// </summary>
        private string strAmazonUserName;
        /// <summary>
        /// Credentials typed into the sign-in form; an empty ID makes the login flow show the
        /// browser so the user signs in by hand.
        /// </summary>
        private string strAmazonUserID;
        private string strAmazonUserPassword;
        /// <summary>
        /// Compared with the loaded AbsoluteUri to recognise the product page during a buy.
        /// </summary>
        private string strBuyTrackURL;
        /// <summary>
        /// Output paths built by BuyTrack from the caller's base paths plus a fixed extension.
        /// </summary>
        private string strMp3ToPath;
        private string strAMZToPath;
        private string strLinkHTMLPath;
        /// <summary>
        /// True when the chosen purchase link is the full_amd kind; picks the .amz path, progress
        /// types and the completion branch.
        /// </summary>
        private bool bBrowserUseAMD;
        /// <summary>
        /// Set by CheckLoginCookie on every page load and cleared by Logout; while true, LoginCheck
        /// answers from cached state without navigating.
        /// </summary>
        private bool bCookieHistory;
        /// <summary>
        /// Result of the last cookie check that found a document with cookies.
        /// </summary>
        private bool bAuthenticated;
        /// <summary>
        /// When true, FormClosing lets the form close; otherwise closing only hides it.
        /// </summary>
        private bool shutingDown;
        public bool ShuttingDown
        {
            get { return shutingDown; }
            set { shutingDown = value; }

        }
        /// <summary>
        /// Shared by the link-file, purchase-file and installer downloads; a WebClient runs one
        /// request at a time, and its async events drive the second stage of a purchase.
        /// </summary>
        WebClient downloadTool;

        #endregion

        #region AmazonOperation

        public AmazonForm()
        {
            InitializeComponent();

            // Starts unsignalled so the first LoginCheck really waits for a page load.
            waitLogin = new EventWaitHandle(false, EventResetMode.ManualReset);

            // All three flags start false, so the first LoginCheck navigates instead of trusting
            // cached state.
            bBrowserUseAMD = false;
            bCookieHistory = false;
            bAuthenticated = false;

            downloadTool = new WebClient();
            // Both handlers branch on currentOp, so it must be set before each async download
            // starts.
            downloadTool.DownloadFileCompleted += new AsyncCompletedEventHandler(downloadTool_DownloadFileCompleted);
            downloadTool.DownloadProgressChanged += new DownloadProgressChangedEventHandler(downloadTool_DownloadProgressChanged);
        }

        /// <summary>
        /// Callable from any thread; UpdateVisible moves the work onto the form's thread.
        /// </summary>
        public void ShowBrowser(bool bShow)
        {
            UpdateVisible(bShow);
        }

        private void UpdateVisible(bool bShow)
        {
            // Invoke blocks the caller until the form's thread has run UpdateVisible again, where
            // InvokeRequired is false and the else branch runs.
            if (InvokeRequired)
                this.Invoke(new UpdateVisible_Invoker(UpdateVisible_Invoked), bShow);
            else
            {
                this.Visible = bShow;
                if (Visible)
                {
                    // Keeps the sign-in window above the calling application while the user types.
                    TopMost = true;
                }
            }
        }

        private void UpdateVisible_Invoked(bool bShow)
        {
            UpdateVisible(bShow);
        }

        /// <summary>
        /// Clearing the stored ID makes the sign-in page branch show the browser for manual entry
        /// instead of filling the form.
        /// </summary>
        public void Login()
        {
            strAmazonUserID = string.Empty;
            strAmazonUserPassword = string.Empty;
            currentOp = AmazonOperation.login;

            DeleteUrlCacheEntry(AmazonHomeURL);
            amazonBrowser.Navigate(AmazonHomeURL);
        }

        /// <summary>
        /// Stores the credentials so the sign-in page branch fills and submits them without showing
        /// the browser.
        /// </summary>
        public void Login(string strUser, string strPassword)
        {
            strAmazonUserID = strUser;
            strAmazonUserPassword = strPassword;
            currentOp = AmazonOperation.login;

            DeleteUrlCacheEntry(AmazonHomeURL);
            amazonBrowser.Navigate(AmazonHomeURL);
        }

        /// <summary>
        /// Clearing bCookieHistory makes the next LoginCheck navigate and re-read the cookie
        /// instead of answering from cache.
        /// </summary>
        public void Logout()
        {
            strAmazonUserName = string.Empty;
            bCookieHistory = false;
            currentOp = AmazonOperation.logout;

            DeleteUrlCacheEntry(AmazonHomeURL);
            amazonBrowser.Navigate(AmazonHomeURL);
        }

        /// <summary>
        /// Expects to be called from a thread other than the form's: the navigation is marshalled
        /// with Invoke and the thread then waits on waitLogin, which a load on the form's own
        /// thread has to signal. Called on the form's thread, the wait would block the message loop
        /// that delivers DocumentCompleted and end by timeout.
        /// </summary>
        public string LoginCheck()
        {
            waitLogin.Reset();

            if (bCookieHistory == false)
            {
                currentOp = AmazonOperation.checkLogin;

                // Forces a fresh home page so CheckLoginCookie reads the current cookie and
                // greeting.
                DeleteUrlCacheEntry(AmazonHomeURL);
                // the browser navigates on its own thread while the caller waits
                Invoke(new MethodInvoker(() => amazonBrowser.Navigate(AmazonHomeURL)));
                bool signalled = waitLogin.WaitOne(10000, true);
                if (signalled == true)
                {
                    Trace.TraceInformation("Logged user name is - {0}", strAmazonUserName);
                }
                else
                {
                    Trace.TraceError("Timeout on login check", strAmazonUserName);
                }

                // Both on signal and on timeout this returns the last parsed name, which may be
                // stale, empty or null.
                return strAmazonUserName;

            }
            else
            {
                Trace.TraceInformation("Logged user name is - {0}", strAmazonUserName);
                // After a page has been seen, the name counts only when the last cookie check
                // found the login cookie.
                if (bAuthenticated == false)
                {
                    return string.Empty;
                }
            }
            return strAmazonUserName;
        }

        /// <summary>
        /// Raises negotiating, records the purchase state and opens the product page; everything
        /// after is driven by page loads and download completions. With both base paths "C:\m\song"
        /// the targets are song.mp3, song.amz and song.html in C:\m.
        /// </summary>
        public void BuyTrack(string strTrackURL, string strMp3Path, string strAMZPath)
        {
            BuyProgressEventArgs evt = new BuyProgressEventArgs();
            evt.Type = BuyProgressEventArgs.progressType.negotiating;
            RaiseBuyUpdate(evt);

            // Clears the kind chosen by a previous purchase before this one picks its own.
            bBrowserUseAMD = false;
            currentOp = AmazonOperation.buy;
            strBuyTrackURL = strTrackURL;
            strMp3ToPath = strMp3Path;
            strMp3ToPath += ".mp3";
            strAMZToPath = strAMZPath;
            strAMZToPath += ".amz";
            strLinkHTMLPath = strAMZPath;
            strLinkHTMLPath += ".html";

            DeleteUrlCacheEntry(strTrackURL);
            amazonBrowser.Navigate(strTrackURL);
        }

        /// <summary>
        /// Raises resolveAMD with the page address, then opens the page whose load downloads,
        /// verifies and runs the installer.
        /// </summary>
        public void InstallAmazonDownloader()
        {
            if (IsAmazonDownloaderInstaled())
            {
                return;
            }
            InstallEventArgs evt = new InstallEventArgs();
            evt.Type = InstallEventArgs.installOperation.installAMD;
            evt.Status = InstallEventArgs.installStatus.resolveAMD;
            evt.Description = AmazonDownloaderURL;
            RaiseInstall(evt);

            currentOp = AmazonOperation.installDownloader;
            DeleteUrlCacheEntry(AmazonDownloaderURL);
            amazonBrowser.Navigate(AmazonDownloaderURL);
        }

        /// <summary>
        /// Only opens the post-uninstall page; the ended event is raised when that page has loaded.
        /// </summary>
        public void UninstallAmazonDownloader()
        {
            InstallEventArgs evt = new InstallEventArgs();
            evt.Type = InstallEventArgs.installOperation.uninstallAMD;
            evt.Status = InstallEventArgs.installStatus.unlinkBrowser;
            evt.Description = AmazonPostUninstallURL;
            RaiseInstall(evt);

            currentOp = AmazonOperation.uninstallDownloader;
            DeleteUrlCacheEntry(AmazonPostUninstallURL);
            amazonBrowser.Navigate(AmazonPostUninstallURL);
        }

        /// <summary>
        /// Returns false on every call, so InstallAmazonDownloader always runs the full install
        /// flow.
        /// </summary>
        public bool IsAmazonDownloaderInstaled()
        {
            return false;
        }

        /// <summary>
        /// Called at the start of every page load: it marks that a page has been seen, decides
        /// login from the cookie and parses the greeting into the user name. With no document or
        /// cookie, bAuthenticated keeps its previous value.
        /// </summary>
        public void CheckLoginCookie()
        {
            bCookieHistory = true;
            if (amazonBrowser.Document != null && amazonBrowser.Document.Cookie != null)
            {
                string cookie = amazonBrowser.Document.Cookie;
                // The presence of a cookie named x-acbde anywhere in the cookie string is taken as
                // signed in.
                if (cookie.Contains("x-acbde"))
                {
                    bAuthenticated = true;
                    HtmlElement eleName = amazonBrowser.Document.GetElementById("navidWelcomeMsg");
                    if (null != eleName)
                    {
                        // The first child of the welcome element is taken as the greeting text.
                        HtmlElement eleNameText = eleName.Children[0];
                        if (null != eleNameText)
                        {
                            strAmazonUserName = eleNameText.OuterText;
                            // Example: "Hallo, Kunde." loses "Hallo" to give ", Kunde.", the start
                            // trim drops ", " and the end trim drops ".", leaving "Kunde".
                            strAmazonUserName = strAmazonUserName.Replace("Hallo", string.Empty);
                            strAmazonUserName = strAmazonUserName.TrimStart(new char[] { '!', ',', ' ' });
                            strAmazonUserName = strAmazonUserName.TrimEnd(new char[] { '.' });
                            return;
                        }
                    }
                }
                else
                {
                    bAuthenticated = false;
                }
            }
        }

        #endregion

        #region Browser Events Handlers

        /// <summary>
        /// Runs for every completed document, frames included, which is why the branches check
        /// e.Url before acting. The cookie check comes first so each branch, and LoginCheck through
        /// waitLogin, sees the current login state.
        /// </summary>
        private void amazonBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            CheckLoginCookie();

            switch(currentOp)
            {
                case AmazonOperation.login :
                    // On the home page the sign-in link is reached as the first child of the
                    // welcome element's third child; clicking it leads to the sign-in page,
                    // handled by the branch below.
                    if (e.Url.ToString() == AmazonHomeURL)
                    {
                        LoginEventArgs evt = new LoginEventArgs();
                        evt.Status = LoginEventArgs.loginStatus.failed;
                        HtmlElement eleName = amazonBrowser.Document.GetElementById("navidWelcomeMsg");
                        if (null != eleName)
                        {
                            HtmlElement eleNameText = eleName.Children[2];
                            if (null != eleNameText)
                            {
                                HtmlElement eleNameLink = eleNameText.Children[0];
                                if (null != eleNameLink)
                                {
                                    eleNameLink.InvokeMember("click");
                                    evt.Status = LoginEventArgs.loginStatus.inProgress;
                                }
                            }
                        }
                        // Failure returns to idle so later page loads are ignored by this switch.
                        if (evt.Status == LoginEventArgs.loginStatus.failed)
                        {
                            currentOp = AmazonOperation.idle;
                        }
                        RaiseLogin(evt);
                    }
                    else if(e.Url.ToString().StartsWith(AmazonLoginPrefixURL))
                    {
                        LoginEventArgs evt = new LoginEventArgs();
                        evt.Status = LoginEventArgs.loginStatus.failed;
                        // Login() with no arguments leaves the ID empty, which selects the manual
                        // branch.
                        if (strAmazonUserID != string.Empty)
                        {
                            HtmlElement eleUser = amazonBrowser.Document.GetElementById("ap_email");
                            eleUser.InnerText = strAmazonUserID;
                            HtmlElement elePassword = amazonBrowser.Document.GetElementById("ap_password");
                            elePassword.InnerText = strAmazonUserPassword;
                            HtmlElement eleSignInButt = amazonBrowser.Document.GetElementById("signInSubmit");
                            if (null != eleSignInButt)
                            {
                                eleSignInButt.InvokeMember("click");
                                evt.Status = LoginEventArgs.loginStatus.inProgress;
                                currentOp = AmazonOperation.loginInvoked;
                            }
                        }
                        else
                        {
                            HtmlElement disableSignup = amazonBrowser.Document.GetElementById("ap_signin_create_radio");
                            if(disableSignup != null)
                            {
                                disableSignup.Enabled = false;
                            }
                            HtmlElement eleSignInButt = amazonBrowser.Document.GetElementById("signInSubmit");
                            if (eleSignInButt != null)
                            {
                                // The hook hides the window once the user submits; the result page
                                // then arrives in the loginInvoked branch.
                                eleSignInButt.Click += new HtmlElementEventHandler(SignInButt_Click);
                                evt.Status = LoginEventArgs.loginStatus.inProgress;
                                currentOp = AmazonOperation.loginInvoked;
                            }

                            // The browser is shown even if the submit button was not found.
                            ShowBrowser(true);
                        }
                        if (evt.Status == LoginEventArgs.loginStatus.failed)
                        {
                            currentOp = AmazonOperation.idle;
                        }
                        RaiseLogin(evt);
                    }
                    break;
                // Every load in this state raises a login event: the sign-in page again means
                // rejected credentials, the store home prefix means success, and any other URL
                // reports inProgress and leaves the state unchanged.
                case AmazonOperation.loginInvoked :
                    {
                        LoginEventArgs evt = new LoginEventArgs();
                        evt.Status = LoginEventArgs.loginStatus.inProgress;
                        if (e.Url.ToString().StartsWith(AmazonLoginPrefixURL))
                        {
                            HtmlElement message = amazonBrowser.Document.GetElementById("message_error");
                            if (message != null)
                            {
                                // The page's error text is passed on so the subscriber can show
                                // why sign-in failed.
                                evt.ErrMessage = message.InnerText;
                            }
                            evt.Status = LoginEventArgs.loginStatus.failed;
                            currentOp = AmazonOperation.idle;
                        }
                        else if (e.Url.ToString().StartsWith(AmazonLogedInPrefixURL))
                        {
                            evt.Status = LoginEventArgs.loginStatus.succeded;
                            currentOp = AmazonOperation.idle;
                        }
                        RaiseLogin(evt);
                    }
                    break;
                // Clicks the same link position as the login branch; the outcome is only traced
                // and the state returns to idle after the home page loads.
                case AmazonOperation.logout:
                    if (e.Url.ToString() == AmazonHomeURL)
                    {
                        Trace.TraceInformation("Logout operation");
                        bool result = false;
                        HtmlElement eleName = amazonBrowser.Document.GetElementById("navidWelcomeMsg");
                        if (null != eleName)
                        {
                            HtmlElement eleNameText = eleName.Children[2];
                            if (null != eleNameText)
                            {
                                HtmlElement eleNameLink = eleNameText.Children[0];
                                if (null != eleNameLink)
                                {
                                    eleNameLink.InvokeMember("click");
                                    result = true;
                                }
                            }
                        }
                        Trace.TraceInformation("Logout operation invoked = {0}", result.ToString());
                        currentOp = AmazonOperation.idle;
                    }
                    break;
                // CheckLoginCookie has already run for this load, so the name is current before
                // LoginCheck is released.
                case AmazonOperation.checkLogin:
                    if (e.Url.ToString() == AmazonHomeURL)
                    {
                        Trace.TraceInformation("Check login operation");
                        waitLogin.Set();
                        currentOp = AmazonOperation.idle;
                    }
                    break;
                // Checks run in order: sign-in title, authentication pages, the product page, a
                // page naming destinationPage, then a page with media links. A page matching none
                // leaves the state at buy so the next load is examined.
                case AmazonOperation.buy :
                    // A title containing "Anmelden" is treated as a sign-in page; the browser is
                    // shown and the state stays buy, so the purchase continues after the user
                    // signs in.
                    if (amazonBrowser.DocumentTitle.Contains("Anmelden"))
                    {
                        BuyProgressEventArgs evt = new BuyProgressEventArgs();
                        evt.Type = BuyProgressEventArgs.progressType.authentication;
                        RaiseBuyUpdate(evt);
                        Trace.TraceInformation("Authentication requied for buy");
                        ShowBrowser(true);
                    }
                    else if ((e.Url.AbsoluteUri.Contains(AmazonConfigLink1) || e.Url.AbsoluteUri.Contains(AmazonConfigLink2)))
                    {
                        BuyProgressEventArgs evt = new BuyProgressEventArgs();
                        evt.Type = BuyProgressEventArgs.progressType.authentication;
                        RaiseBuyUpdate(evt);
                        Trace.TraceInformation("Authentication requied for buy");
                        ShowBrowser(true);
                    }
                    else if (e.Url.AbsoluteUri == strBuyTrackURL)
                    {
                        BuyProgressEventArgs evt = new BuyProgressEventArgs();
                        evt.Type = BuyProgressEventArgs.progressType.oneClickBuy;
                        RaiseBuyUpdate(evt);
                        Trace.TraceInformation("Buy track - oneclickBuy");
                        HtmlElement clickEle = amazonBrowser.Document.GetElementById("oneClickBuyButton");
                        if (null != clickEle)
                        {
                            Trace.TraceInformation("Click on oneClickBuyButton");
                            // The click triggers further page loads, which come back through this
                            // buy branch.
                            clickEle.InvokeMember("click");
                        }
                        else
                        {
                            Trace.TraceError("OneClickBuy button not found");
                            // The same event object is raised a second time, now as a failure.
                            evt.Type = BuyProgressEventArgs.progressType.failed;
                            evt.Error = BuyProgressEventArgs.errorType.noOneClickButton;
                            RaiseBuyUpdate(evt);
                            currentOp = AmazonOperation.idle;
                        }

                    }
                    else if (amazonBrowser.DocumentText.Contains("destinationPage"))
                    {
                        Regex reg = new Regex("destinationPage\\s*=\\s*\"(.+?)\"");
                        Match m = reg.Match(amazonBrowser.DocumentText);
                        if (m.Success)
                        {
                            Group g = m.Groups[1];
                            CaptureCollection cc = g.Captures;
                            Capture c = cc[0];
                            string link = c.Value;
                            link = AmazonLink + link;
                            ShowBrowser(false);
                            amazonBrowser.Stop();
                            BuyProgressEventArgs evt = new BuyProgressEventArgs();
                            evt.Type = BuyProgressEventArgs.progressType.downloadlink;
                            RaiseBuyUpdate(evt);
                            currentOp = AmazonOperation.downloadingLink;
                            Trace.TraceInformation("Download link from : " + link);
                            Trace.TraceInformation("Download link to : " + strLinkHTMLPath);
                            downloadTool.Headers.Clear();
                            // The browser's cookies are copied into the request so the server sees
                            // the signed-in session.
                            downloadTool.Headers.Add(HttpRequestHeader.Cookie, amazonBrowser.Document.Cookie);
                            // Completion arrives in downloadTool_DownloadFileCompleted, which
                            // reads this file because the state is downloadingLink.
                            downloadTool.DownloadFileAsync(new Uri(link), strLinkHTMLPath);

                        }
                    }
                    else if (amazonBrowser.DocumentText.Contains("/gp/dmusic/media/full"))
                    {
                        Regex reg = new Regex("href\\s*=\\s*\"(http://www.amazon.de/gp/dmusic/media.+?)\"");
                        Match m = reg.Match(amazonBrowser.DocumentText);
                        if (m.Success && (m.Groups[1].Value.Contains("full_amd") || m.Groups[1].Value.Contains("full_no_amd")))
                        {
                            Group g = m.Groups[1];
                            CaptureCollection cc = g.Captures;
                            Capture c = cc[0];
                            string link = c.Value;
                            ShowBrowser(false);
                            string toPath="";
                            if (link.Contains("full_amd"))
                            {
                                bBrowserUseAMD = true;
                                toPath = strAMZToPath;
                                BuyProgressEventArgs evt2 = new BuyProgressEventArgs();
                                evt2.Type = BuyProgressEventArgs.progressType.downloadamz;
                                RaiseBuyUpdate(evt2);
                            }
                            else if (link.Contains("full_no_amd"))
                            {
                                bBrowserUseAMD = false;
                                toPath = strMp3ToPath;
                                BuyProgressEventArgs evt2 = new BuyProgressEventArgs();
                                evt2.Type = BuyProgressEventArgs.progressType.downloadmp3;
                                RaiseBuyUpdate(evt2);
                            }
                            currentOp = AmazonOperation.downloading;
                            Trace.TraceInformation("Download purchase from : " + link);
                            Trace.TraceInformation("Download purchase to : " + toPath);
                            downloadTool.Headers.Clear();
                            downloadTool.Headers.Add(HttpRequestHeader.Cookie, amazonBrowser.Document.Cookie);
                            downloadTool.DownloadFileAsync(new Uri(link), toPath);

                        }
                    }
                    break;
                // Builds the installer address from the TOU form: its action plus every named
                // input as a query string, so action ".../get" with inputs os=win and v=1 becomes
                // ".../get?os=win&v=1". Unnamed inputs are skipped.
                case AmazonOperation.installDownloader :
                    if (e.Url.AbsoluteUri == AmazonDownloaderURL)
                    {
                        HtmlElement eleDownload = amazonBrowser.Document.GetElementById("TOU");
                        if (eleDownload != null)
                        {
                            string link = eleDownload.GetAttribute("action");
                            HtmlElementCollection eleInput = eleDownload.GetElementsByTagName("input");
                            bool firstLoop = true;
                            foreach (HtmlElement ele in eleInput)
                            {
                                string key = ele.GetAttribute("name");
                                string value = ele.GetAttribute("value");
                                if (key != string.Empty)
                                {
                                    link += firstLoop ? "?" : "&";
                                    firstLoop = false;
                                    link += key;
                                    link += "=";
                                    link += value;
                                }
                            }

                            // The installer always goes to the same file name in the user's temp
                            // folder.
                            string tmpPath = System.IO.Path.GetTempPath();
                            tmpPath += "amzInstall.exe";

                            InstallEventArgs evt = new InstallEventArgs();
                            evt.Type = InstallEventArgs.installOperation.installAMD;
                            evt.Status = InstallEventArgs.installStatus.downloadAMD;
                            evt.Description = link;
                            RaiseInstall(evt);

                            Trace.TraceInformation("download installer file from {0}", link);

                            // Download File
                            bool installerTaskException = false;
                            string exceptionMessage = string.Empty;

                            try
                            {
                                // The download runs synchronously, so this handler does not return
                                // until the file is written or the request fails.
                                downloadTool.DownloadFile(link, tmpPath);
                            }
                            catch (WebException ex)
                            {
                                InstallEventArgs evtE = new InstallEventArgs();
                                evtE.Type = InstallEventArgs.installOperation.installAMD;
                                evtE.Status = InstallEventArgs.installStatus.failed;
                                evtE.Description = ex.Message;
                                RaiseInstall(evtE);
                                Trace.TraceError("Error downloading installer {0}", ex.Message);
                                // break leaves the switch with currentOp still installDownloader.
                                break;
                            }

                            // The signature is checked before the file is started, so an untrusted
                            // file is never run.
                            if (!IsSignatureTrusted(tmpPath))
                            {
                                InstallEventArgs evtS = new InstallEventArgs();
                                evtS.Type = InstallEventArgs.installOperation.installAMD;
                                evtS.Status = InstallEventArgs.installStatus.failed;
                                evtS.Description = "The installer carries no trusted signature";
                                RaiseInstall(evtS);
                                Trace.TraceError("Installer {0} carries no trusted signature", tmpPath);
                                break;
                            }

                            InstallEventArgs evtI = new InstallEventArgs();
                            evtI.Type = InstallEventArgs.installOperation.installAMD;
                            evtI.Status = InstallEventArgs.installStatus.runInstaller;
                            evtI.Description = tmpPath;
                            RaiseInstall(evtI);

                            try
                            {
                                // WaitForExit holds this handler until the installer ends; the
                                // exit code is only traced and does not decide the outcome.
                                Process p = Process.Start(tmpPath, "/S");
                                p.WaitForExit();
                                Trace.TraceInformation("Installer process exit code is: {0}", p.ExitCode.ToString());
                            }
                            catch (InvalidOperationException exInv)
                            {
                                installerTaskException = true;
                                exceptionMessage = exInv.Message;
                            }
                            catch (Win32Exception exWin)
                            {
                                installerTaskException = true;
                                exceptionMessage = exWin.Message;
                            }
                            catch (FileNotFoundException exFile)
                            {
                                installerTaskException = true;
                                exceptionMessage = exFile.Message;
                            }

                            // Any failure to start or wait for the installer is reported as a
                            // failed install with the exception text.
                            if (installerTaskException)
                            {
                                InstallEventArgs evtE = new InstallEventArgs();
                                evtE.Type = InstallEventArgs.installOperation.installAMD;
                                evtE.Status = InstallEventArgs.installStatus.failed;
                                evtE.Description = exceptionMessage;
                                RaiseInstall(evtE);
                                Trace.TraceError("Installer exception error is: {0}", exceptionMessage);
                                break;
                            }

                            InstallEventArgs evtL = new InstallEventArgs();
                            evtL.Type = InstallEventArgs.installOperation.installAMD;
                            evtL.Status = InstallEventArgs.installStatus.linkBrowser;
                            evtL.Description = AmazonPostInstallURL;
                            RaiseInstall(evtL);

                            // Loading the post-install page takes the else-if branch below, which
                            // raises ended and returns to idle.
                            DeleteUrlCacheEntry(AmazonPostInstallURL);
                            amazonBrowser.Navigate(AmazonPostInstallURL);

                            break;
                        }
                    }
                    else if (e.Url.AbsoluteUri == AmazonPostInstallURL)
                    {
                        Trace.TraceInformation("install AmazonDownloader operation completed");
                        InstallEventArgs evt = new InstallEventArgs();
                        evt.Type = InstallEventArgs.installOperation.installAMD;
                        evt.Status = InstallEventArgs.installStatus.ended;
                        RaiseInstall(evt);
                        currentOp = AmazonOperation.idle;
                    }
                    break;
                // The uninstall ends only when the post-uninstall page loads; no other page
                // changes the state.
                case AmazonOperation.uninstallDownloader:
                    if (e.Url.AbsoluteUri == AmazonPostUninstallURL)
                    {
                        Trace.TraceInformation("uninstall AmazonDownloader operation completed");
                        InstallEventArgs evt = new InstallEventArgs();
                        evt.Type = InstallEventArgs.installOperation.uninstallAMD;
                        evt.Status = InstallEventArgs.installStatus.ended;
                        RaiseInstall(evt);
                        currentOp = AmazonOperation.idle;
                    }
                    break;
            }
           

        }

        /// <summary>
        /// Hides the window once the user submits the sign-in form; the next page load decides the
        /// login result.
        /// </summary>
        private void SignInButt_Click(object sender, HtmlElementEventArgs e)
        {
            ShowBrowser(false);
        }


        #endregion

        #region RaiseEvents

        /// <summary>
        /// Each raiser skips the call when nobody subscribed; the sender is a new object, not this
        /// form.
        /// </summary>
        private void RaiseBuyUpdate(BuyProgressEventArgs buyEvent)
        {
            if (buyProgress != null)
            {
                buyProgress(new object(), buyEvent);
            }
        }

        private void RaiseInstall(InstallEventArgs installEvent)
        {
            if (installProgress != null)
            {
                installProgress(new object(), installEvent);
            }

        }

        private void RaiseLogin(LoginEventArgs loginEvent)
        {
            if (loginProgress != null)
            {
                loginProgress(new object(), loginEvent);
            }
        }
        #endregion

        #region WebClient
        /// <summary>
        /// Progress is reported only for the purchase file, not the link file; TotalBytesToReceive
        /// is -1 when the server sends no length.
        /// </summary>
        private void downloadTool_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (currentOp == AmazonOperation.downloading)
            {
                BuyProgressEventArgs evt = new BuyProgressEventArgs();
                if (bBrowserUseAMD)
                {
                    evt.Type = BuyProgressEventArgs.progressType.downloadamz;
                }
                else
                {
                    evt.Type = BuyProgressEventArgs.progressType.downloadmp3;
                }
                evt.Downloaded = e.BytesReceived;
                evt.DownloadSize = e.TotalBytesToReceive;
                RaiseBuyUpdate(evt);
            }

        }

        /// <summary>
        /// Any error in either stage is traced with its inner message and reported as failed with
        /// noInternet, whatever its cause, and the state returns to idle.
        /// </summary>
        private void downloadTool_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {

            if (e.Error != null)
            {
                string excepMessageHeader = "Error in downloading";
                if (currentOp == AmazonOperation.downloadingLink)
                {
                    excepMessageHeader = "Error in downloading link file";
                }
                else if (currentOp == AmazonOperation.downloading)
                {
                    excepMessageHeader = "Error in downloading amz/mp3 file";
                }
                Trace.TraceError(excepMessageHeader + " : " + e.Error.Message);
                if (e.Error.InnerException != null)
                {
                    Trace.TraceError(excepMessageHeader + " : " + e.Error.InnerException.Message);
                }

                downloadTool.CancelAsync();
                BuyProgressEventArgs evt = new BuyProgressEventArgs();
                evt.Type = BuyProgressEventArgs.progressType.failed;
                evt.Error = BuyProgressEventArgs.errorType.noInternet;
                RaiseBuyUpdate(evt);
                currentOp = AmazonOperation.idle;
                return;
            }


            // With no error, the state says which stage just finished: the link file or the
            // purchase file.
            switch (currentOp)
            {
                case AmazonOperation.downloadingLink:
                    {
                        // Read File
                        StreamReader streamR = new StreamReader(strLinkHTMLPath);
                        string htmlContent = streamR.ReadToEnd();
                        streamR.Close();

                        Regex reg = new Regex("src\\s*=\\s*\"(/gp/.+?)\"");
                        Match m = reg.Match(htmlContent);
                        // a link that names neither kind of download counts as no link
                        if (m.Success && (m.Groups[1].Value.Contains("full_amd") || m.Groups[1].Value.Contains("full_no_amd")))
                        {
                            string link;

                            Group g = m.Groups[1];
                            CaptureCollection cc = g.Captures;
                            Capture c = cc[0];
                            link = c.Value;
                            // A captured "/gp/..." path becomes an absolute address under
                            // AmazonLink.
                            link = AmazonLink + link;

                            string toPath = "";
                            if (link.Contains("full_amd"))
                            {
                                bBrowserUseAMD = true;
                                toPath = strAMZToPath;
                                BuyProgressEventArgs evt2 = new BuyProgressEventArgs();
                                evt2.Type = BuyProgressEventArgs.progressType.downloadamz;
                                RaiseBuyUpdate(evt2);
                            }
                            else if (link.Contains("full_no_amd"))
                            {
                                bBrowserUseAMD = false;
                                toPath = strMp3ToPath;
                                BuyProgressEventArgs evt2 = new BuyProgressEventArgs();
                                evt2.Type = BuyProgressEventArgs.progressType.downloadmp3;
                                RaiseBuyUpdate(evt2);
                            }
                            // The state changes before the next download starts so progress events
                            // are reported for it.
                            currentOp = AmazonOperation.downloading;
                            // The link file and any earlier file at the target path are removed
                            // before the new download begins.
                            if (File.Exists(strLinkHTMLPath))
                            {
                                File.Delete(strLinkHTMLPath);
                            }
                            if (File.Exists(toPath))
                            {
                                File.Delete(toPath);
                            }

                            Trace.TraceInformation("Download purchase from : " + link);
                            Trace.TraceInformation("Download purchase to : " + toPath);
                            downloadTool.DownloadFileAsync(new Uri(link), toPath);
                        }
                        else
                        {
                            Trace.TraceError("Error parsing purchase link : Download link not found");
                            BuyProgressEventArgs evt = new BuyProgressEventArgs();
                            evt.Type = BuyProgressEventArgs.progressType.failed;
                            evt.Error = BuyProgressEventArgs.errorType.noDownloadURL;
                            RaiseBuyUpdate(evt);
                            currentOp = AmazonOperation.idle;
                            break;
                        }
                    }
                    break;
                // bBrowserUseAMD, set when the link was chosen, decides whether the file is opened
                // or reported as finished.
                case AmazonOperation.downloading:
                    if (bBrowserUseAMD)
                    {
                        Trace.TraceInformation("amz download ended");
                        bool postException = false;
                        string exceptionMessage = string.Empty;

                        try
                        {
                            // Copy and rename file before calling AMD
                            string amdInstPath = strAMZToPath;
                            amdInstPath = Path.GetDirectoryName(strAMZToPath); 
                            amdInstPath += Path.DirectorySeparatorChar;
                            amdInstPath += Path.GetFileNameWithoutExtension(strAMZToPath);
                            amdInstPath += "copy.amz";
                            File.Copy(strAMZToPath, amdInstPath, true); // overwrite if we can

                            Trace.TraceInformation("Start AMD on : " + amdInstPath);
                            Process.Start(amdInstPath);
                        }
                        catch (UnauthorizedAccessException ex)
                        {
                            postException = true;
                            exceptionMessage = ex.Message;
                        }
                        catch (ArgumentException ex)
                        {
                            postException = true;
                            exceptionMessage = ex.Message;
                        }
                        catch (PathTooLongException ex)
                        {
                            postException = true;
                            exceptionMessage = ex.Message;
                        }
                        catch (DirectoryNotFoundException ex)
                        {
                            postException = true;
                            exceptionMessage = ex.Message;
                        }
                        catch (IOException ex)
                        {
                            postException = true;
                            exceptionMessage = ex.Message;
                        }
                        catch (NotSupportedException ex)
                        {
                            postException = true;
                            exceptionMessage = ex.Message;
                        }
                        catch (InvalidOperationException exInv)
                        {
                            postException = true;
                            exceptionMessage = exInv.Message;
                        }
                        catch (Win32Exception exWin)
                        {
                            postException = true;
                            exceptionMessage = exWin.Message;
                        }
                        // Any copy or start failure is reported as exceptionRunAMD and the state
                        // returns to idle.
                        if (postException)
                        {
                            Trace.TraceInformation("Exception running AMD : " + exceptionMessage);
                            BuyProgressEventArgs evt = new BuyProgressEventArgs();
                            evt.Type = BuyProgressEventArgs.progressType.failed;
                            evt.Error = BuyProgressEventArgs.errorType.exceptionRunAMD;
                            RaiseBuyUpdate(evt);
                            currentOp = AmazonOperation.idle;
                            break;
                        }
                    }
                    else
                    {
                        Trace.TraceInformation("mp3 download ended");
                        BuyProgressEventArgs evt = new BuyProgressEventArgs();
                        evt.Type = BuyProgressEventArgs.progressType.ended;
                        // Sizes are zeroed in the final event since it reports completion, not
                        // progress.
                        evt.Downloaded = 0;
                        evt.DownloadSize = 0;
                        RaiseBuyUpdate(evt);
                        currentOp = AmazonOperation.idle;
                    }
                    break;
            }


        }
        #endregion

        #region amazonbrowser events
        /// <summary>
        /// Together with the designer's zero opacity, hiding on load keeps the window from
        /// appearing before it is needed.
        /// </summary>
        private void AmazonForm_Load(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Unless ShuttingDown is set, closing is cancelled and the window hidden; a running login
        /// or buy is reported as canceled, while other operations continue. Set ShuttingDown before
        /// closing the form for good.
        /// </summary>
        private void AmazonForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ShuttingDown == false)
            {
                switch(currentOp)
                {
                    case AmazonOperation.login:
                    case AmazonOperation.loginInvoked :
                        {
                            Trace.TraceInformation("Login canceled - user closed the login window");
                            LoginEventArgs evt = new LoginEventArgs();
                            evt.Status = LoginEventArgs.loginStatus.canceled;
                            RaiseLogin(evt);
                            currentOp = AmazonOperation.idle;
                    }
                    break;
                    case AmazonOperation.buy :
                    {
                            Trace.TraceInformation("Buy canceled - user closed the login window");
                            BuyProgressEventArgs evt = new BuyProgressEventArgs();
                            evt.Type = BuyProgressEventArgs.progressType.canceled;
                            RaiseBuyUpdate(evt);
                            currentOp = AmazonOperation.idle;

                    }

                    break;
                }
                // Cancelling keeps the form and its browser session alive for later calls.
                e.Cancel = true;
                ShowBrowser(false);
            }
        }

        /// <summary>
        /// Hides the form, enlarges it for the sign-in pages and lifts the designer's zero opacity
        /// so it is opaque when later shown.
        /// </summary>
        private void AmazonForm_Shown(object sender, EventArgs e)
        {
            ShowBrowser(false);
             Size = new Size(1000, 600);
             Opacity = 100;
 
        }

        #endregion

    }
}
