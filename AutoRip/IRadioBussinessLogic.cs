/*
 * Contract for radio logic: it exposes the ripper dialog wrapper and data models, plays an item,
 * links a GUI list, and edits favorites by station ids, list position or list name.
 */
using System.Collections.Generic;
using ManagedInterfaces;

namespace AutoRip
{
    public interface IRadioBussinessLogic
    {
        IUnmanagedDialogWrapper getRipperDlgWrapper();
        IRadioDataModel DataModel { get; }
        IStationProposalsDataModel getStationsProposalDataModel();
        bool PlayItem(IRadioItem item);
        void SetItemsGUIListInterface(IRadioItemsGUIListInterface list);
        void AddFavoriteStations(List<int> stationIdList);
        void RemoveFavoriteStations(List<int> stationIdList);
        void MoveFavoriteStation(int index, int newIndex);
        void AddFavoriteList(string name);
        void DeleteFavoriteList(string listName);
        void RenameFavoriteList(string listName, string newName);
    }
}
