/*
 * Forwards stop and page requests for stations to process-wide singletons. Rip and play stops go
 * to the ripper thread manager, and a station page is opened only for a non-null item whose server
 * id the server map knows. The constructor publishes itself as the static instance, and teardown
 * clears that instance only if it still points here.
 */
using AutoRip;

internal partial class CServerInfoOperationManager
{
	public static CServerInfoOperationManager theInstance;

	private RadioDataModel radioDataModel;

	private unsafe CTrackNameParser* m_pParserTrackName;

	private unsafe CTrackNameParser* m_pParserForFarEastStations;

	public CServerInfoOperationManager(RadioDataModel dataModel)
	{
		radioDataModel = dataModel;
		theInstance = this;
	}

	public unsafe void StopServerRip(int serverId, eServerStopCode eStopCode)
	{
		CRipperThreadManager.GetInstance()->StopRip(serverId, (int)eStopCode);
	}

	public unsafe void OpenWebPage(CRippingListItem* item)
	{
		OpenStationPage(item, "web");
	}

	public unsafe void OpenSimilarArtist(CRippingListItem* item)
	{
		OpenStationPage(item, "similar");
	}

	private unsafe void OpenStationPage(CRippingListItem* item, string page)
	{
		if (null != item && null != CServerMap.GetInstance()->GetServerInfoById(item->serverId, true))
		{
			System.Diagnostics.Process.Start(string.Format("https://www.tormera.com/radio/{0}/{1}", item->serverId, page));
		}
	}

	public unsafe void StopServerPlay(int serverId)
	{
		CRipperThreadManager.GetInstance()->StopPlay(serverId);
	}

	public void DestroyServerInfoOperationManager()
	{
		if (theInstance == this)
		{
			theInstance = null;
		}
	}

	/// <summary>
	/// Each id is stopped in index order with the same stop code, and an empty list stops nothing.
	/// </summary>
	public unsafe void StopServerListRip(ServerList* serverList, eServerStopCode eStopCode)
	{
		for (int i = 0; i < serverList->nCount; ++i)
		{
			int serverId = *serverList->GetAt(i);
			this.StopServerRip(serverId, eStopCode);
		}
	}
}
