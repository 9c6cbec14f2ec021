using System;
using System.Threading;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Interop;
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
		#endregion Fields

		#region Members

		#region Public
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

        public void frameSizeChangedEvent(FrameSizeChangedEventArgs args)
        {
			// The handler is copied first, so an unsubscribe between the null check and the call
			// cannot leave it null.
			EventHandler<FrameSizeChangedEventArgs> handler = FrameSizeChanged;

			if (null != handler)
				handler(this, args);
        }
		public unsafe void handleVideoFrame(IVideoFrame* pVideoFrame) { throw new NotImplementedException(); }
		private void processFrame() { throw new NotImplementedException(); }
		public void shutdown() { throw new NotImplementedException(); }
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
				WriteableBitmap returnVal = m_bitmap;
                Monitor.Exit(m_renderLock);

                return returnVal;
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
