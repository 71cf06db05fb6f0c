/*
 * Outcomes after a license change; None is first, so it is 0.
 */
namespace ManagedInterfaces
{
    public enum ActionsAfterLicenseChange
    {
        None,
        Restart
    }
}
