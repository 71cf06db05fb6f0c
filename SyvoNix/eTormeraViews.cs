namespace SyvoNix
{
    // the program's editions; the values are the ones kept in the registry
    public enum eTormeraViews
    {
        eTormeraViewNone = 0,
        eTormeraViewPower = 1,
        eTormeraViewLight = 2,
        eTormeraViewPlatinum = 3,
        eTormeraViewOne = 4,
        eTormeraViewPlatinumOEM = 5
    }
}
