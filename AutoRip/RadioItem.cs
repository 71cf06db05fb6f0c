/*
 * Holds the display state of one entry in the recording list and keeps a raw pointer to its native
 * ripping list item. Station name, track, country, bitrate, stream type, time, favourite and
 * playing flags are bindable properties. Their setters call BindableObject.Notify only when the
 * value really changes, so writing the same value again does not make bindings refresh. The logo
 * is built on first read and then cached. The album cover is decoded from its file each time
 * AlbumCoverFile changes. Computed values such as HasSongHistory are refreshed only when one of
 * the Update methods raises their names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace AutoRip
{
	internal partial class RadioItem : ManagedInterfaces.BindableObject, IRadioItem
	{
		private unsafe global::CRippingListItem* rippingListItem;
		private int serverID;
		private int iconIndexStationType;
		private bool isDownloading;
		private RecordingStateType recordingState;
		private ImageSource bitmapLogo;
		private string serverDisplayName;
		private string trackDisplayName;
		private string countryCode;
		private string rippBitrate;
		private string streamType;
		private string time;
		private bool isFavoredStation;
		private bool isPlayingStation;
		private bool isRadioRipTrack;
		private ImageSource albumCover;
		private string albumCoverFile;
		private List<string> songHistoryList;
		private int cutQualityPercentage;
		private bool firstTimeAskingForLogo;

		/// <summary>
		/// Plain property with no change notification, unlike most others here, so bindings will
		/// not see later writes to it.
		/// </summary>
		public bool IsRadioRipTrack
		{
			get { return isRadioRipTrack; }
			set { isRadioRipTrack = value; }
		}

		public unsafe RadioItem(global::CRippingListItem* item)
		{
			rippingListItem = item;
			serverID = item->serverId;
			songHistoryList = new List<string>();
			firstTimeAskingForLogo = true;
		}

		public List<string> SongHistory
		{
			get { return songHistoryList; }
		}

		public static string LogosFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BelsaTra", "StationLogos");

		// the station's logo file, looked for once
		private ImageSource InitBitmapLogo()
		{
			string logoFile = Path.Combine(LogosFolder, serverID + ".png");
			if (!firstTimeAskingForLogo || !File.Exists(logoFile))
			{
				return null;
			}
			firstTimeAskingForLogo = false;
			return new BitmapImage(new Uri(logoFile));
		}

		public unsafe void UpdateBitrate()
		{
			CServerInfo* server = CServerMap.GetInstance()->GetServerInfoById(serverID, true);
			if (server != null)
			{
				RippBitrate = server->bitrate + " kbps";
			}
		}

		public unsafe global::CRippingListItem* GetRippingListItem()
		{
			return rippingListItem;
		}

		/// <summary>
		/// Like IsRadioRipTrack, this property raises no notification when it changes.
		/// </summary>
		public virtual int ServerID
		{
			get { return serverID; }
			set { serverID = value; }
		}

		public virtual int IconIndexStationType
		{
			get { return iconIndexStationType; }
			set
			{
				if (iconIndexStationType != value)
				{
					iconIndexStationType = value;
					base.Notify("IconIndexStationType");
				}
			}
		}

		public virtual bool IsDownloading
		{
			get { return isDownloading; }
			set
			{
				if (isDownloading != value)
				{
					isDownloading = value;
					base.Notify("IsDownloading");
				}
			}
		}

		public virtual RecordingStateType RecordingState
		{
			set
			{
				if (recordingState != value)
				{
					recordingState = value;
					base.Notify("RecordingState");
				}
			}
		}

		public virtual ImageSource BitmapLogo
		{
			get
			{
				// The cast to object makes this a plain reference check. If InitBitmapLogo returns
				// null, the field stays null and the next read calls it again.
				if (null == (object)bitmapLogo)
				{
					bitmapLogo = InitBitmapLogo();
				}
				return bitmapLogo;
			}
		}

		public virtual string ServerDisplayName
		{
			get { return serverDisplayName; }
			set
			{
				if (serverDisplayName != value)
				{
					serverDisplayName = value;
					base.Notify("ServerDisplayName");
				}
			}
		}

		public virtual string TrackDisplayName
		{
			get { return trackDisplayName; }
			set
			{
				if (trackDisplayName != value)
				{
					trackDisplayName = value;
					base.Notify("TrackDisplayName");
				}
			}
		}

		public virtual string CountryCode
		{
			get { return countryCode; }
			set
			{
				if (countryCode != value)
				{
					countryCode = value;
					base.Notify("CountryCode");
				}
			}
		}

		public virtual string RippBitrate
		{
			get { return rippBitrate; }
			set
			{
				if (rippBitrate != value)
				{
					rippBitrate = value;
					base.Notify("RippBitrate");
				}
			}
		}

		public virtual string StreamType
		{
			get { return streamType; }
			set
			{
				if (streamType != value)
				{
					streamType = value;
					base.Notify("StreamType");
				}
			}
		}

		public virtual string Time
		{
			get { return time; }
			set
			{
				if (time != value)
				{
					time = value;
					base.Notify("Time");
				}
			}
		}

		public virtual bool IsFavoredStation
		{
			get { return isFavoredStation; }
			set
			{
				if (isFavoredStation != value)
				{
					isFavoredStation = value;
					base.Notify("IsFavoredStation");
				}
			}
		}

		public virtual bool IsPlaying
		{
			get { return isPlayingStation; }
			set
			{
				if (isPlayingStation != value)
				{
					isPlayingStation = value;
					base.Notify("IsPlaying");
				}
			}
		}

		/// <summary>
		/// Always false for this type; because the property is virtual, a derived item can give its
		/// own answer.
		/// </summary>
		public virtual bool CanStartPlay
		{
			get { return false; }
		}

		public virtual string DisplayName
		{
			get { return ServerDisplayName; }
		}

		public virtual ImageSource AlbumCover
		{
			get { return albumCover; }
		}

		public virtual string AlbumCoverFile
		{
			get { return albumCoverFile; }
			set
			{
				if (albumCoverFile != value)
				{
					albumCoverFile = value;
					// The cover file is read and decoded right here, on the thread that sets the
					// path, and only AlbumCover is announced, not AlbumCoverFile.
					albumCover = LoadCover();
					base.Notify("AlbumCover");
				}
			}
		}

		public virtual bool HasSongHistory
		{
			get { return SongHistory.Count > 0; }
		}

		public virtual int CutQualityPercentage
		{
			get { return cutQualityPercentage; }
		}

		/// <summary>
		/// HasSongHistory and SongHistory raise no events of their own, so call this after the
		/// history changes to make bindings read both again.
		/// </summary>
		public void UpdateSongHistoryProperty()
		{
			base.Notify("SongHistory");
			base.Notify("HasSongHistory");
		}

		/// <summary>
		/// Bindings then read BitmapLogo again, but the image is rebuilt only if the cached field
		/// is still null.
		/// </summary>
		public void UpdateLogoBitmapProperty()
		{
			base.Notify("BitmapLogo");
		}

		protected ImageSource LoadCover()
		{
			BitmapImage img;
			FileStream fs = null;
			byte[] recvBuff = null;
			img = null;
			// A null or empty path means no cover, so AlbumCover becomes null.
			if (string.IsNullOrEmpty(albumCoverFile))
			{
				return null;
			}
			// Any failure to read or decode the file, such as a missing or locked file or data that
			// is not a supported image, is swallowed and yields null, so the item simply shows no cover.
			try
			{
				// The whole file is copied into memory and the file stream is closed before decoding,
				// so the image does not hold the file open.
				fs = File.Open(albumCoverFile, FileMode.Open, FileAccess.Read, FileShare.Read);
				// Convert.ToInt32 throws OverflowException for a file longer than int.MaxValue bytes.
				int recvLen = Convert.ToInt32(fs.Length);
				recvBuff = new byte[recvLen];
				fs.Read(recvBuff, 0, recvLen);
				fs.Close();
				img = new BitmapImage();
				img.BeginInit();
				img.StreamSource = new MemoryStream(recvBuff);
				img.EndInit();
				return img;
			}
			catch (InvalidOperationException)
			{
			}
			catch (Exception)
			{
			}
			return null;
		}
	}
}
