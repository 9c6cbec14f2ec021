/*
 * Hands out one shared provider, created lazily by instance(), whose overloads each build a fresh
 * MediaServicesInstance from an audio and a video configuration, with or without a dispatcher.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ServiceProcess;

namespace Galdevia.ClientServices.Media
{
    /// <summary>
    /// Use this class to interact with a media services
    /// </summary>
    public class MediaServicesProvider
    {
        #region Constructors
        /// <summary>
        /// Private, so instance() is the only way to obtain a provider.
        /// </summary>
        private MediaServicesProvider()
        {
        }
        #endregion Constructors

        #region Members

        #region Public

        #region Lifecycle
        /// <summary>
        /// Returns the single instance of the provider.
        /// </summary>
        public static MediaServicesProvider instance()
        {
            if (myInstance == null)
            {
                // Created only on the first call; every later call returns this same object.
                myInstance = new MediaServicesProvider();
            }
            return myInstance;
        }
        #endregion Lifecycle

        #region Service Methods

        /// <summary>
        /// Return a new instance of the service
        /// </summary>
        public MediaServicesInstance newProviderInstance(VoIPConfigurationAudio voIPAudioConfig, VoIPConfigurationVideo voIPVideoConfig)
        {
            // Same as the three-argument overload with the dispatcher passed as null.
            return new MediaServicesInstance(voIPAudioConfig, voIPVideoConfig, null);
        }

        public MediaServicesInstance newProviderInstance(VoIPConfigurationAudio voIPAudioConfig, VoIPConfigurationVideo voIPVideoConfig, Dispatcher dispatcher)
        {
            return new MediaServicesInstance(voIPAudioConfig, voIPVideoConfig, dispatcher);
        }
        #endregion Service Methods

        #endregion Public

        #region Private

        /// <summary>
        /// Stays null until instance() first runs, and nothing in this class clears it afterwards.
        /// </summary>
        static private MediaServicesProvider myInstance = null;

        #endregion Private

        #endregion Members
    }
}
