/*
 * Holds one skin image's raw bytes and whether it is animated.
 */
namespace BelsaTra.RSControls
{
    public class ImageInfo
    {
        public bool animated;
        public byte[] data;
    }
}
