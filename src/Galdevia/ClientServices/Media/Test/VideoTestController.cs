using System;
using clientsdk.media;

namespace Galdevia.ClientServices.Media.Test
{
    public class VideoTestController : IDisposable
    {
        #region Fields

        VideoRenderer2 m_renderer;
        unsafe IVideoFrame* m_yuvFrame;

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// Constructor - sets up the test controller
        /// </summary>
        /// <param name="renderer">The remote video renderer</param>
        public unsafe VideoTestController(VideoRenderer2 renderer)
        {
            m_renderer = renderer;
            m_yuvFrame = NativeMethods.CreateVideoFrame(640, 480);
        }

        /// <summary>
        /// Public method to render the frame to the configured renderer.
        /// </summary>
        public unsafe void RenderFrame()
        {
            // Passes the held frame pointer to the renderer. The controller does no rendering of
            // its own.
            m_renderer.handleVideoFrame(m_yuvFrame);
        }
        #endregion Public Methods

        #region Order of Destruction Methods

        /// <summary>
        /// Releases m_yuvFrame once (a renderer still holding it keeps its own reference). The
        /// renderer passed to the constructor is not disposed.
        /// </summary>
        protected virtual unsafe void Dispose(System.Boolean disposing)
        {
            if (null != m_yuvFrame)
            {
                NativeMethods.VideoFrameRelease(m_yuvFrame);
                m_yuvFrame = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion Order of Destruction Methods
    }
}
