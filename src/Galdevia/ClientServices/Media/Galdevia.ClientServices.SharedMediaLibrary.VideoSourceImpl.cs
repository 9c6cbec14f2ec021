using System;

namespace Galdevia.ClientServices.Media
{
    public partial class VideoSourceImpl
    {
        public virtual bool setVideoSink(VideoSink pVideoSink) { throw new NotImplementedException(); }

        private void DisposeUnmanaged() { throw new NotImplementedException(); }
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

        /// <Summary>
        /// Class to implement simple video sinks
        /// </summary>
        private VideoSink               _videoSink      = null;

        /// <summary>
        /// VideoSink GCHandles 
        /// </summary>
        private System.Runtime.InteropServices.GCHandle    _VideoSinkHandle;
        private System.Runtime.InteropServices.GCHandle    _VideoSinkLocalHandle;

        /// <summary>
        /// Constructor for VideoSink (Sync)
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
    };
}
