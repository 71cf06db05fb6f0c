/*
 * Lets a host search the store's MP3 catalogue, buy items through a hidden browser form and follow
 * the downloads. The constructor starts an STA thread that owns the AmazonForm message loop and
 * sets up a WCF client and a file watcher. A search sends one page request asynchronously;
 * OnItemSearchCompleted raises one result event per usable item and then asks for the next page,
 * up to page 10, until the count is reached or SearchStop is called. BuyTrack looks up the item,
 * works out how many tracks to expect, rewrites the download helper's settings, points the watcher
 * at the helper's music folder and passes the URL to the form. The watcher handlers then report
 * progress through buyProgressEvent until downloadsPending reaches zero. The constructor waits
 * until the browser thread has created formAmazon, so members can use it at once.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Timers;
using Microsoft.Win32 ;
using System.Xml;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace AmazonPurchase
{
    #region Amazon Plugin 

    public class AmazonPlugin : ManagedInterfaces.IAmazonPurchase
	{

		#region Class variables

		/// <summary>
		/// The access key pair and associate tag are sent with every search and lookup request, and
		/// the key pair is also given to the signing endpoint behaviour.
		/// </summary>
		private const  string   accessKeyId     = "YOUR_ACCESS_KEY_ID";
		private const  string   secretKey       = "YOUR_SECRET_KEY";
		private const  string   AssociateId     = "YOUR_ASSOCIATE_TAG";
		/// <summary>
		/// SOAP endpoint over HTTPS, which matches the Transport security mode chosen for the
		/// binding in the constructor.
		/// </summary>
		private const  string   ECommerceServer = "https://ecs.amazonaws.de/onca/soap?Service=AWSECommerceService";
		/// <summary>
		/// Base for track previews: a track's ASIN is appended to it directly, and albums get no
		/// preview URL.
		/// </summary>
		private const  string   PreviewURL      = "http://www.amazon.de/gp/dmusic/get_sample_url.html/ref=dm_sp_smpl?ASIN=";

		/// <summary>
		/// Filled from the first result page only and compared with currentResult to decide when a
		/// search has ended.
		/// </summary>
		int		totalResults	 = 0;
        int		currentResult	 = 0;
        /// <summary>
        /// Page count reported by the service. Together with the hard limit of 10 it decides
        /// whether another page is requested.
        /// </summary>
        int		totalItemPages   = 0;
		/// <summary>
		/// One-based page index. SearchStart resets it to 1, and OnItemSearchCompleted raises it
		/// after each page it finishes.
		/// </summary>
		int		itemPage         = 1;
		/// <summary>
		/// Set by SearchStop and read by the completion handler after each reported item and after
		/// the pause between pages, so a stop takes effect at the next of those checks.
		/// </summary>
		bool	stopSearch		 = false;

		/// <summary>
		/// Created inside BrowserThreadFunc; the constructor returns only once it and its window
		/// exist.
		/// </summary>
		AmazonForm		formAmazon;			
		/// <summary>
		/// Background STA thread whose only job is to run the hidden form's message loop.
		/// </summary>
		Thread			amazonThread;
		/// <summary>
		/// Set once the browser thread has created formAmazon; the constructor waits for it.
		/// </summary>
		ManualResetEvent	formCreated = new ManualResetEvent(false);

		/// <summary>
		/// Watches the helper's download folder for AMZ*.tmp files. It is only enabled between
		/// BuyTrack and the last completed rename.
		/// </summary>
		FileSystemWatcher	watcher;
        /// <summary>
        /// Tracks still expected for the current purchase. With a 12-track album, the first rename
        /// reports TrackNumber (12-12)+1 = 1 and then drops this to 11.
        /// </summary>
        int				downloadsPending=0;
        int				downloadsTotal=0;
        /// <summary>
        /// Stamped onto every buy progress event so subscribers can tie progress to the purchase.
        /// It is cleared once all tracks have arrived.
        /// </summary>
        string			currentDownloadASIN=null;
        /// <summary>
        /// Full path of the temp file being followed. An empty string means the next changed file
        /// is adopted, so BuyTrack and each completed rename reset it.
        /// </summary>
        string			localDownloadFile = null;
        /// <summary>
        /// The .mp3 files of the followed file's folder when it was adopted.
        /// </summary>
        System.Collections.Generic.HashSet<string>	mp3sBeforeDownload = new System.Collections.Generic.HashSet<string>();


		/// <summary>
		/// One client is shared by the asynchronous search and the synchronous ItemLookup, and it
		/// counts both in totalCalls.
		/// </summary>
		ECommerce.AWSECommerceServicePortTypeClient	clientAmazon;
        /// <summary>
        /// Kept as a field so later pages resend the same request with only ItemPage changed.
        /// </summary>
        ECommerce.ItemSearch				itemSearch;

        #endregion Class variables
        #region Public Menbers
		#region Properties

		public string Name
		{
			get { return name; }
		}

		public Version Version
		{
			get { return version; }

		}

		/// <summary>
		/// Static, so it counts calls made by every instance of the plugin in the process.
		/// </summary>
		public static int TotalCalls 
		{
			get { return totalCalls;}
			set { totalCalls =  value;}
		}

		public string LogFilePath
		{
			get { return logFilePath;}
			// Every assignment adds one more TextWriterTraceListener to the global Trace
			// listeners. AutoFlush writes each trace line to the file as soon as it is logged.
			set 
			{ 
				logFilePath = value; 
                System.Diagnostics.Trace.AutoFlush = true;
                Trace.Listeners.Add(new TextWriterTraceListener(logFilePath));
				Trace.TraceInformation("AmazonPlugin log enabled name={0}; version={1};", name, version);
			}
		}

        public string DownloadPath
        {
			get { return downloadPath;}
            // Trims any trailing separators and adds exactly one. For example, "D:\Music\\"
            // becomes "D:\Music\", so the ASIN can be appended directly in BuyTrack.
            set
            {
                downloadPath = value;
                downloadPath = downloadPath.TrimEnd(new Char[]{Path.DirectorySeparatorChar});
                downloadPath+=Path.DirectorySeparatorChar;
				
            }
        } 
        public string AMZPath
        {
			get { return amzPath;}
            // Normalised the same way as DownloadPath, because BuyTrack appends a timestamp and
            // the ASIN straight onto this value.
            set
            {
                amzPath = value;
                amzPath = amzPath.TrimEnd(new Char[]{Path.DirectorySeparatorChar});
                amzPath+=Path.DirectorySeparatorChar;
				
            }
        }
        public bool ShowBrowser
        {
            get { return showBrowser; }
            // Stores the flag and forwards it to the form at once, so it needs formAmazon to
            // exist.
            set 
            {
                showBrowser = value;
                formAmazon.ShowBrowser(showBrowser);
                    }
        }

		#endregion Properties      
		#region Events

        /// <summary>
        /// Raised from several places: search events from the WCF completion callback, and buy
        /// events from both the browser form and the file watcher callbacks.
        /// </summary>
        public event OnSearchState            searchStateEvent;
		public event OnSearchResult           newResultEvent;
		public event OnBuyProgress            buyProgressEvent;
		public event OnAMDInstall			  installProgressEvent;
		public event OnLogin				  loginProgressEvent;

		#endregion Events

		#region BrowserThreadFunc

		public void BrowserThreadFunc()
		{
            // Runs on amazonThread. The form's events are wired before Application.Run, so nothing
            // the form raises once its message loop starts goes unhandled.
            Trace.TraceInformation("AmazonBrowser thread started");

            formAmazon = new AmazonForm();
            formAmazon.buyProgress    += new OnBuy(OnBuyProgress);
			formAmazon.installProgress+= new OnInstall(OnInstallProgress);
			formAmazon.loginProgress  +=new OnLogin(OnLoginProgress);
			// The window is created here, on this thread, so that calls can be marshalled to it.
			IntPtr formWindow = formAmazon.Handle;
			formCreated.Set();

            // ApplicationContext keeps the message loop alive while the form is hidden. The loop
            // ends when ShutDown exits this thread's loop.
            ApplicationContext appCtx = new ApplicationContext(formAmazon);
            appCtx.MainForm.Visible = false;
            Application.Run(appCtx);
		}

		#endregion BrowserThreadFunc
		#region csInit

		public AmazonPlugin()
		{
			// Name and Version are fixed here and only exposed through read-only properties.
			name	            = "Amazon Purchase";
			version	            = new System.Version("3.3.0.0");


            // Default download folder is the user's My Music folder with a trailing separator,
            // giving the same form that the DownloadPath setter produces.
            downloadPath        = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            downloadPath		+= Path.DirectorySeparatorChar;
 
            // Default location for saved .amz files is the user's Personal folder.
            amzPath             = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            amzPath				+= Path.DirectorySeparatorChar;

		    amazonThread = new Thread(new ThreadStart(BrowserThreadFunc));
            // Windows Forms and the browser control it hosts need a single-threaded apartment, so
            // this must be set before Start.
            amazonThread.SetApartmentState(System.Threading.ApartmentState.STA);
            // The thread starts here, and the constructor waits until the form and its window
            // exist.
            amazonThread.Start();
            formCreated.WaitOne();

			watcher									= new System.IO.FileSystemWatcher();

            // Only files matching AMZ*.tmp raise events, so other files in the folder are ignored.
            watcher.Filter						    = "AMZ*.tmp";
            watcher.IncludeSubdirectories		    = true;
            // A larger buffer than the default lowers the chance of overflow while files grow
            // quickly. Any overflow is reported through the Error event.
            watcher.InternalBufferSize			    = 409600;
            watcher.NotifyFilter					= System.IO.NotifyFilters.FileName
                                                    | System.IO.NotifyFilters.Size
                                                    | System.IO.NotifyFilters.LastWrite
                                                    | System.IO.NotifyFilters.LastAccess;

            // Left off here because Path is not set yet. BuyTrack sets Path before turning events
            // on.
            watcher.EnableRaisingEvents				= false;
            watcher.Changed						   += new FileSystemEventHandler(OnFileChanged);
            watcher.Renamed						   += new RenamedEventHandler(OnFileRenamed);
            watcher.Deleted						   += new FileSystemEventHandler(OnFileDeleted);
            watcher.Error						   += new ErrorEventHandler(OnWatcherError);

            // Transport mode makes the binding use HTTPS.
            BasicHttpBinding	httpbind		= new BasicHttpBinding(BasicHttpSecurityMode.Transport);
            // Raised to int.MaxValue because "Large" response groups with related tracks can
            // exceed the default message size limit.
            httpbind.MaxReceivedMessageSize		= 2147483647;

            clientAmazon						= new ECommerce.AWSECommerceServicePortTypeClient(httpbind,
                                                 new EndpointAddress(ECommerceServerAddress()));

            // The behaviour is built from the same key pair as the requests, and every message
            // sent through this channel factory passes through it.
            clientAmazon.ChannelFactory.Endpoint.Behaviors.Add(
                new AmazonSigningEndpointBehavior(accessKeyId, secretKey));

			// Completion of each asynchronous page request comes back here, and that handler
			// issues the next page itself.
			clientAmazon.ItemSearchCompleted		+= new EventHandler<AmazonPurchase.ECommerce.ItemSearchCompletedEventArgs>(OnItemSearchCompleted);

		}

		/// <summary>
		/// The catalogue service named in the program's settings (Amazon/ECommerceServer), by
		/// default the store's own.
		/// </summary>
		private static unsafe string ECommerceServerAddress()
		{
			return RSConfig.Instance()->GetSection("Amazon")->GetKey("ECommerceServer", ECommerceServer)->GetString();
		}

		#endregion csInit
		#region ShutDown

        public void ShutDown()
        {
            // The flag is set before the loop ends so the form can see it while its message loop
            // is being shut down. Only the browser thread's own loop ends (Application.Exit would
            // end every message loop of the host too).
            formAmazon.ShuttingDown = true;
            formAmazon.BeginInvoke(new MethodInvoker(Application.ExitThread));
        }

		#endregion ShutDown

		#region event handlers
		#region OnBuyProgress

		public void OnBuyProgress(object o, BuyProgressEventArgs e)
		{
			// The form does not supply the ASIN, so the plugin fills it in from the purchase
			// currently running before passing the event on.
			e.ASIN = this.currentDownloadASIN;

			if (buyProgressEvent != null)
				buyProgressEvent(o,e);
		}

		#endregion OnBuyProgress
		#region Login/Install/Uninstall progress
		private void OnInstallProgress(object o, InstallEventArgs e) 
		{
			if (installProgressEvent != null)
				installProgressEvent(o,e);
		}

		private void OnLoginProgress(object o, LoginEventArgs e) 
		{
			if (loginProgressEvent!=null)
				loginProgressEvent(o,e);
		}


		#endregion Install/Uninstall progress
		#endregion event handlers


		#region Search Commands

		#region SearchStart

		public void SearchStart( string  strKeyword)
		{
			// A search still paging is left behind: the answers to its requests are ignored once
			// this search's request exists.
			Trace.TraceInformation("Seach on amazon.de for : {0}",strKeyword);

			// Resets paging and counters for a new search. totalResults is replaced only when the
			// first page arrives.
			itemPage	 = 1;
		    totalItemPages  = 0;
            currentResult = 0;
		    stopSearch = false; 

            ECommerce.ItemSearchRequest itemRequest = new AmazonPurchase.ECommerce.ItemSearchRequest();
            // Limits the search to downloadable MP3s and asks for the track relationship, so album
            // results carry a track count.
            itemRequest.SearchIndex							= "MP3Downloads";
            itemRequest.Keywords							= strKeyword;
            itemRequest.ResponseGroup						= new string[] { "Large", "RelatedItems" };
            itemRequest.RelationshipType					= new string[] { "Tracks" };
            itemRequest.ItemPage							= itemPage.ToString();
            itemRequest.MerchantId							= "All";

            itemSearch										= new AmazonPurchase.ECommerce.ItemSearch();
            itemSearch.Request								= new AmazonPurchase.ECommerce.ItemSearchRequest[] { itemRequest };
            itemSearch.AWSAccessKeyId						= accessKeyId;
            itemSearch.AssociateTag							= AssociateId;

            // Returns at once. Results and state changes arrive later in OnItemSearchCompleted on
            // the client's callback thread.
            clientAmazon.ItemSearchAsync(itemSearch, itemSearch);
            totalCalls++;
 		}

		#endregion SearchStart
		#region ItemLookup

		/// <summary>
		/// Looks up a single ASIN with a blocking call and maps the first returned item into
		/// SearchResultEventArgs. If nothing comes back it returns arguments with no fields set,
		/// not null.
		/// </summary>
		SearchResultEventArgs ItemLookup(string strASIN)
		{
            ECommerce.ItemLookupRequest itemLookupRequest	= new ECommerce.ItemLookupRequest();
            itemLookupRequest.IdType						= ECommerce.ItemLookupRequestIdType.ASIN;
            itemLookupRequest.ItemId						= new string[] { strASIN };
            itemLookupRequest.ResponseGroup					= new string[] { "Large", "RelatedItems" };
            itemLookupRequest.RelationshipType				= new string[] { "Tracks" };

            ECommerce.ItemLookup itemLookup					= new ECommerce.ItemLookup();
            itemLookup.AssociateTag							= AssociateId;
            itemLookup.AWSAccessKeyId						= accessKeyId;
            itemLookup.Request								= new ECommerce.ItemLookupRequest[] { itemLookupRequest };

            ECommerce.ItemLookupResponse response			= clientAmazon.ItemLookup(itemLookup);

			totalCalls++;

			SearchResultEventArgs er = new SearchResultEventArgs();

			// Only the first item of the first item set is used, because a lookup by one ASIN is
			// expected to match one item.
			if (response !=null && response.Items!=null && response.Items.Length > 0 && response.Items[0].Item!=null && response.Items[0].Item.Length > 0) {

                ECommerce.Item item = response.Items[0].Item[0];
                // Any product type other than album or track leaves IsAlbum at its default.
                if (item.ItemAttributes.ProductTypeName == "DOWNLOADABLE_MUSIC_ALBUM" ) {

                    er.IsAlbum = true;

                } else if (item.ItemAttributes.ProductTypeName == "DOWNLOADABLE_MUSIC_TRACK") {

                    er.IsAlbum = false;
                }
                er.ASIN = item.ASIN;
                er.Artist = item.ItemAttributes.Creator[0].Value;
                er.Name = item.ItemAttributes.Title;
                er.Price = item.OfferSummary?.LowestNewPrice?.FormattedPrice;

                er.DetailPageURL = item.DetailPageURL;

                if (item.RelatedItems != null)
                {
                    // RelatedItemCount of the "Tracks" relationship gives the album's track count,
                    // which BuyTrack uses as the number of downloads to expect.
                    er.NumberOfTracks = Convert.ToInt32(item.RelatedItems[0].RelatedItemCount);
                }

                if (er.IsAlbum == false)
                {
                    // Preview URL is built only for single tracks, by appending the ASIN to the
                    // preview base.
                    er.PreviewURL = PreviewURL + er.ASIN;
                }
            }
			return er;
		}

		#endregion ItemLookup
		#region OnItemSearchCompleted

		/// <summary>
		/// Handles one page of search results. On the first page it records the totals, then raises
		/// one result event and one state event for each album or track, and finally either
		/// requests the next page, reports that the search was stopped, or reports that it ended.
		/// </summary>
		void OnItemSearchCompleted(object sender, AmazonPurchase.ECommerce.ItemSearchCompletedEventArgs e)
		{
            // The answer to a request of an earlier search is ignored.
            if (e != null && e.UserState != itemSearch)
                return;
            // A failed call, a missing result or an empty item list is reported as an error, with the counters as
            // they stand, and paging stops.
            if (e == null || e.Error != null || e.Result == null || e.Result.Items ==null || e.Result.Items.Length <= 0 || e.Result.Items[0].Item == null) {
                if (searchStateEvent != null) {

                    SearchStatusEventArgs searchStatusEvent = new SearchStatusEventArgs();
                    searchStatusEvent.State = SearchStatusEventArgs.searchState.error;
                    searchStatusEvent.CurrentResult = currentResult;
                    searchStatusEvent.TotalResults = totalResults;
                    searchStateEvent(new object(), searchStatusEvent);

                }
                return;
            }


            // Only the first page carries the totals used for the rest of this search. A later
            // page never overwrites them.
            if (itemPage == 1) {

                totalItemPages = Convert.ToInt32(e.Result.Items[0].TotalPages);
                totalResults = Convert.ToInt32(e.Result.Items[0].TotalResults);
                Trace.TraceInformation("We got {0} search results in {1} pages", totalResults, totalItemPages);

                if (searchStateEvent != null) {

                    SearchStatusEventArgs searchStatus = new SearchStatusEventArgs();
                    searchStatus.State = SearchStatusEventArgs.searchState.starting;
                    searchStatus.TotalResults = totalResults;
                    searchStatus.CurrentResult = currentResult;
                    searchStateEvent(new object(), searchStatus);
                }
                // With zero hits a starting event and then an ended event are raised, and no
                // further page is requested.
                if (totalResults == 0 && searchStateEvent != null) {

                    SearchStatusEventArgs searchStatus = new SearchStatusEventArgs();
                    searchStatus.State = SearchStatusEventArgs.searchState.ended;
                    searchStatus.TotalResults = totalResults;
                    searchStatus.CurrentResult = currentResult;
                    searchStateEvent(new object(), searchStatus);
                    return;

                }
            }

            try {

                foreach (ECommerce.Item myItem in e.Result.Items[0].Item) {

                    SearchResultEventArgs er		= new SearchResultEventArgs();

                    // Items that are neither albums nor tracks are skipped and do not count toward
                    // currentResult.
                    if (myItem !=null && myItem.ItemAttributes !=null)
                    {
                        if (myItem.ItemAttributes.ProductTypeName == "DOWNLOADABLE_MUSIC_ALBUM") {

                            er.IsAlbum = true;

                        } else if (myItem.ItemAttributes.ProductTypeName == "DOWNLOADABLE_MUSIC_TRACK") {

                            er.IsAlbum = false;

                        } else {

                            continue;
                        }

                        er.ASIN = myItem.ASIN;
                        er.Artist = myItem.ItemAttributes.Creator[0].Value;
                        er.Name = myItem.ItemAttributes.Title;
                        // Items without a lowest new price are not reported or counted, so the
                        // number reported can stay below totalResults.
                        if (myItem.OfferSummary !=null && myItem.OfferSummary.LowestNewPrice != null) {


                            er.Price = myItem.OfferSummary.LowestNewPrice.FormattedPrice;

                            er.DetailPageURL = myItem.DetailPageURL;

                            if (myItem.RelatedItems != null) {

                                er.NumberOfTracks = Convert.ToInt32(myItem.RelatedItems[0].RelatedItemCount);
                            }

                            if (er.IsAlbum == false) {
                                er.PreviewURL = PreviewURL + er.ASIN;
                            }

                            currentResult++;

                            if (newResultEvent != null)
                                newResultEvent(new object(), er);

                            // Copies of the counters are compared so the state reported and the
                            // return decision use the same values.
                            int tr = totalResults;
                            int br = currentResult;

                            if (searchStateEvent != null) {

                                SearchStatusEventArgs searchStatusEvent = new SearchStatusEventArgs();
                                // With 25 total results, items 1 to 24 report progress and the
                                // 25th reports ended.
                                searchStatusEvent.State = (tr == br)
                                                        ? SearchStatusEventArgs.searchState.ended
                                                        : SearchStatusEventArgs.searchState.progress;
                                searchStatusEvent.CurrentResult = br;
                                searchStatusEvent.TotalResults = tr;
                                searchStateEvent(new object(), searchStatusEvent);

                                if (searchStatusEvent.State == SearchStatusEventArgs.searchState.ended)
                                    return;
                            }

                            // Ends the page once the count is reached, even when nobody is
                            // subscribed to state events.
                            if (tr == br)
                                return;

                            if (stopSearch) {

                                Trace.TraceInformation("SearchStart stopped");

                                if (searchStateEvent != null) {
                                    SearchStatusEventArgs searchStatusEvent = new SearchStatusEventArgs();
                                    searchStatusEvent.State = SearchStatusEventArgs.searchState.stoped;
                                    searchStatusEvent.CurrentResult = currentResult;
                                    searchStatusEvent.TotalResults = totalResults;
                                    searchStateEvent(new object(), searchStatusEvent);
                                }
                                return;
                            }

                        }


                    }
                }

                Trace.TraceInformation("Sleep 1 seccond before making next page request");
                // Spaces page requests at least one second apart. This blocks the callback thread
                // for that time.
                Thread.Sleep(1000);

                // A stop requested during the pause is honoured here, before another page is
                // requested.
                if (stopSearch == true) {
                    Trace.TraceInformation("SearchStart stopped");

                    if (searchStateEvent != null) {
                        SearchStatusEventArgs searchStatusEvent = new SearchStatusEventArgs();
                        searchStatusEvent.State = SearchStatusEventArgs.searchState.stoped;
                        searchStatusEvent.CurrentResult = currentResult;
                        searchStatusEvent.TotalResults = totalResults;
                        searchStateEvent(new object(), searchStatusEvent);
                    }
                    return;
                }

                // Requests the next page only while under page 10 and under the reported page
                // count. With 37 pages, pages 1 to 10 are fetched and the search then ends with
                // fewer results than totalResults.
                if (itemPage < 10 && itemPage < totalItemPages) {
                    itemPage++;
                    // Changes the stored request in place, so keyword and options stay the same
                    // from page to page.
                    this.itemSearch.Request[0].ItemPage = itemPage.ToString();
                    clientAmazon.ItemSearchAsync(itemSearch, itemSearch);
                    totalCalls++;

                } else {

                    Trace.TraceInformation("We can access only first {0} pages", itemPage);
                    if (searchStateEvent != null) {
                        SearchStatusEventArgs searchStatusEvent = new SearchStatusEventArgs();
                        searchStatusEvent.State = SearchStatusEventArgs.searchState.ended;
                        searchStatusEvent.CurrentResult = currentResult;
                        searchStatusEvent.TotalResults = totalResults;
                        searchStateEvent(new object(), searchStatusEvent);
                    }
                }
            } catch (Exception er1) {

                Trace.TraceError("Item search completed with error {0}:", er1.Message);

                if (searchStateEvent != null) {
                    SearchStatusEventArgs searchStatusEvent = new SearchStatusEventArgs();
                    searchStatusEvent.State = SearchStatusEventArgs.searchState.error;
                    searchStatusEvent.CurrentResult = currentResult;
                    searchStatusEvent.TotalResults = totalResults;
                    searchStateEvent(new object(), searchStatusEvent);
                }
            }
		}

		#endregion OnItemSearchCompleted
		#region SearchStop

		/// <summary>
		/// Only sets the flag. A request already in flight still completes, and the handler then
		/// raises the stopped state.
		/// </summary>
		public void SearchStop()
		{
		    stopSearch = true;
        }

		#endregion SearchStop
		#endregion Search Commands

		#region Login Logout
		#region CreateAccount

		/// <summary>
		/// Opens the store's sign-in page in the user's default browser. Failures to start the
		/// browser are only logged and are not reported to the caller.
		/// </summary>
		public void CreateAccount()
		{
			bool bError=false;
			string errmsg = string.Empty;

			try
			{	
				Process.Start("https://www.amazon.de/ap/signin?_encoding=UTF8&openid.assoc_handle=deflex&openid.return_to=https%3A%2F%2Fwww.amazon.de%2Fgp%2Fyourstore%3Fie%3DUTF8%26ref_%3Dpd_irl_gw_r&openid.mode=checkid_setup&openid.ns=http%3A%2F%2Fspecs.openid.net%2Fauth%2F2.0&openid.claimed_id=http%3A%2F%2Fspecs.openid.net%2Fauth%2F2.0%2Fidentifier_select&openid.pape.max_auth_age=0&openid.ns.pape=http%3A%2F%2Fspecs.openid.net%2Fextensions%2Fpape%2F1.0&openid.identity=http%3A%2F%2Fspecs.openid.net%2Fauth%2F2.0%2Fidentifier_select");		
			}
			catch ( System.InvalidOperationException e1 )
			{
				bError	= true;
				errmsg	= e1.Message;

			}
			catch ( System.ComponentModel.Win32Exception e1 )
			{
				bError	= true;
				errmsg = e1.Message;
			}
			catch ( System.IO.FileNotFoundException e1 )
			{
				bError= true;

				errmsg = e1.Message;
			}
			// errmsg is captured, but only the fixed message is written to the log.
			if ( bError )
				Trace.TraceError("Failed to launch default browser for creating an Amazon acount");

		}

		#endregion CreateAccount

        #region Login

        /// <summary>
        /// Login, logout and the login check are all carried out by the hidden browser form, on
        /// its own thread.
        /// </summary>
        public void Login()
        {
            Trace.TraceInformation("Login user");
            formAmazon.Invoke(new MethodInvoker(() => formAmazon.Login()));
        }
        public void Login(string strUser, string strPassword)
        {
            Trace.TraceInformation("Login user {0}", strUser);
            formAmazon.Invoke(new MethodInvoker(() => formAmazon.Login(strUser, strPassword)));
        }
        public void Logout()
        {
            Trace.TraceInformation("Logout");
            formAmazon.Invoke(new MethodInvoker(() => formAmazon.Logout()));
        }
        public string LoginCheck()
        {
            // Returns whatever user name the form reports, and logs it. The form navigates on its
            // own thread while this one waits for the answer.
            string strUser = formAmazon.LoginCheck();

            Trace.TraceInformation("LoginCheck : logged user name is {0}",strUser);
 
            return strUser;
        }

		#endregion Login

		#endregion Login Logout
		#region Buy Track

		/// <summary>
		/// Starts a purchase. It records the ASIN, works out how many files to expect, makes sure
		/// the download helper will run quietly, and hands the URL to the form with a target file
		/// path and a time-stamped .amz path.
		/// </summary>
		public void BuyTrack(string strASIN, string strTrackURL)
		{
			currentDownloadASIN	= strASIN;
			// An empty string (not null) makes OnFileChanged adopt the first temp file that
			// changes in the watched folder.
			localDownloadFile	= string.Empty;

			SearchResultEventArgs item = ItemLookup(strASIN);

			// A failed or empty lookup is reported as a failed purchase with exceptionItemLookup, and
			// nothing is handed to the form.
			if (item==null || item.ASIN==null)
			{
				BuyProgressEventArgs fail = new BuyProgressEventArgs();
				fail.Type			= BuyProgressEventArgs.progressType.failed;
				fail.Error			= BuyProgressEventArgs.errorType.exceptionItemLookup;
				fail.ASIN			= currentDownloadASIN;

				if (buyProgressEvent!=null)
					buyProgressEvent(new object(),fail);

				return;
			}
			// An album expects one download per related track, and a single track expects one.
			if (item.IsAlbum)
			{
				downloadsPending = item.NumberOfTracks;
				downloadsTotal	 = item.NumberOfTracks;
			}
			else
			{
				downloadsPending = 1;
				downloadsTotal	 = 1;
			}

			string strAMDPath=string.Empty;
			// Fills strAMDPath with the helper executable's path when it is registered, and leaves
			// it empty otherwise.
			bool bInstalled = IsAMDInstalled(ref strAMDPath);
			Trace.TraceInformation("Amazon downloader istalled {0} to : {1}", bInstalled, strAMDPath);

			// The process name is the executable's file name without extension, which is the form
			// GetProcessesByName expects.
			string strRunningFile = System.IO.Path.GetFileNameWithoutExtension(strAMDPath);
			Process[] myProcess = Process.GetProcessesByName(strRunningFile);
			if (myProcess !=null && myProcess.Length > 0)
			{
				Trace.TraceInformation("Amazon downloader is running.");
			}
			else
			{
				Trace.TraceInformation("Amazon downloader is NOT running - make it silent.");
				// The settings file is rewritten only when no process with that name is running.
				SetSilentAMD();
			}
			if (bInstalled)
			{
				// With the helper installed, files land in its configured music folder, so that
				// folder is created if missing and watched.
				string strDest			= ReadAMDDownloadPath();
				Directory.CreateDirectory(strDest);
				string strDownloadFile	= strDest + strASIN;

				// The hh-mm-ss-tt part uses a 12-hour clock with an AM/PM marker. The prefix
				// therefore changes every second, and .amz files saved in different seconds get
				// different names.
				string strDT			= String.Format("{0:yyyy-MM-dd_hh-mm-ss-tt}_", DateTime.Now);
				string strFullAMZPath   = amzPath + strDT + strASIN;

				Trace.TraceInformation("BuyTrack   : {0}",strTrackURL);
				Trace.TraceInformation("Save amz to: {0}",strFullAMZPath);
				Trace.TraceInformation("Monitor folder: {0}", strDest);

                // Path must be set before events are enabled. Subdirectories are included, so
                // track files under that folder are also seen.
                watcher.Path						= strDest;						 
				watcher.EnableRaisingEvents			= true;

				// the browser is driven on its own thread
				formAmazon.Invoke(new MethodInvoker(() => formAmazon.BuyTrack(strTrackURL,strDownloadFile,strFullAMZPath)));
			}
			else
			{
				// Without the helper, no watcher is enabled, and the target is the plugin's own
				// download folder plus the ASIN.
				string strDownloadFile	= downloadPath+strASIN;

				string strDT			= String.Format("{0:yyyy-MM-dd_hh-mm-ss-tt}_", DateTime.Now);

				string strFullAMZPath   = amzPath + strDT + strASIN;			

				Trace.TraceInformation("BuyTrack   : {0}",strTrackURL);
				Trace.TraceInformation("Save mp3 to: {0}",strDownloadFile);

				formAmazon.Invoke(new MethodInvoker(() => formAmazon.BuyTrack(strTrackURL , strDownloadFile ,strFullAMZPath)));
			}
		}

		#endregion Buy Track
		#region Install AmazonDownloader

		#region AMD_IsInstalled

		/// <summary>
		/// Same check as IsAMDInstalled for callers that do not need the path.
		/// </summary>
		public bool AMD_IsInstalled()
		{
            string strAMDPath=string.Empty;
			return IsAMDInstalled(ref strAMDPath);
		}

		#endregion AMD_IsInstalled
		#region AMD_Install

		public void AMD_Install()
		{
			string strAMDPath=string.Empty;
			// Skips the install when the helper is already registered and its executable exists.
			if (IsAMDInstalled(ref strAMDPath))	// Don`t install AMD twice
				return;					

			Trace.TraceInformation("Install AmazonDownloader");
			formAmazon.Invoke(new MethodInvoker(() => formAmazon.InstallAmazonDownloader()));
		}

		#endregion AMD_Install
		#region AMD_Uninstall

		/// <summary>
		/// Runs the helper's own uninstaller, which is looked for in the same folder as the
		/// registered executable. After any attempt it tells the form to finish its uninstall
		/// steps.
		/// </summary>
		public void AMD_Uninstall()
		{
			string strAMDPath=string.Empty;
			if (IsAMDInstalled(ref strAMDPath)== false)     //If it is not installed 
				return;

			string strFile = System.IO.Path.GetFileName(strAMDPath);
			// Replaces the executable's file name with Uninstall.exe. For example,
			// "C:\App\Helper.exe" becomes "C:\App\Uninstall.exe".
			string strAmzUninstallPath = strAMDPath.Replace(strFile, "Uninstall.exe");

			if (File.Exists(strAmzUninstallPath)) {
				bool bError=false;
				string errmsg=string.Empty;

				try
				{
					Trace.TraceInformation("Uninstall AmazonDownloader from {0}", strAmzUninstallPath);

					InstallEventArgs agrs = new InstallEventArgs();
					agrs.Type			 = InstallEventArgs.installOperation.uninstallAMD;
					// The runUninstaller status is raised before the process starts, with the
					// uninstaller path as the description.
					agrs.Status			 = InstallEventArgs.installStatus.runUninstaller;
					agrs.Description	 = strAmzUninstallPath;
								
					if (this.installProgressEvent!=null)
						installProgressEvent(new object(),agrs);
										
					// The "/S" argument is passed to the uninstaller. Process.Start does not wait
					// for it to finish.
					Process.Start(strAmzUninstallPath, "/S");

				}
				catch ( System.InvalidOperationException e )
				{
					bError  = true;
					errmsg	= e.Message;
				}
				catch ( System.ComponentModel.Win32Exception e )
				{
					bError = true;
					errmsg = e.Message;
				}
				catch ( System.IO.FileNotFoundException e )
				{
					bError = true;
					errmsg = e.Message;
				}
				// Any of the three launch failures raises a failed status with the exception
				// message as the description.
				if ( bError )
				{
					Trace.TraceError("Error running AmazonDownloader uninstaller {0}. error:{1}", strAmzUninstallPath ,errmsg);

					InstallEventArgs fail = new InstallEventArgs();
					fail.Type			  = InstallEventArgs.installOperation.uninstallAMD;
					fail.Status			  = InstallEventArgs.installStatus.failed;
					fail.Description	  = errmsg;
								
					if (this.installProgressEvent!=null)
						installProgressEvent(new object(),fail);
				}

			} else {

				Trace.TraceInformation("AmazonDownloader unistall file not found");

				InstallEventArgs fail = new InstallEventArgs();
				fail.Type = InstallEventArgs.installOperation.uninstallAMD;
				fail.Status = InstallEventArgs.installStatus.failed;
				fail.Description = "AmazonDownloader unistall file not found";
				if (this.installProgressEvent != null)
					installProgressEvent(new object(),fail);
			}
			// Reached whether the uninstaller started, failed or was missing. Only the early
			// return for "not installed" skips it.
			formAmazon.Invoke(new MethodInvoker(() => formAmazon.UninstallAmazonDownloader()));
		}

		#endregion AMD_Uninstall
		#region IsAMDInstalled

		/// <summary>
		/// Follows the registry chain from .amz to its ProgID to that ProgID's DefaultIcon, and
		/// treats the icon's default value as the helper's executable path. Returns true only when
		/// that file exists.
		/// </summary>
		public bool IsAMDInstalled(ref string strAMDPath)
		{
			RegistryKey root = Registry.ClassesRoot;

			try
			{
				RegistryKey rkAMZ = root.OpenSubKey(".amz",false);

				if (rkAMZ==null)
					return false;

				string rkProgId=string.Empty;
				// The default value of .amz is read only when the key has values. Otherwise
				// rkProgId stays empty.
				if (rkAMZ.ValueCount>0)
				 rkProgId = rkAMZ.GetValue("").ToString();

				RegistryKey rkProg     = root.OpenSubKey(rkProgId);
				if (rkProg==null)
					return false;

				RegistryKey rkProgIcon = rkProg.OpenSubKey("DefaultIcon");
				if (rkProgIcon==null)
				return false;

				// If DefaultIcon has no values, the method falls through and returns false, and
				// strAMDPath is left unchanged.
				if (rkProgIcon.ValueCount>0)
				{
					strAMDPath =rkProgIcon.GetValue("").ToString(); 
					return File.Exists(strAMDPath);				
				}
			}
			catch ( System.ArgumentNullException e )
			{
					Trace.TraceError("Error in IsAMDInstalled {0}:" , e.Message);

			}
			catch ( System.ArgumentException e )
			{
					Trace.TraceError("Error in IsAMDInstalled {0}:" , e.Message);

			}
			catch ( System.ObjectDisposedException e )
			{
					Trace.TraceError("Error in IsAMDInstalled {0}:" , e.Message);

			}
			catch ( System.Security.SecurityException e )
			{
					Trace.TraceError("Error in IsAMDInstalled {0}:" , e.Message);
			}
			// Reached for a DefaultIcon key with no values and for any of the caught exceptions,
			// which are logged.
			return false;
		}

		#endregion IsAMDInstalled
		
		#region SetSilentAMD
		/// <summary>
		/// Finds the helper's settings.xml under the roaming application data folder. It edits the
		/// file if present and otherwise writes a new one.
		/// </summary>
		private void SetSilentAMD()
		{
			string strAMDPath		= Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			strAMDPath				+= "\\Amazon\\MP3 Downloader\\settings.xml";

			Trace.TraceInformation("AmazonDowloader setting file is {0}:",strAMDPath);

			if (File.Exists(strAMDPath))
			{
				Trace.TraceInformation("AmazonDowloader setting file exist - make AMD run silently");
				SilentAMDSettings(strAMDPath);
			}
			else
			{
				Trace.TraceInformation("AmazonDowloader setting file does not exist - buid a new one with basic settings");
				NewAMDSettings(strAMDPath);
			}
	
		}
		#endregion SetSilentAMD_


		#region ReadAMDDownloadPath

		/// <summary>
		/// Returns the helper's MusicDirectory setting, taken from the first preferences element.
		/// If the file or the key is missing, it falls back to My Music\Amazon MP3\ with a trailing
		/// separator.
		/// </summary>
		string ReadAMDDownloadPath()
		{
			string strAMDPath		= Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			strAMDPath				+= "\\Amazon\\MP3 Downloader\\settings.xml";
			string strResult=string.Empty;

			if (File.Exists(strAMDPath)==true)
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(strAMDPath);

				// Only the first preferences element is searched, and the first MusicDirectory
				// entry wins.
				XmlNodeList nlPrefs = doc.GetElementsByTagName("preferences");
				if (nlPrefs!=null && nlPrefs.Count>0)
				{
					XmlNode nodePrefs = nlPrefs[0];
                    foreach (XmlNode node in nodePrefs.ChildNodes)
                    {
						XmlNode key=node.Attributes.GetNamedItem("key");
						if (key.Value=="MusicDirectory")
						{
								// The value is returned exactly as stored. BuyTrack appends the
								// ASIN to it directly, so any separator must already be part of
								// the stored text.
								strResult=node.InnerText;
								return strResult;
							
						}
					}
				}
			}

			Trace.TraceInformation("AmazonDowloader setting file does not exist - use default download path");

			strResult  = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
			strResult	+= "\\Amazon MP3\\";
			return strResult;
		}

		#endregion ReadAMDDownloadPath
		#region NewAMDSettings
		/// <summary>
		/// Writes a minimal settings.xml with one preferences root and a fixed list of setting
		/// elements, each carrying type and key attributes and its value as text. The values match
		/// the quiet choices that SilentAMDSettings enforces.
		/// </summary>
		private void NewAMDSettings(string strSettingsPath)
		{
			XmlDocument doc						= new XmlDocument();
            XmlNode dcl							= doc.CreateNode(XmlNodeType.XmlDeclaration, "","");

            doc.AppendChild(dcl);

            XmlElement user_preferences			= doc.CreateElement("preferences");
            doc.AppendChild(user_preferences);
			
			XmlElement xeAutoCheckForUpdates	= doc.CreateElement("setting");
			xeAutoCheckForUpdates.SetAttribute("type",	"1");
			xeAutoCheckForUpdates.SetAttribute("key",	"AutoCheckForUpdates");
			XmlText xeAutoCheckForUpdatest		= doc.CreateTextNode("1");
			xeAutoCheckForUpdates.AppendChild(xeAutoCheckForUpdatest);
			user_preferences.AppendChild(xeAutoCheckForUpdates);

			XmlElement xeAutoMinimizeFromBrowser	= doc.CreateElement("setting");
			xeAutoMinimizeFromBrowser.SetAttribute("type",	"1");
			xeAutoMinimizeFromBrowser.SetAttribute("key",	"AutoMinimizeFromBrowser");
			XmlText xeAutoMinimizeFromBrowsert		= doc.CreateTextNode("1");
			xeAutoMinimizeFromBrowser.AppendChild(xeAutoMinimizeFromBrowsert);
			user_preferences.AppendChild(xeAutoMinimizeFromBrowser);
			
			XmlElement xeFirstRunSetupComplete		= doc.CreateElement("setting");
			xeFirstRunSetupComplete.SetAttribute("type",	"1");
			xeFirstRunSetupComplete.SetAttribute("key",	"FirstRunSetupComplete");
            XmlText xeFirstRunSetupCompletet        = doc.CreateTextNode("1");
			xeFirstRunSetupComplete.AppendChild(xeFirstRunSetupCompletet);
			user_preferences.AppendChild(xeFirstRunSetupComplete);
			
			XmlElement xeMinimizeToTray				= doc.CreateElement("setting");
			xeMinimizeToTray.SetAttribute("type",	"1");
			xeMinimizeToTray.SetAttribute("key",	"MinimizeToTray");
			XmlText xeMinimizeToTrayt				= doc.CreateTextNode("1");
			xeMinimizeToTray.AppendChild(xeMinimizeToTrayt);
			user_preferences.AppendChild(xeMinimizeToTray);
			
			XmlElement xeProxyServerPort			= doc.CreateElement("setting");
			xeProxyServerPort.SetAttribute("type",	"1");
			xeProxyServerPort.SetAttribute("key",	"ProxyServerPort");
			// Values are written as text nodes. Switches use "1" or "0", and the proxy port is
			// "80".
			XmlText xeProxyServerPortt				= doc.CreateTextNode("80");
			xeProxyServerPort.AppendChild(xeProxyServerPortt);
			user_preferences.AppendChild(xeProxyServerPort);

			XmlElement xeSelectedMediaLibrary		= doc.CreateElement("setting");
			xeSelectedMediaLibrary.SetAttribute("type",	"1");
			xeSelectedMediaLibrary.SetAttribute("key",	"SelectedMediaLibrary");
			XmlText xeSelectedMediaLibraryt			= doc.CreateTextNode("0");
			xeSelectedMediaLibrary.AppendChild(xeSelectedMediaLibraryt);
			user_preferences.AppendChild(xeSelectedMediaLibrary);
			
			XmlElement xeShowBalloonTips			= doc.CreateElement("setting");
			xeShowBalloonTips.SetAttribute("type",	"1");
			xeShowBalloonTips.SetAttribute("key",	"ShowBalloonTips");
			XmlText xeShowBalloonTipst				= doc.CreateTextNode("1");
			xeShowBalloonTips.AppendChild(xeShowBalloonTipst);
			user_preferences.AppendChild(xeShowBalloonTips);
			
			XmlElement xeShowCompletedDialog		= doc.CreateElement("setting");
			xeShowCompletedDialog.SetAttribute("type",	"1");
			xeShowCompletedDialog.SetAttribute("key",	"ShowCompletedDialog");
			XmlText xeShowCompletedDialogt			= doc.CreateTextNode("0");
			xeShowCompletedDialog.AppendChild(xeShowCompletedDialogt);
			user_preferences.AppendChild(xeShowCompletedDialog);
                        
            try
            {
                // The helper's settings folder may not exist before its first run, so it is
                // created before saving.
                string strMyAMDPath = System.IO.Path.GetDirectoryName(strSettingsPath);
                Directory.CreateDirectory(strMyAMDPath);
                doc.Save(strSettingsPath);
                Trace.TraceInformation("AmazonDowloader setting file : {0}", doc.ToString());
				Trace.TraceInformation("{0}",doc.InnerXml);
            }
            catch (System.Xml.XmlException er1)
            {
                    Trace.TraceInformation("AmazonDowloader setting file : {0}" , strSettingsPath);
                    Trace.TraceError("Error in saving MyAMDSettings {0}:" , er1.Message);

            }
		}

		#endregion NewAMDSettings
		#region SilentAMDSettings
		/// <summary>
		/// Loads an existing settings.xml and forces four display switches to their quiet values.
		/// All other entries are left as they are, and keys that are missing are not added.
		/// </summary>
		private void SilentAMDSettings(string strSettingsPath)
		{
			if (File.Exists(strSettingsPath))
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(strSettingsPath);
			
				XmlNodeList nlPrefs = doc.GetElementsByTagName("preferences");
                if (nlPrefs != null && nlPrefs.Count > 0) {
                    XmlNode nodePrefs = nlPrefs[0];
                    XmlNode key;
                    // Each child of the first preferences element is matched on its key attribute,
                    // and only the four named keys are changed.
                    foreach (XmlNode node in nodePrefs.ChildNodes) {
                        key = node.Attributes.GetNamedItem("key");
                        if (key.Value == "MinimizeToTray") {
                            node.InnerText = "1";
                        }
                        if (key.Value == "ShowBalloonTips") {
                            node.InnerText = "1";
                        }
                        if (key.Value == "ShowCompletedDialog") {
                            node.InnerText = "0";
                        }
                        if (key.Value == "AutoMinimizeFromBrowser") {
                            node.InnerText = "1";
                        }
                    };
                }

				try
                {
                    // Saving overwrites the file in place.
                    doc.Save(strSettingsPath);
                    Trace.TraceInformation("SilentAMDSettings setting file to: {0}", strSettingsPath);
					Trace.TraceInformation("{0}",doc.InnerXml);
                }
                catch (System.Xml.XmlException er1)
                {
                    Trace.TraceInformation("SilentAMDSettings setting file : {0}" , strSettingsPath);
                    Trace.TraceError("Error in saving SilentAMDSettings {0}:", er1.Message);

                }
			}
		}
		#endregion SilentAMDSettings

        #endregion Install AmazonDownloader
        #endregion Public Menbers
        #region Private Menbers
        #region Implementation

		/// <summary>
		/// Backing field for TotalCalls. It is incremented after each search page request and each
		/// item lookup.
		/// </summary>
		static int		totalCalls              = 0;
		string			name;
		Version			version;


        string			logFilePath             = null;
		string			downloadPath;
		string			amzPath;
		bool			showBrowser             = false;
		#endregion Implementation
        #region File watcher


        #region OnWatcherError

		/// <summary>
		/// Watcher errors, including internal buffer overflows, are only logged and do not change
		/// the download state.
		/// </summary>
		private void OnWatcherError(object sender, System.IO.ErrorEventArgs e)
		{
			Trace.TraceError("FileSystemMonitor error {0}", e.ToString());
		}
		#endregion OnWatcherError

		#region OnFileRenamed
		/// <summary>
		/// Marks a track as finished when the followed temp file is renamed from .tmp to .mp3. It
		/// reports the ended state with the final size, then counts the track off. After the last
		/// track it disables the watcher and sets the form back to idle.
		/// </summary>
		private void OnFileRenamed(object sender, System.IO.RenamedEventArgs e)
		{
			// Renames of any file other than the one adopted by OnFileChanged are ignored.
			if (localDownloadFile!=e.OldFullPath)
				return;

			if ( e.ChangeType == System.IO.WatcherChangeTypes.Renamed &&
					Path.GetExtension(e.OldFullPath) == ".tmp" && Path.GetExtension(e.FullPath) == ".mp3" )	
			{
				
				try
				{
					if (File.Exists(e.FullPath))
					{
						System.IO.FileInfo fi = new System.IO.FileInfo(e.FullPath);

						Trace.TraceInformation("File download completed {0}", e.FullPath);

						BuyProgressEventArgs bpEvent	= new BuyProgressEventArgs();
						bpEvent.Type					= BuyProgressEventArgs.progressType.ended;
                        // DownloadSize stays 0 because the expected size is not known here.
                        // Downloaded carries the final file length.
                        bpEvent.Downloaded              = fi.Length;
                        bpEvent.DownloadSize            = 0;
						bpEvent.FullFilePath			= e.FullPath;
                        bpEvent.TrackCount              = downloadsTotal;
                        // TrackNumber is computed before the decrement below, so with 3 tracks the
                        // first rename reports 1 and the last reports 3.
                        bpEvent.TrackNumber             = (downloadsTotal - downloadsPending) + 1;
                        bpEvent.ASIN                    = currentDownloadASIN;

						if (buyProgressEvent!=null)
							buyProgressEvent(new object(),bpEvent);

						// Clearing the path lets the next track's temp file be adopted by
						// OnFileChanged.
						localDownloadFile   = string.Empty;
						downloadsPending--;

						// Uses <= 0 so an extra rename beyond the expected count still ends the
						// purchase instead of leaving the watcher running.
						if (downloadsPending <= 0)
						{
							currentDownloadASIN					= string.Empty;
							watcher.EnableRaisingEvents			= false;
							formAmazon.CurrentOp                = AmazonPurchase.AmazonForm.AmazonOperation.idle;
						}
					}
				}
				catch ( System.ArgumentNullException er1 )
				{
					Trace.TraceError("Error in monitoring file renaming, description {0}",er1.Message);

				}
				catch ( System.Security.SecurityException er1 )
				{
					Trace.TraceError("Error in monitoring file renaming , description {0}",er1.Message);
				}
				catch ( System.ArgumentException er1 )
				{
					Trace.TraceError("Error in monitoring file renaming , description {0}",er1.Message);
				}
				catch ( System.UnauthorizedAccessException er1 )
				{
					Trace.TraceError("Error in monitoring file renaming , description {0}",er1.Message);
				}
				catch ( System.IO.PathTooLongException er1 )
				{
					Trace.TraceError("Error in monitoring file renaming , description {0}",er1.Message);
				}
				catch ( System.NotSupportedException er1 )
				{
					Trace.TraceError("Error in monitoring file renaming , description {0}",er1.Message);
				}

			}
		}	
		#endregion OnFileRenamed
		#region OnFileDeleted

		/// <summary>
		/// Some watchers (Mono's) report the helper's rename of the followed AMZ*.tmp to a name
		/// outside the filter as a deletion. The .mp3 that replaced it is the newest one in its
		/// folder that was not there when the temp file was adopted, and the deletion is handled
		/// as that rename. Without such an .mp3 the download was cancelled, and nothing ends.
		/// </summary>
		private void OnFileDeleted(object sender, System.IO.FileSystemEventArgs e)
		{
			if (localDownloadFile != e.FullPath)
				return;
			string strDir = Path.GetDirectoryName(e.FullPath);
			string strNewest = null;
			foreach (string strMp3 in Directory.GetFiles(strDir, "*.mp3"))
				if (!mp3sBeforeDownload.Contains(strMp3) && (strNewest == null || File.GetLastWriteTimeUtc(strMp3) > File.GetLastWriteTimeUtc(strNewest)))
					strNewest = strMp3;
			if (strNewest != null)
				OnFileRenamed(sender, new RenamedEventArgs(WatcherChangeTypes.Renamed, strDir, Path.GetFileName(strNewest), Path.GetFileName(e.FullPath)));
		}

		#endregion OnFileDeleted
		#region OnFileChanged
		/// <summary>
		/// Reports how far a temp file has grown. The first changed file after a reset becomes the
		/// followed file, and changes to any other file are ignored until that one is renamed.
		/// </summary>
		private void OnFileChanged(object sender, System.IO.FileSystemEventArgs e)
		{
			System.IO.WatcherChangeTypes wct = e.ChangeType;
			System.IO.FileInfo fi;

			// Only Changed notifications count. Create and delete notifications are not reported.
			if ( wct != System.IO.WatcherChangeTypes.Changed  )
				return;

			if (localDownloadFile==string.Empty)
			{
				localDownloadFile=e.FullPath;
				mp3sBeforeDownload = new System.Collections.Generic.HashSet<string>(Directory.GetFiles(Path.GetDirectoryName(e.FullPath), "*.mp3"));
			}
			else if (localDownloadFile!=e.FullPath)
				return;

			string strFile =  e.FullPath;
			try
			{
				if ( File.Exists( strFile )) 
				{
					fi = new System.IO.FileInfo(strFile);

					Trace.TraceInformation("File download progress : {0} : {1}", e.FullPath, fi.Length);

					BuyProgressEventArgs bpEvent	= new BuyProgressEventArgs();
					bpEvent.Type					= BuyProgressEventArgs.progressType.downloadmp3;


					bpEvent.Downloaded				= fi.Length;
                    bpEvent.DownloadSize            = 0;
                    // Reports the path with a .mp3 extension, the name the file gets once
                    // OnFileRenamed sees it complete.
                    bpEvent.FullFilePath			= Path.ChangeExtension(e.FullPath,".mp3");

					bpEvent.TrackCount				= downloadsTotal;
					// Same formula as in OnFileRenamed. Because the count is only decremented on
					// completion, every progress event for one file carries the same track number.
					bpEvent.TrackNumber				= (downloadsTotal - downloadsPending)+1;
					bpEvent.ASIN					= currentDownloadASIN;
		
					if (buyProgressEvent!=null)
						buyProgressEvent(new object(),bpEvent);
				}
			}
			catch ( System.ArgumentNullException er1 )
			{
				Trace.TraceError("Error in monitoring file {0}, description {1}",strFile, er1.Message);

			}
			catch ( System.Security.SecurityException er1 )
			{
				Trace.TraceError("Error in monitoring file {0}, description {1}",strFile, er1.Message);
			}
			catch ( System.ArgumentException er1 )
			{
				Trace.TraceError("Error in monitoring file {0}, description {1}",strFile, er1.Message);
			}
			catch ( System.UnauthorizedAccessException er1 )
			{
				Trace.TraceError("Error in monitoring file {0}, description {1}",strFile, er1.Message);
			}
			catch ( System.IO.PathTooLongException er1 )
			{
				Trace.TraceError("Error in monitoring file {0}, description {1}",strFile, er1.Message);
			}
			catch ( System.NotSupportedException er1 )
			{
				Trace.TraceError("Error in monitoring file {0}, description {1}",strFile, er1.Message);
			}
		}
		#endregion OnFileChanged
        #endregion File watcher
        #endregion Private Menbers
    }

	#endregion Amazon Plugin 

}
