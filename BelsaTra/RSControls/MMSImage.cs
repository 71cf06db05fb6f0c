using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace BelsaTra.RSControls
{
    // an image with several states, each a skin image (a GIF may be animated); shows the current one
    public class MMSImage : Image
    {
        private List<ImageInfo> images;
        public int CurrentState;

        public void InitImages(List<ImageInfo> images)
        {
            this.images = images;
            CurrentState = 0;
        }

        public void Update()
        {
            if (images == null || CurrentState >= images.Count)
            {
                Source = null;
                return;
            }
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = new MemoryStream(images[CurrentState].data);
            image.EndInit();
            Source = image;
        }
    }
}
