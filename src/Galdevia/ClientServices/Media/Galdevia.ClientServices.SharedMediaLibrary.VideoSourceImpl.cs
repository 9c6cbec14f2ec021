using System;

namespace Galdevia.ClientServices.Media
{
    public partial class VideoSourceImpl
    {
        /// <summary>
        /// Leaves the native source unset; a derived source sets it itself.
        /// </summary>
        protected VideoSourceImpl()
        {
        }

        /// <summary>
        /// Creates the source around a native video source.
        /// </summary>
        internal unsafe VideoSourceImpl(clientsdk.media.IVideoSource* pVideoSource)
        {
            _videoSource = pVideoSource;
        }

        /// <summary>
        /// Sets the sink that receives this source's frames, replacing the previous one; null
        /// detaches it. Fails while there is no native source.
        /// </summary>
        public virtual unsafe bool setVideoSink(VideoSink pVideoSink)
        {
            if (_videoSource == null)
                return false;

            if (pVideoSink == null)
                NativeMethods.VideoSourceSetSink(_videoSource, IntPtr.Zero, IntPtr.Zero);
            else
                new VideoSinkHandler(pVideoSink).register(_videoSource);
            return true;
        }

        /// <summary>
        /// Detaches the sink and lets go of the native source.
        /// </summary>
        private unsafe void DisposeUnmanaged()
        {
            setVideoSink(null);
            _videoSource = null;
        }
    }

    /// <summary>
    /// Forwards video frames to a video sink.
    /// </summary>
    unsafe class VideoSinkHandler
    {
        /// <summary>
        /// Delagate declarations required for implicit marshaling
        /// </summary>
        /// <param name="pVideoFrame"></param>
        private unsafe delegate void HandleVideoFrameDelegate(clientsdk.media.IVideoFrame* pVideoFrame);

        /// <summary>
        /// Delagate declarations required for implicit marshaling
        /// </summary>
        private delegate void ReleaseDelegate();

        /// <summary>
        /// Sink the frames are forwarded to
        /// </summary>
        private VideoSink               _videoSink      = null;

        /// <summary>
        /// VideoSink GCHandles 
        /// </summary>
        private System.Runtime.InteropServices.GCHandle    _VideoSinkHandle;
        private System.Runtime.InteropServices.GCHandle    _handlerHandle;

        /// <summary>
        /// Delegates whose function pointers the native source holds
        /// </summary>
        private HandleVideoFrameDelegate _handleVideoFrameDelegate;
        private ReleaseDelegate          _releaseDelegate;

        /// <summary>
        /// Constructor: frames will be forwarded to videoSink
        /// </summary>
        /// <param name="videoSink"></param>
        public VideoSinkHandler(VideoSink videoSink)
        {
           _videoSink = videoSink;
        }

        /// <summary>
        /// Function to handle video frame callback deriven by media engine
        /// </summary>
        /// <param name="pVideoFrame"></param>
        public unsafe void handleVideoFrame(clientsdk.media.IVideoFrame* pVideoFrame)
        {      
           // The field is read once, so the null check and the call use the same sink even if the
           // field changes meanwhile.
           VideoSink videoSink = _videoSink;

           if (videoSink != null)
               videoSink.handleVideoFrame(pVideoFrame);
        }

        /// <summary>
        /// Registers this handler's functions with the native source. The GCHandles keep the
        /// handler, its delegates and its sink alive until the source releases it.
        /// </summary>
        /// <param name="pVideoSource"></param>
        public unsafe void register(clientsdk.media.IVideoSource* pVideoSource)
        {
           _handleVideoFrameDelegate = handleVideoFrame;
           _releaseDelegate = release;
           _VideoSinkHandle = System.Runtime.InteropServices.GCHandle.Alloc(_videoSink);
           _handlerHandle = System.Runtime.InteropServices.GCHandle.Alloc(this);
           NativeMethods.VideoSourceSetSink(pVideoSource,
               System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_handleVideoFrameDelegate),
               System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_releaseDelegate));
        }

        /// <summary>
        /// Called by the native source when this sink is detached or replaced.
        /// </summary>
        private void release()
        {
           _VideoSinkHandle.Free();
           _handlerHandle.Free();
        }
    };
}
