using System;
using System.Threading;
using Galdevia.ClientServices.Media;
using clientsdk.media;

namespace Galdevia.ClientServices.Media
{
    /// <summary>
    /// This class represents an event that contains information about a frame size change.
    /// </summary>
    public class FrameSizeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the FrameSizeChangedEventArgs class with specific frame width and height.
        /// </summary>
        /// <param name="frameWidth"> The new frame width </param>
        /// <param name="frameHeight"> The new frame height </param>
        public FrameSizeChangedEventArgs(int frameWidth, int frameHeight)
        {
            // Width and height are stored as given, with no range check, so zero or negative sizes
            // pass through.
            m_nFrameWidth = frameWidth;
            m_nFrameHeight = frameHeight;
        }

        /// <summary>
        /// Gets the new frame width.
        /// </summary> 
        public int FrameWidth
        {
            get { return m_nFrameWidth; }
        }

        /// <summary>
        /// Gets the new frame height.
        /// </summary> 
        public int FrameHeight
        {
            get { return m_nFrameHeight; }
        }

        #region Fields
        private Int32 m_nFrameWidth;
        private Int32 m_nFrameHeight;
        #endregion Fields
    }

    /// <summary>
    /// Single track video renderer
    /// </summary>
    public partial class VideoRenderer2 : System.Windows.Interop.D3DImage, VideoSink, IDisposable
    {
		#region Fields
        /// <summary>
        /// Guards m_pD3DRenderer and m_isRendererFinalized. Frame state has its own m_frameMutex.
        /// </summary>
        private Mutex m_renderMutex;
        private unsafe CD3D11Renderer* m_pD3DRenderer;
        private bool m_isRendererFinalized;
        private Mutex m_frameMutex;
        private bool m_bProcessingFrame;
        private unsafe IVideoFrame* m_pVideoFrame;
        private Action<VideoRenderer2> m_dProcessFrame;
        private Int32 m_width;
        private Int32 m_height;
        private Int32 m_initializeAttempts;
        private Int64 m_stopInitializeTimestampMS;
        #endregion Fields

        #region Members

        #region Public
        #region Lifecycle methods

        /// <summary>
        /// Constructor
        /// </summary>
        public unsafe VideoRenderer2()
        {
            m_renderMutex = new Mutex();
            m_pD3DRenderer = null;
            m_isRendererFinalized = false;

			m_frameMutex = new Mutex();
            m_bProcessingFrame = false;
            m_pVideoFrame = null;
            m_width = 0;
            m_height = 0;
            m_initializeAttempts = 0;
            m_stopInitializeTimestampMS = 0;

            // The static callback is bound once here and kept for the object's lifetime.
            m_dProcessFrame = processFrameCallback;

            // D3DImage raises this when the front buffer is lost or restored.
            IsFrontBufferAvailableChanged += onIsFrontBufferAvailableChanged;
        }
        #endregion Lifecycle methods

        #region Event methods

        /// <summary>
        /// Occurs when the frame size changes.
        /// </summary>
        public event EventHandler<FrameSizeChangedEventArgs> FrameSizeChanged;

        protected void raise_FrameSizeChanged(object sender, FrameSizeChangedEventArgs e)
        {
            if (null != FrameSizeChanged)
                FrameSizeChanged(sender, e);
        }

        /// <summary>
        /// Raises FrameSizeChanged with this renderer as sender, whoever makes the call.
        /// </summary>
        public void frameSizeChangedEvent(FrameSizeChangedEventArgs args)
        {
            raise_FrameSizeChanged(this, args);
        }
        public unsafe void handleVideoFrame(IVideoFrame* pVideoFrame) { throw new NotImplementedException(); }
        private void processFrame() { throw new NotImplementedException(); }
        private void onIsFrontBufferAvailableChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e) { throw new NotImplementedException(); }
        public void shutdown() { throw new NotImplementedException(); }
        #endregion Event methods
        #endregion Public


        #region Private

        private unsafe void resetRenderer()
        {
            m_renderMutex.WaitOne();
            try
            {
                // Release happens only if the renderer is not finalized, the pointer is set and
                // the front buffer is available. Otherwise the call does nothing.
                if (!m_isRendererFinalized && 
                    null != m_pD3DRenderer && 
                    IsFrontBufferAvailable)
           {
                    NativeMethods.D3D11RendererRelease(m_pD3DRenderer);
           }
            }
            finally
            {
                // Released in finally so a throwing native release cannot leave the render mutex
                // held.
                m_renderMutex.ReleaseMutex();
            }
            // Keeps this object reachable until the native release returns, so the finalizer
            // cannot run shutdown while m_pD3DRenderer is in use.
            GC.KeepAlive(this);
        }

        private delegate void ProcessFrameDelegate(VideoRenderer2 state);

        /// <summary>
        /// Static so the stored delegate holds no target of its own. The renderer arrives as the
        /// argument.
        /// </summary>
        private static void processFrameCallback(VideoRenderer2 state)
        {
            state.processFrame();
        }

        ~VideoRenderer2()
        {
            shutdownMethod();
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(System.Boolean disposing)
        {
            // Both branches run shutdown, so disposal and finalization free the native renderer
            // the same way.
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
            System.GC.SuppressFinalize(this);
        }

        void shutdownMethod() {
            shutdown();
        }
        #endregion Private

        #endregion Members
    }
}
