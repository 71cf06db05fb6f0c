/*
 * Empty interface passed through setPostProcessing and returned by getPostProcessing.
 */
namespace PostProcessing
{
    public interface IPostProcessing
    {
    }
}
