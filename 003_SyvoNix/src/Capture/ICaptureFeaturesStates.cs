namespace Capture
{
    public interface ICaptureFeaturesStates
    {
    }
}
