using AutoRip;

namespace Tormera.Tests.AutoRip
{
    // a row of the radio list, as the native list bridge sees it
    class Station : IRadioItem
    {
        public int ServerID { get; set; }
        public bool IsFavoredStation { get; set; }
    }
}
