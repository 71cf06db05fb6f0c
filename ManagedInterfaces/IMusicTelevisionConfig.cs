/*
 * Configuration with a user folder path, the current country and a string-to-string country list
 * that SortedList keeps ordered by key.
 */
using System.Collections.Generic;

namespace ManagedInterfaces
{
    public interface IMusicTelevisionConfig
    {
        string MusicTelevisionUserFolderPath { get; set; }
        string CurrentCountry { get; set; }
        SortedList<string, string> CountryDictionary { get; set; }
    }
}
