using System;
using clientsdk.media;
using System.Windows.Threading;

namespace Galdevia.ClientServices.Media
{
    public partial class VideoSinkImpl : VideoSink, IDisposable
    {
        #region Fields
        private unsafe IVideoSink* _videoSink;
        #endregion Fields

        #region Members

        /// <summary>
        /// Creates the sink around a native video sink.
        /// </summary>
        internal unsafe VideoSinkImpl(IVideoSink* pVideoSink)
        {
            _videoSink = pVideoSink;
        }

        /// <summary>
        /// Passes the frame to the native sink; after shutdown frames are dropped.
        /// </summary>
        public unsafe void handleVideoFrame(IVideoFrame* pVideoFrame)
        {
            IVideoSink* pVideoSink = _videoSink;

            if (pVideoSink != null)
                NativeMethods.VideoSinkHandleFrame(pVideoSink, pVideoFrame);
        }

        /// <summary>
        /// Lets go of the native sink; later calls do nothing.
        /// </summary>
        public unsafe void shutdown()
        {
            _videoSink = null;
        }

        #region Private

        ~VideoSinkImpl()
        {
            shutdownMethod();
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(System.Boolean disposing)
        {
            // Both paths call shutdown, so Dispose and the finalizer release the sink the same
            // way.
            if (disposing)
            {
                shutdownMethod();
            }
            else
            {
                shutdownMethod();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Keeps the finalizer from calling shutdown a second time once Dispose has run.
            System.GC.SuppressFinalize(this);
        }

        void shutdownMethod() {
            shutdown();
        }
        #endregion Private

        #endregion Members
    }
}
