/* Stand-in for the Win32 WinINet function DeleteUrlCacheEntry that the store plug-in's browser form
 * calls before each page. There is no Internet Explorer cache here: nothing is cached, so no entry
 * is found (FALSE). Built into libwininet.dll.so beside the program by Tormera.csproj. */
long DeleteUrlCacheEntry(const char *url)
{
    (void)url;
    return 0;
}
