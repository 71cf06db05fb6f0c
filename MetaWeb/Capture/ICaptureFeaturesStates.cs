/*
 * Empty interface passed to IManagedMetaWebWrapper.SetCaptureFeaturesStates as its only argument.
 */
namespace MetaWeb.Capture
{
    public interface ICaptureFeaturesStates
    {
    }
}
