/*
 * Slide variant that holds one System.Drawing Image, stored and returned unchanged.
 */
using System.Drawing;

namespace LorleDor.MMS
{
    class MMSPictureSlide : MMSSlide
    {
        Image _slideImage;

        public Image SlideImage
        {
            get { return _slideImage; }
            set { _slideImage = value; }
        }
    }
}
