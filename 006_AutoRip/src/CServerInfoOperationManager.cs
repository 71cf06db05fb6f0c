using AutoRip;

internal partial class CServerInfoOperationManager
{
	public static CServerInfoOperationManager theInstance;

	private RadioDataModel radioDataModel;

	private unsafe CTrackNameParser* m_pParserTrackName;

	private unsafe CTrackNameParser* m_pParserForFarEastStations;

	public unsafe void StopServerListRip(ServerList* serverList, eServerStopCode eStopCode)
	{
		for (int i = 0; i < serverList->nCount; ++i)
		{
			int serverId = *serverList->GetAt(i);
			this.StopServerRip(serverId, eStopCode);
		}
	}
}
