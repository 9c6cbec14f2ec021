using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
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
        private const Int32 MaxInitializeAttempts = 3;
        private const Int64 InitializeRetryDelayMS = 5000;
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
            EventHandler<FrameSizeChangedEventArgs> handler = FrameSizeChanged;
            if (null != handler)
                handler(sender, e);
        }

        /// <summary>
        /// Raises FrameSizeChanged with this renderer as sender, whoever makes the call.
        /// </summary>
        public void frameSizeChangedEvent(FrameSizeChangedEventArgs args)
        {
            raise_FrameSizeChanged(this, args);
        }

        /// <summary>
        /// Keeps the newest frame, releasing the one it replaces, and asks the dispatcher to draw
        /// it unless a drawing is already pending. Frames after shutdown are not kept.
        /// </summary>
        public unsafe void handleVideoFrame(IVideoFrame* pVideoFrame)
        {
            IVideoFrame* pReplaced = null;
            bool post = false;
            m_frameMutex.WaitOne();
            if (!m_isRendererFinalized)
            {
                NativeMethods.VideoFrameAddRef(pVideoFrame);
                pReplaced = m_pVideoFrame;
                m_pVideoFrame = pVideoFrame;
                post = !m_bProcessingFrame;
                m_bProcessingFrame = true;
            }
            m_frameMutex.ReleaseMutex();

            if (null != pReplaced)
                NativeMethods.VideoFrameRelease(pReplaced);
            if (post)
                Dispatcher.BeginInvoke(DispatcherPriority.Render, m_dProcessFrame, this);
        }

        /// <summary>
        /// Runs on the dispatcher: draws the kept frame into the back buffer, creating the native
        /// renderer on first use, and raises FrameSizeChanged when the size changes.
        /// </summary>
        private unsafe void processFrame()
        {
            m_frameMutex.WaitOne();
            IVideoFrame* pFrame = m_pVideoFrame;
            if (null != pFrame)
                NativeMethods.VideoFrameAddRef(pFrame);
            m_bProcessingFrame = false;
            m_frameMutex.ReleaseMutex();
            if (null == pFrame)
                return;

            int width = 0, height = 0;
            m_renderMutex.WaitOne();
            try
            {
                if (!m_isRendererFinalized && IsFrontBufferAvailable && initializeRenderer())
                {
                    IntPtr surface = (IntPtr)NativeMethods.D3D11RendererRender(m_pD3DRenderer, pFrame, &width, &height);
                    Lock();
                    SetBackBuffer(D3DResourceType.IDirect3DSurface9, surface);
                    AddDirtyRect(new Int32Rect(0, 0, width, height));
                    Unlock();
                }
            }
            finally
            {
                m_renderMutex.ReleaseMutex();
                NativeMethods.VideoFrameRelease(pFrame);
            }
            GC.KeepAlive(this);

            if (0 != width && (width != m_width || height != m_height))
            {
                m_width = width;
                m_height = height;
                frameSizeChangedEvent(new FrameSizeChangedEventArgs(width, height));
            }
        }

        /// <summary>
        /// When the front buffer comes back, the renderer's resources belong to the lost device:
        /// they are released (or creation, if it kept failing, is tried again at once) and the
        /// kept frame is drawn again. While it is gone, WPF holds no back buffer.
        /// </summary>
        private void onIsFrontBufferAvailableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsFrontBufferAvailable)
                return;
            resetRenderer();
            m_initializeAttempts = 0;
            processFrame();
        }

        /// <summary>
        /// Releases the kept frame and, once, the native renderer; later frames are not kept.
        /// </summary>
        public unsafe void shutdown()
        {
            m_renderMutex.WaitOne();
            m_frameMutex.WaitOne();
            IVideoFrame* pFrame = m_pVideoFrame;
            m_pVideoFrame = null;
            m_isRendererFinalized = true;
            m_frameMutex.ReleaseMutex();
            if (null != m_pD3DRenderer)
            {
                NativeMethods.D3D11RendererDelete(m_pD3DRenderer);
                m_pD3DRenderer = null;
            }
            m_renderMutex.ReleaseMutex();

            if (null != pFrame)
                NativeMethods.VideoFrameRelease(pFrame);
            GC.KeepAlive(this);
        }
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

        /// <summary>
        /// Creates the native renderer on first use. After MaxInitializeAttempts failures in a row
        /// creation rests for InitializeRetryDelayMS before it is tried again.
        /// </summary>
        private unsafe bool initializeRenderer()
        {
            if (null != m_pD3DRenderer)
                return true;
            long nowMS = Stopwatch.GetTimestamp() / (Stopwatch.Frequency / 1000);
            if (m_initializeAttempts >= MaxInitializeAttempts)
            {
                if (nowMS - m_stopInitializeTimestampMS < InitializeRetryDelayMS)
                    return false;
                m_initializeAttempts = 0;
            }
            m_pD3DRenderer = NativeMethods.D3D11RendererCreate();
            if (null == m_pD3DRenderer && ++m_initializeAttempts == MaxInitializeAttempts)
                m_stopInitializeTimestampMS = nowMS;
            return null != m_pD3DRenderer;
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
