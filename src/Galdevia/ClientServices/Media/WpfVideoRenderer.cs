using System;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Runtime;
using clientsdk.media;

namespace Galdevia.ClientServices.Media
{
	/// <summary>
    /// Single track video renderer
    /// </summary>
    public partial class WpfVideoRenderer : VideoSink, IDisposable
    {
		#region Fields
		private System.Object m_renderLock;
		private WriteableBitmap m_bitmap;
		private unsafe galdevia.CVideoFrameAllocator* m_pFrameAllocator;
		private Int32 m_width;
		private Int32 m_height;
		private System.Object m_frameLock;
		private Boolean m_bProcessingFrame;
		private unsafe IVideoFrame* m_pVideoFrame;
		private Action<WpfVideoRenderer> m_dProcessFrame;
		private Action<WpfVideoRenderer, FrameSizeChangedEventArgs> m_dResizedFrame;
		private Dispatcher m_dispatcher;
		#endregion Fields

		#region Members

		#region Public
		#region Lifecycle methods

		/// <summary>
		/// Constructor. Frames are drawn on the dispatcher of the thread that creates the renderer.
		/// </summary>
		public unsafe WpfVideoRenderer()
		{
			m_renderLock = new System.Object();
			m_pFrameAllocator = NativeMethods.VideoFrameAllocatorCreate();
			m_frameLock = new System.Object();
			m_dProcessFrame = processFrameCallback;
			m_dResizedFrame = processResizeCallback;
			m_dispatcher = Dispatcher.CurrentDispatcher;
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

        public void frameSizeChangedEvent(FrameSizeChangedEventArgs args)
        {
			// The handler is copied first, so an unsubscribe between the null check and the call
			// cannot leave it null.
			EventHandler<FrameSizeChangedEventArgs> handler = FrameSizeChanged;

			if (null != handler)
				handler(this, args);
        }

		/// <summary>
		/// Keeps the newest frame, releasing the one it replaces, and asks the dispatcher to draw
		/// it unless a drawing is already pending. Frames after shutdown are not kept.
		/// </summary>
		public unsafe void handleVideoFrame(IVideoFrame* pVideoFrame)
		{
			IVideoFrame* pReplaced = null;
			bool post = false;
			lock (m_frameLock)
			{
				if (null != m_pFrameAllocator)
				{
					NativeMethods.VideoFrameAddRef(pVideoFrame);
					pReplaced = m_pVideoFrame;
					m_pVideoFrame = pVideoFrame;
					post = !m_bProcessingFrame;
					m_bProcessingFrame = true;
				}
			}

			if (null != pReplaced)
				NativeMethods.VideoFrameRelease(pReplaced);
			if (post)
				m_dispatcher.BeginInvoke(DispatcherPriority.Render, m_dProcessFrame, this);
		}

		/// <summary>
		/// Runs on the dispatcher: converts the kept frame to BGRA into m_bitmap, made anew when the
		/// size changes, and then raises FrameSizeChanged through the dispatcher.
		/// </summary>
		private unsafe void processFrame()
		{
			IVideoFrame* pFrame;
			lock (m_frameLock)
			{
				pFrame = m_pVideoFrame;
				m_pVideoFrame = null;
				m_bProcessingFrame = false;
			}
			if (null == pFrame)
				return;

			int width = (int)NativeMethods.VideoFrameWidth(pFrame, 0);
			int height = (int)NativeMethods.VideoFrameHeight(pFrame, 0);
			bool resized = false;
			lock (m_renderLock)
			{
				if (null != m_pFrameAllocator)
				{
					if (null == m_bitmap || width != m_width || height != m_height)
					{
						m_bitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Bgra32, null);
						m_width = width;
						m_height = height;
						resized = true;
					}
					m_bitmap.Lock();
					NativeMethods.VideoFrameAllocatorConvert(m_pFrameAllocator, pFrame, (byte*)m_bitmap.BackBuffer, m_bitmap.BackBufferStride);
					m_bitmap.AddDirtyRect(new Int32Rect(0, 0, width, height));
					m_bitmap.Unlock();
				}
			}
			NativeMethods.VideoFrameRelease(pFrame);

			if (resized)
				m_dispatcher.BeginInvoke(DispatcherPriority.Render, m_dResizedFrame, this, new FrameSizeChangedEventArgs(width, height));
		}

		/// <summary>
		/// Releases the kept frame and, once, the frame allocator; later frames are not kept.
		/// </summary>
		public unsafe void shutdown()
		{
			IVideoFrame* pFrame;
			lock (m_renderLock)
			{
				lock (m_frameLock)
				{
					pFrame = m_pVideoFrame;
					m_pVideoFrame = null;
					if (null != m_pFrameAllocator)
					{
						NativeMethods.VideoFrameAllocatorRelease(m_pFrameAllocator);
						m_pFrameAllocator = null;
					}
				}
			}

			if (null != pFrame)
				NativeMethods.VideoFrameRelease(pFrame);
		}
		#endregion Event methods

		#region Accessors
		/// <summary>
		/// This property contains the video stream.
		/// </summary>
		public WriteableBitmap BitmapSource
		{
			get
			{
                // m_bitmap is read under m_renderLock, so a caller gets the reference that was
                // current while the lock was held.
                Monitor.Enter(m_renderLock);
				WriteableBitmap bitmap = m_bitmap;
                Monitor.Exit(m_renderLock);

                return bitmap;
			}
		}
		#endregion Accessors
		#endregion Public

		#region Private

		private static void processFrameCallback(WpfVideoRenderer state)
		{
			state.processFrame();
		}

		/// <summary>
		/// Raises only when a subscriber exists. The renderer passed in is both target and sender.
		/// </summary>
		private static void processResizeCallback(WpfVideoRenderer state, FrameSizeChangedEventArgs args)
		{
            if (null != state.FrameSizeChanged)
                state.raise_FrameSizeChanged(state, args);
        }

		~WpfVideoRenderer()
		{
			shutdownMethod();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(System.Boolean disposing)
		{
			// Both paths call shutdown, so Dispose and the finalizer release the frame allocator
			// state the same way.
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

		void shutdownMethod()
		{
			shutdown();
		}
		#endregion Private

		#endregion Members
    }
}
