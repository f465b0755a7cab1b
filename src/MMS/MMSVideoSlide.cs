/*
 * A slide type that adds nothing to MMSSlide's own members.
 */
namespace LorleDor.MMS {
    internal class MMSVideoSlide : MMSSlide {
    }
}
