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

        /// <summary>
        /// Turns the engine's CPU adaptive video on or off.
        /// </summary>
        public virtual unsafe bool enableCPUAdaptiveVideo(bool enable)
        {
            return NativeMethods.VideoEngineEnableCPUAdaptiveVideo(m_videoEngine, enable);
        }

        /// <summary>
        /// The sink that sends local frames on the given channel.
        /// </summary>
        public virtual unsafe VideoSink getLocalVideoSink(int videoChannelID)
        {
            return new VideoSinkImpl(NativeMethods.VideoEngineGetLocalVideoSink(m_videoEngine, videoChannelID));
        }

        /// <summary>
        /// The source of the frames received on the given channel.
        /// </summary>
        public virtual unsafe VideoSource getRemoteVideoSource(int videoChannelID)
        {
            return new VideoSourceImpl(NativeMethods.VideoEngineGetRemoteVideoSource(m_videoEngine, videoChannelID));
        }

        /// <summary>
        /// Whether the engine holds this threshold for the given type.
        /// </summary>
        public virtual unsafe bool isThresholdAlreadyRegistered(CPUThresholdType thresholdType, CPUThresholdConfiguration threshold)
        {
            return NativeMethods.VideoEngineIsCPUThresholdRegistered(m_videoEngine, (int)thresholdType, threshold.ProcessCPUUsagePercent,
                threshold.TotalCPUUsagePercent, threshold.NumOfSamples, threshold.ThresholdTriggerPercent);
        }

        /// <summary>
        /// Whether frames are arriving on the given channel.
        /// </summary>
        public virtual unsafe bool isVideoReceiving(int videoChannelID)
        {
            return NativeMethods.VideoEngineIsVideoReceiving(m_videoEngine, videoChannelID);
        }

        /// <summary>
        /// Registers the threshold with the engine under its own type.
        /// </summary>
        public virtual unsafe bool registerCPUThresholdConfig(CPUThresholdConfiguration threshold)
        {
            return NativeMethods.VideoEngineRegisterCPUThreshold(m_videoEngine, (int)threshold.ThresholdType, threshold.ProcessCPUUsagePercent,
                threshold.TotalCPUUsagePercent, threshold.NumOfSamples, threshold.ThresholdTriggerPercent);
        }

        /// <summary>
        /// Sets the DSCP value of the engine's video packets.
        /// </summary>
        public virtual unsafe bool setDscp(int dscpValue)
        {
            return NativeMethods.VideoEngineSetDscp(m_videoEngine, dscpValue);
        }

        /// <summary>
        /// Removes the threshold registered for the given type.
        /// </summary>
        public virtual unsafe bool unRegisterCPUThresholdConfig(CPUThresholdType thresholdType)
        {
            return NativeMethods.VideoEngineUnregisterCPUThreshold(m_videoEngine, (int)thresholdType);
        }

        /// <summary>
        /// Registers a channel listener, holding a handle of this object, with the video engine.
        /// </summary>
        internal unsafe VideoInterfaceWin(galdevia.IVideoEngineInternal* pVideoEngine, System.Windows.Threading.Dispatcher dispatcher)
        {
            m_videoEngine = pVideoEngine;
            m_dispatcher = dispatcher;
            m_channelListener = (CVideoChannelListenerImpl*)Module1.AllocateNew((uint)sizeof(CVideoChannelListenerImpl));
            Module1.StoreVideoInterfaceHandle((VideoInterfaceRoot*)((byte*)m_channelListener + 4), this);
            NativeMethods.VideoEngineSetChannelListener(m_videoEngine, m_channelListener);
        }

        /// <summary>
        /// Called by the channel listener; raises VideoInactive on the dispatcher.
        /// </summary>
        internal void OnVideoInactive(int nChannelId)
        {
            m_dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(() => raise_VideoInactive(this, new VideoInactiveEventArgs(nChannelId))));
        }

        /// <summary>
        /// Called by the channel listener; raises VideoResumed on the dispatcher.
        /// </summary>
        internal void OnVideoResumed(int nChannelId)
        {
            m_dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(() => raise_VideoResumed(this, new VideoResumedEventArgs(nChannelId))));
        }

        /// <summary>
        /// Unregisters and frees the channel listener; later calls do nothing.
        /// </summary>
        internal unsafe void shutdown()
        {
            if (null != m_channelListener)
            {
                NativeMethods.VideoEngineSetChannelListener(m_videoEngine, null);
                Module1.FreeVideoInterfaceHandle((VideoInterfaceRoot*)((byte*)m_channelListener + 4));
                Module1.FreeBlock(m_channelListener);
                m_channelListener = null;
            }
        }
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
