/*
 * State the radio view binds to: the observable radio item list, limit type and value choices with
 * their selected indexes, and ripping, timer, genre and favorite button states and enable flags.
 * It also holds social radio visibility and up to three link names and URLs, status counters, and
 * favorite lists with the current one. Lists are exposed read-only where only getters are
 * declared, while button states marked set-only can be pushed but not read back.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using ManagedInterfaces;

namespace AutoRip
{
    public interface IRadioDataModel
    {
        bool IsNormalView { get; set; }
        ObservableCollection<IRadioItem> RadioItems { get; }
        /// <summary>
        /// Display strings for limit choices, each paired with the selected index that follows.
        /// </summary>
        List<string> LimitTypesDisplayList { get; }
        int LimitTypeIndex { get; }
        List<string> LimitValuesDisplayList { get; }
        int LimitValueIndex { get; }
        EnumRippingButtonState RippingButtonState { get; set; }
        bool IsRippingButtonEnabled { get; set; }
        /// <summary>
        /// Write-only, so callers can set the timer button state but not query it.
        /// </summary>
        EnumOpenRecordingTimerButtonState OpenRecordingTimerButtonState { set; }
        string GenreMenuButtonCaption { get; set; }
        bool IsGenreMenuButtonEnabled { get; set; }
        bool IsAddFavoritesButtonEnabled { get; set; }
        bool IsDeleteFavoritesButtonEnabled { get; set; }
        bool IsSocialRadiosVisible { get; set; }
        bool IsSocialRadiosEnabled { get; set; }
        bool IsSocialRadiosChecked { get; set; }
        List<ISocialRadioLink> SocialRadioLinks { get; set; }
        /// <summary>
        /// Three fixed name and URL slots for social radio links, separate from the
        /// SocialRadioLinks list.
        /// </summary>
        string SocialRadioName1 { get; }
        string SocialRadioName2 { get; }
        string SocialRadioName3 { get; }
        string SocialRadioUrl1 { get; }
        string SocialRadioUrl2 { get; }
        string SocialRadioUrl3 { get; }
        bool IsManualRipButtonEnabled { get; set; }
        EnumManualRipButtonState ManualRipButtonState { set; }
        bool IsManualRipMenuEnabled { get; set; }
        IRadioCountersDataModel StatusCounters { get; }
        bool IsFavoriteButtonVisible { get; set; }
        ObservableCollection<FavoriteListInterface> Favorites { get; }
        FavoriteListInterface CurrentFavoriteList { get; set; }
        /// <summary>
        /// Returns the favorite lists the given predicate accepts.
        /// </summary>
        List<FavoriteListInterface> GetFavoriteLists(Predicate<FavoriteListInterface> filter);
    }
}
