// Host side of the media engine stand-in: lets a test, the example or a user play the machine
// (plug and unplug devices, feed samples and remote video) and read what the library sent to it.
// Everything the engine reports comes from these calls and from the library's own calls.
namespace Galdevia.ClientServices.Media
{
    public static partial class MediaHost
    {
    }
}
