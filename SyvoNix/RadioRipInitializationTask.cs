/*
 * A Task subclass that only stores the unmanaged wrapper pointer and the country code given to its
 * constructor.
 */
using Utils;

namespace SyvoNix
{
    internal class RadioRipInitializationTask : Task
    {
        unsafe IRadioRipWrapper* m_pRadioRipWrapper;

        string m_countryCode;

        public unsafe RadioRipInitializationTask(IRadioRipWrapper* pRadioRipWrapper, string countryCode)
        {
            m_pRadioRipWrapper = pRadioRipWrapper;
            m_countryCode = countryCode;
        }
    }
}
