/*
 * A file name with tag fields for artist, title, album, genre, track number and year, plus a
 * tagged flag.
 */
namespace MetaWeb
{
    public class MWFileInfo
    {
        public string fileName;
        public bool isTagged;
        public string tag_artist;
        public string tag_title;
        public string tag_album;
        public string tag_genre;
        public int tag_trackNumber;
        public int tag_year;
    }
}
