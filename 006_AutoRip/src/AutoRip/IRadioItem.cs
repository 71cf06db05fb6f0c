using System.Windows.Media;

namespace AutoRip
{
    public interface IRadioItem
    {
        int ServerID { get; set; }
        int IconIndexStationType { get; set; }
        bool IsDownloading { get; set; }
        RecordingStateType RecordingState { set; }
        ImageSource BitmapLogo { get; }
        string ServerDisplayName { get; set; }
        string TrackDisplayName { get; set; }
        string CountryCode { get; set; }
        string RippBitrate { get; set; }
        string StreamType { get; set; }
        string Time { get; set; }
        bool IsFavoredStation { get; set; }
        bool IsPlaying { get; set; }
        bool CanStartPlay { get; }
        string DisplayName { get; }
        ImageSource AlbumCover { get; }
        string AlbumCoverFile { get; set; }
        bool HasSongHistory { get; }
        int CutQualityPercentage { get; }
    }
}
