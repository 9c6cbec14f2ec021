using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Threading;

namespace Galdevia.ClientServices.Media
{
    /// <summary>
    /// Windows implementation of the media device.
    /// </summary>
    partial class DeviceWin : Device, IDisposable
    {
        private unsafe galdevia.IMediaEngineInternal* m_pMediaEngine = null;

        /// <summary>
        /// Not used: instances come from the internal constructor.
        /// </summary>
        private DeviceWin()
        {
        }

        /// <summary>
        /// dispose managed
        /// </summary>
        private void DisposeManaged()
        {
            DisposeUnmanaged();
        }

        internal unsafe DeviceWin(galdevia.IMediaEngineInternal* pMediaEngine)
        {
            m_pMediaEngine = pMediaEngine;
        }

        /// <summary>
        /// Releases the engine pointer; the engine itself belongs to the MediaServicesInstance.
        /// </summary>
        private unsafe void DisposeUnmanaged()
        {
            m_pMediaEngine = null;
        }

        /// <summary>
        /// Has the engine send its VMon stream to the given address and port.
        /// </summary>
        public unsafe void enableVmon(string address, int port)
        {
            StdString nativeAddress;
            Module1.InitSmallString(&nativeAddress);
            byte[] chars = System.Text.Encoding.UTF8.GetBytes(address);
            fixed (byte* pChars = chars)
            {
                Module1.AssignStringChars(&nativeAddress, (sbyte*)pChars, (uint)chars.Length);
            }
            NativeMethods.EnableVmon(m_pMediaEngine, &nativeAddress, port);
            Module1.ReleaseString(&nativeAddress);
        }

        /// <summary>
        /// Stops the engine's VMon stream.
        /// </summary>
        public unsafe void disableVmon()
        {
            NativeMethods.DisableVmon(m_pMediaEngine);
        }

        /// <summary>
        /// Stops the engine; disposing the MediaServicesInstance releases it.
        /// </summary>
        [Obsolete]
        public unsafe void shutdown()
        {
            NativeMethods.ShutdownMediaEngine(m_pMediaEngine);
        }

        [Obsolete]
        public unsafe void setApplicationBackgroundStatus(bool backgroundStatus)
        {
            NativeMethods.SetApplicationBackgroundStatus(m_pMediaEngine, backgroundStatus);
        }

        /// <summary>
        /// Dispose() pattern: helper for explicit cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose() pattern: Implements actual cleanup
        /// </summary>
        /// <param name="disposing"></param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            // Both branches call DisposeUnmanaged, so explicit disposal and finalization do the
            // same cleanup.
            if (disposing == true)
            {
                // called via myClass.Dispose(). 
                // OK to use any private object references
                DisposeUnmanaged();
            }
            else
            {   // called via destructor (finalizer). DO NOT USE ANY PRIVATE OBJECT REFERENCES
                DisposeUnmanaged();
            }
        }
    }

    /// <summary>
    /// Arguments which contain information about about video inactive session.
    /// </summary>
    public class VideoInactiveEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nChannelId">Channel id</param>
        public VideoInactiveEventArgs(int nChannelId)
        {
            // Stored once; the event args expose it as read-only.
            m_nChannelId = nChannelId;
        }

        /// <summary>
        /// Channel ID
        /// </summary>
        public int ChannelId
        {
            get { return m_nChannelId; }
        }

        private int m_nChannelId;

    }

    /// <summary>
    /// Argument which contains information about resuming video session.
    /// </summary>
    public class VideoResumedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nChannelId">Channel id</param>
        public VideoResumedEventArgs(int nChannelId)
        {
            // Stored once; the event args expose it as read-only.
            m_nChannelId = nChannelId;
        }

        /// <summary>
        /// Channel ID
        /// </summary>
        public int ChannelId
        {
            get { return m_nChannelId; }
        }

        private int m_nChannelId;
    }

    /// <summary>
    /// Provide configuration interface for signal processing techniques used
    /// in the auto-gain control for holding the level of the audio.
    /// </summary>
    public class AutomaticGainControlConfiguration
    {
        private bool mLimiterEnable;
        private int mTargetLeveldBOv;
        private int mDigitalCompressionGaindB;
  
        /// <summary>
        /// Values are stored unchecked; no range is enforced for the level or the gain.
        /// </summary>
        public AutomaticGainControlConfiguration (
            [MarshalAs(UnmanagedType.I1)] bool limiterEnable,
            int targetLeveldBOv,
            int digitalCompressionGaindB)
        {
            mLimiterEnable = limiterEnable;
            mTargetLeveldBOv = targetLeveldBOv;
            mDigitalCompressionGaindB = digitalCompressionGaindB;
        } 

        public AutomaticGainControlConfiguration ()
        {
            // Defaults: limiter on, target level 3 dBOv and compression gain 9 dB.
            mLimiterEnable = true;
            mTargetLeveldBOv = 3;
            mDigitalCompressionGaindB = 9;
        } 
 
        /// <summary>
        /// Determine if limiter is enabled.
        /// </summary>
        /// <returns>true if limiter is enabled, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.I1)]
        public bool isLimiterEnabled()
        {
            return mLimiterEnable;
        }

        /// <summary>
        /// Enable limiter before starting audio engine.
        /// </summary>
        /// <param name="state">true to enable, false to disable.</param>
        public void setLimiterEnabled([MarshalAs(UnmanagedType.I1)] bool state)
        {
            mLimiterEnable = state;
        }

        /// <summary>
        /// Get target level.
        /// </summary>
        /// <returns>target level (dBOv).</returns>
        public int getTargetLeveldBOv()
        {
            return mTargetLeveldBOv;
        }

        /// <summary>
        /// Set target level (dBOv).
        /// </summary>
        /// <param name="target">target level.</param>
        public void setTargetLeveldBOv(int target)
        {
            // Any value is accepted; there is no range check here.
            mTargetLeveldBOv = target;
        }

        /// <summary>
        /// Get digital compression gain (dB)
        /// </summary>
        /// <returns>digital compression gain (dB) </returns>
        public int getDigitalCompressionGaindB()
        {
            return mDigitalCompressionGaindB;
        }

        /// <summary>
        /// Set digital compression gain (dB).
        /// </summary>
        /// <param name="gain">digital compression gain (dB).</param>
        public void setDigitalCompressionGaindB(int gain)
        {
            // Any value is accepted; there is no range check here.
            mDigitalCompressionGaindB = gain;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public override bool Equals(object obj)
        {
            AutomaticGainControlConfiguration that =
                obj as AutomaticGainControlConfiguration;

            if (that == null) return false;

            if (this == that) return true;

            // Equal only when the target level, the compression gain and the limiter flag all
            // match.
            if ((this.mTargetLeveldBOv == that.mTargetLeveldBOv) &&
                (this.mDigitalCompressionGaindB == that.mDigitalCompressionGaindB) &&
                (this.mLimiterEnable == that.mLimiterEnable))
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return (mTargetLeveldBOv * 31 + mDigitalCompressionGaindB) * 31 + (mLimiterEnable ? 1 : 0);
        }
    }
}
