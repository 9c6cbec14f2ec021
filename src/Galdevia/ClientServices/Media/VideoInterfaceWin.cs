using System;
using System.Windows;
using System.Windows.Media.Effects;

namespace Galdevia.ClientServices.Media
{
    internal partial class VideoInterfaceWin : VideoInterface, IDisposable
    {
        #region Fields
        private unsafe galdevia.IVideoEngineInternal* m_videoEngine;
        private unsafe CVideoChannelListenerImpl* m_channelListener;
        private System.Windows.Threading.Dispatcher m_dispatcher = null;
        #endregion Fields

        #region Members

        #region Public

        #region Constructor
        private VideoInterfaceWin()
        {
        }
        #endregion Constructor

        #region Listener/Event methods
        public virtual event EventHandler<VideoInactiveEventArgs> VideoInactive;

        protected virtual void raise_VideoInactive(object sender, VideoInactiveEventArgs e)
        {
            if (null != VideoInactive)
                VideoInactive(sender, e);
        }

        public virtual event EventHandler<VideoResumedEventArgs> VideoResumed;

        protected virtual void raise_VideoResumed(object sender, VideoResumedEventArgs e)
        {
            if (null != VideoResumed)
                VideoResumed(sender, e);
        }
        #endregion Listener/Event methods

        public virtual bool enableCPUAdaptiveVideo(bool enable) { throw new NotImplementedException(); }
        public virtual VideoSink getLocalVideoSink(int videoChannelID) { throw new NotImplementedException(); }
        public virtual VideoSource getRemoteVideoSource(int videoChannelID) { throw new NotImplementedException(); }
        public virtual bool isThresholdAlreadyRegistered(CPUThresholdType thresholdType, CPUThresholdConfiguration threshold) { throw new NotImplementedException(); }
        public virtual bool isVideoReceiving(int videoChannelID) { throw new NotImplementedException(); }
        public virtual bool registerCPUThresholdConfig(CPUThresholdConfiguration threshold) { throw new NotImplementedException(); }
        public virtual bool setDscp(int dscpValue) { throw new NotImplementedException(); }
        public virtual bool unRegisterCPUThresholdConfig(CPUThresholdType thresholdType) { throw new NotImplementedException(); }
        internal unsafe VideoInterfaceWin(galdevia.IVideoEngineInternal* pVideoEngine, System.Windows.Threading.Dispatcher dispatcher)
        {
            m_videoEngine = pVideoEngine;
            m_dispatcher = dispatcher;
        }
        internal void OnVideoInactive(int nChannelId) { throw new NotImplementedException(); }
        internal void OnVideoResumed(int nChannelId) { throw new NotImplementedException(); }
        internal void shutdown() { }
        #endregion Public
        #region Private

        private void shutdownDispatcherOperation(System.Windows.Threading.DispatcherOperation dispatcherOperation)
        {
            if (null != dispatcherOperation)
            {
                // Wait at most 10 ms. An operation that is neither completed nor aborted by then
                // is aborted, so shutdown does not stay blocked on the dispatcher.
                System.TimeSpan shutdownTimeout = new System.TimeSpan(0, 0, 0, 0, 10);
                System.Windows.Threading.DispatcherOperationStatus dispatcherStatus = dispatcherOperation.Wait(shutdownTimeout);

                // Aborting an operation that has already completed or aborted is skipped.
                if (System.Windows.Threading.DispatcherOperationStatus.Aborted != dispatcherStatus &&
                    System.Windows.Threading.DispatcherOperationStatus.Completed != dispatcherStatus)
                {
                    dispatcherOperation.Abort();
                }
            }
        }

        ~VideoInterfaceWin()
        {
            shutdownMethod();
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(System.Boolean disposing)
        {
            // Both branches run the same shutdown, so explicit disposal and finalization release
            // through one path.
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
            // Called after shutdown so the finalizer does not run shutdown again for an object
            // already disposed.
            System.GC.SuppressFinalize(this);            
        }

        void shutdownMethod() {
            shutdown();
        }
        #endregion Private
        #endregion Members
    }
}
