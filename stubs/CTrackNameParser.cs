// Stand-in for the native track-name parser (CTrackNameParser) of the artist browser and the
// radio ripper. Nothing in the program calls a member of it: it is only created and released.
internal struct CTrackNameParser
{
    public int reserved;
}
