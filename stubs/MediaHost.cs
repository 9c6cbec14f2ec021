// Host side of the media engine stand-in: lets a test, the example or a user play the machine
// (plug and unplug devices, feed samples and remote video) and read what the library sent to it.
// Everything the engine reports comes from these calls and from the library's own calls.
using System.Linq;

namespace Galdevia.ClientServices.Media
{
    public static unsafe partial class MediaHost
    {
        /// <summary>
        /// The most recently created engine that still exists.
        /// </summary>
        internal static MediaEngine NewestEngine => MediaEngine.All.Last();

        /// <summary>
        /// A copy of the audio configuration the newest engine applied.
        /// </summary>
        public static CAudioConfig AudioConfiguration => *NewestEngine.AudioConfig;

        /// <summary>
        /// A copy of the video configuration the newest engine applied.
        /// </summary>
        public static CVideoConfig VideoConfiguration => *NewestEngine.VideoConfig;

        /// <summary>
        /// The codec ids in the newest engine's audio configuration.
        /// </summary>
        public static int[] AudioCodecs
        {
            get
            {
                int* vector = (int*)&NewestEngine.AudioConfig->capabilities.codecs;
                var codecs = new int[(vector[1] - vector[0]) / 4];
                for (int i = 0; i < codecs.Length; i++)
                {
                    codecs[i] = ((int*)vector[0])[i];
                }
                return codecs;
            }
        }

        /// <summary>
        /// Where the newest engine sends VMon: null address and port 0 while it is off.
        /// </summary>
        public static string VmonAddress => NewestEngine.VmonAddress;

        public static int VmonPort => NewestEngine.VmonPort;

        public static bool EngineRunning => NewestEngine.Running;

        public static bool ApplicationInBackground => NewestEngine.ApplicationInBackground;
    }
}
