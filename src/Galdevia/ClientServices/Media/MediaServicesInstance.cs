/*
 * Wraps a native media engine for managed callers: the constructor converts the audio and video
 * settings into native structures, starts the engine and builds audio, video and device interfaces
 * over it. Work the engine reports as pending is marshalled onto a WPF Dispatcher and drained
 * through processApplicationCallbacks on that dispatcher's thread. Engine log lines reach a static
 * LogProvider through a static callback that every instance registers. Dispose, or Dispose(false),
 * funnels into finalizer, which nulls the engine pointer first so teardown runs at most once.
 * Teardown goes in reverse order: the interfaces, then the callback handler, then the engine.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using clientsdk.media;

namespace Galdevia.ClientServices.Media
{
    public partial class MediaServicesInstance : IDisposable
    {
        /// <summary>
        /// Raw pointer to the native engine; it is non-null from construction until finalizer
        /// clears it, and every native call in this class is keyed on it.
        /// </summary>
        private unsafe CWebRTCMediaEngine* m_pMediaEngine;
        // holds the handle to the native IMediaEngine object
        private ValueType m_nativeEngine;
        // instance of Device object
        Device m_deviceInterface;
        // instance of Audio object
        AudioInterface m_audioInterface;
        // instance of Video object
        VideoInterface m_videoInterface;
        // instance of Dispatcher
        private Dispatcher m_dispatcher;
        // use it to process delegate registered through Dispatcher.
        private fnProcessApplicationCallbacks m_processApplicationCallbacks;
        /// <summary>
        /// Native handler block the engine calls into; a handle back to this instance is stored at
        /// a fixed offset inside it and must be freed at that same offset.
        /// </summary>
        private unsafe ApplicationCallbackHandler* m_pAppCallbackHandler;

        private Thread m_qosMonitorThread;
        private ManualResetEvent m_qosThreadShutdownEvent;

        /// <summary>
        /// A named system mutex, so every instance opening a mutex of this name shares one kernel
        /// object, and engine starts are serialized across instances and across processes on the
        /// machine, not just within this object.
        /// </summary>
        private Mutex m_mediaEngineMtx = new Mutex(false, "MediaEngineStartQueueMtx");

        // Holds the log provider to be used for logging
        static LogProvider s_logProvider = null;
        /// <summary>
        /// Static so the log delegates stay reachable for the process lifetime; native code holds
        /// only the raw function pointer, which the garbage collector does not track. One entry is
        /// added per constructed instance.
        /// </summary>
        static List<Object> s_delegateCallbacks;

        /// <summary>
        /// Native log entry point; the context argument is ignored, and s_logProvider is read on
        /// each call, so setLogProvider takes effect for later messages from every instance at
        /// once.
        /// </summary>
        static void logFunctionCallback(IntPtr context, LogLevel level, string tag, string msg)
        {
            if (null != s_logProvider)
            {
                s_logProvider.onLogMessage(msg, level, tag);
            }
        }

        private delegate void fnProcessApplicationCallbacks();

        /// <summary>
        /// Queues the cached delegate asynchronously on m_dispatcher instead of running it here, so
        /// the engine's callbacks always execute on the dispatcher's thread; pEngine is not used.
        /// </summary>
        internal unsafe void OnCallbacksPending(IMediaEngine* pEngine)
        {
            // The delegate takes no parameters, so it gets an empty argument array.
            // the delegate will process all pending messages.
            m_dispatcher.BeginInvoke(m_processApplicationCallbacks, new object[0]);
        }

        /// <summary>
        /// Both branches end in finalizer, because destructor only forwards to it, so explicit
        /// disposal and the non-disposing path release the same native resources.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                destructor();
            }
            else
            {
                finalizer();
            }
        }

        public void Dispose()
        {
            // Runs the full teardown; the null check in finalizer makes a second Dispose call
            // return immediately.
            Dispose(true);
            // Teardown is already done at this point, so the runtime is told not to run
            // finalization for this object.
            GC.SuppressFinalize(this);
        }

        private void destructor()
        {
            finalizer();
        }

        /// <summary>
        /// Creates the engine from both configurations, starts it and creates the audio, video
        /// and device interfaces over it. A null dispatcher means the calling thread's.
        /// </summary>
        public unsafe MediaServicesInstance(VoIPConfigurationAudio voIPAudioConfig, VoIPConfigurationVideo voIPVideoConfig, Dispatcher dispatcher)
        {
            // Whichever dispatcher is chosen here is also handed to the audio and video
            // interfaces, so all their callbacks run on one thread.
            m_dispatcher = dispatcher ?? Dispatcher.CurrentDispatcher;
            // The method group is turned into a delegate once and reused by each BeginInvoke in
            // OnCallbacksPending.
            m_processApplicationCallbacks = processApplicationCallbacks;

            m_pMediaEngine = NativeMethods.CreateMediaEngine();
            // Keeps the same engine address boxed as an IntPtr; finalizer clears it together with
            // m_pMediaEngine.
            m_nativeEngine = (IntPtr)m_pMediaEngine;

            // Both native config blocks are allocated before the try, so the finally below can
            // delete them whether conversion or configuration succeeds or throws.
            CAudioConfig* pAudioConfig = (CAudioConfig*)Module1.AllocateNew((uint)sizeof(CAudioConfig));
            CVideoConfig* pVideoConfig = (CVideoConfig*)Module1.AllocateNew((uint)sizeof(CVideoConfig));
            try
            {
                convertAudioConfiguration(voIPAudioConfig, pAudioConfig);
                convertVideoConfiguration(voIPVideoConfig, pVideoConfig);
                // Configuration is applied before the engine is started further down, so the
                // native side sees these settings at start.
                NativeMethods.ConfigureMediaEngine(m_pMediaEngine, pAudioConfig, pVideoConfig);
            }
            finally
            {
                // The configs are deleted right after ConfigureMediaEngine returns, so nothing
                // later in this class may reach pAudioConfig or pVideoConfig.
                Module1.DeleteAudioConfig(pAudioConfig, 1);
                Module1.DeleteVideoConfig(pVideoConfig, 1);
            }

            // Kept in a local so the same delegate instance is both stored in s_delegateCallbacks
            // and turned into the function pointer passed to the engine.
            LogFunctionDelegate logFunction = logFunctionCallback;
            if (s_delegateCallbacks == null)
            {
                s_delegateCallbacks = new List<Object>();
            }
            s_delegateCallbacks.Add(logFunction);
            NativeMethods.SetLogFunction(m_pMediaEngine, System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(logFunction), IntPtr.Zero);

            // The handler is allocated and linked to this instance before
            // SetApplicationCallbackHandler and before the engine starts, so any callback the
            // engine makes already finds a live handle.
            m_pAppCallbackHandler = (ApplicationCallbackHandler*)Module1.AllocateNew((uint)sizeof(ApplicationCallbackHandler));
            // Stores a handle to this object in the handler block; finalizer frees it through
            // FreeGcHandle at the same offset, so the two addresses must stay in step.
            Module1.StoreMediaServicesHandle((MediaServicesRoot*)((byte*)m_pAppCallbackHandler + 4), this);
            NativeMethods.SetApplicationCallbackHandler(m_pMediaEngine, m_pAppCallbackHandler);

            // WaitOne blocks until the named mutex is free; the release in finally prevents the
            // mutex being left held if StartMediaEngine throws.
            m_mediaEngineMtx.WaitOne();
            try
            {
                NativeMethods.StartMediaEngine(m_pMediaEngine);
            }
            finally
            {
                m_mediaEngineMtx.ReleaseMutex();
            }

            // The interfaces are built only after the engine has started, from the sub-engines it
            // returns.
            m_audioInterface = new AudioInterfaceWin(NativeMethods.GetAudioEngine(m_pMediaEngine), m_dispatcher);
            m_videoInterface = new VideoInterfaceWin(NativeMethods.GetVideoEngine(m_pMediaEngine), m_dispatcher);
            m_deviceInterface = new DeviceWin(NativeMethods.GetMediaEngineInternal(m_pMediaEngine));
        }

        /// <summary>
        /// The audio interface over this instance's engine.
        /// </summary>
        public AudioInterface getAudioInterface()
        {
            return m_audioInterface;
        }

        /// <summary>
        /// The video interface over this instance's engine.
        /// </summary>
        public VideoInterface getVideoInterface()
        {
            return m_videoInterface;
        }

        /// <summary>
        /// The device interface over this instance's engine.
        /// </summary>
        public Device getDeviceInterface()
        {
            return m_deviceInterface;
        }

        /// <summary>
        /// Sets the provider that receives the engine's log lines; null drops them.
        /// </summary>
        public static void setLogProvider(LogProvider logProvider)
        {
            s_logProvider = logProvider;
        }

        /// <summary>
        /// Runs the engine's queued application callbacks on the dispatcher's thread.
        /// </summary>
        private unsafe void processApplicationCallbacks()
        {
            // A BeginInvoke queued by OnCallbacksPending can still run after finalizer has cleared
            // the pointer; this check keeps it from calling into a released engine.
            if (m_pMediaEngine != null)
            {
                NativeMethods.ProcessApplicationCallbacks(m_pMediaEngine);
            }
        }

        /// <summary>
        /// Tears everything down once: the interfaces first, the engine last.
        /// </summary>
        private unsafe void finalizer()
        {
            // The pointer is copied before the field is cleared so the native calls below still
            // have an engine to work on.
            CWebRTCMediaEngine* pMediaEngine = m_pMediaEngine;
            if (pMediaEngine == null)
            {
                return;
            }
            // Clearing the field first makes any repeated finalizer call return at the null check
            // and makes queued processApplicationCallbacks skip its work.
            m_pMediaEngine = null;
            m_nativeEngine = null;

            ((IDisposable)m_deviceInterface).Dispose();
            ((IDisposable)m_videoInterface).Dispose();
            ((IDisposable)m_audioInterface).Dispose();

            // The engine is detached from the handler before the handler's handle and memory are
            // freed, so it is not left pointing at a freed block.
            NativeMethods.SetApplicationCallbackHandler(pMediaEngine, null);
            Module1.FreeGcHandle((MediaServicesRoot*)((byte*)m_pAppCallbackHandler + 4));
            Module1.FreeBlock(m_pAppCallbackHandler);
            m_pAppCallbackHandler = null;

            // The engine is stopped and its log callback unset before ReleaseMediaEngine; the log
            // delegate itself stays alive in s_delegateCallbacks.
            NativeMethods.StopMediaEngine(pMediaEngine);
            NativeMethods.SetLogFunction(pMediaEngine, IntPtr.Zero, IntPtr.Zero);
            NativeMethods.ReleaseMediaEngine(pMediaEngine);
        }

        /// <summary>
        /// Copies each audio setting into the native struct, mapping enums through the converters
        /// below; a null codec list appends no codecs.
        /// </summary>
        private unsafe void convertAudioConfiguration(VoIPConfigurationAudio config, CAudioConfig* pConfig)
        {
            // A null toneFilePath becomes an empty string; pinning an empty byte array gives a
            // null pointer, and the length passed with it is then zero.
            fixed (byte* toneFilePath = System.Text.Encoding.UTF8.GetBytes(config.toneFilePath ?? ""))
            {
                // The length is the UTF-8 byte count, not the character count: for a path of "é"
                // it is 2, while Length gives 1, so no terminator is relied on.
                Module1.AssignStringChars(&pConfig->toneFilePath, (sbyte*)toneFilePath, (uint)System.Text.Encoding.UTF8.GetByteCount(config.toneFilePath ?? ""));
            }
            pConfig->portRange.minPort = config.minPortRange;
            pConfig->portRange.maxPort = config.maxPortRange;
            pConfig->dscp = config.dscpAudio;
            pConfig->firstPingInterval = config.firstPingInterval;
            pConfig->periodicPingInterval = config.periodicPingInterval;
            pConfig->dtmfPayloadType = config.dtmfPayloadType;
            pConfig->opusPayloadType = config.opusPayloadType;
            pConfig->voiceActivityDetectionMode = convertVoiceActivityDetectionMode(config.voiceActivityDetectionMode);
            pConfig->echoCancellationMode = convertEchoCancellationMode(config.echoCancellationMode);
            // Unlike the other modes this is cast straight to int with no converter, so the
            // managed and native numeric values must agree.
            pConfig->echoCancellationMobileMode = (int)config.echoCancellationMobileMode;
            pConfig->backgroundNoiseGenerationMode = convertBackgroundNoiseGenerationMode(config.backgroundNoiseGenerationMode);
            pConfig->disableSilenceSuppression = config.disableSilenceSup;
            pConfig->automaticDscpConfiguration = config.automaticDscpConfigurationEnabled;
            pConfig->transmitNoiseSuppressionMode = convertNoiseSuppressionMode(config.transmitNoiseSuppressionMode);
            pConfig->receiveNoiseSuppressionMode = convertNoiseSuppressionMode(config.receiveNoiseSuppressionMode);
            pConfig->transmitAutomaticGainControlMode = convertAutomaticGainControlMode(config.transmitAutomaticGainControlMode);
            pConfig->receiveAutomaticGainControlMode = convertAutomaticGainControlMode(config.receiveAutomaticGainControlMode);
            pConfig->opusMode = convertOpusCodecProfileMode(config.opusMode);
            convertAutomaticGainControlConfiguration(config.transmitAutomaticGainControlConfiguration, &pConfig->transmitAutomaticGainControl);
            convertAutomaticGainControlConfiguration(config.receiveAutomaticGainControlConfiguration, &pConfig->receiveAutomaticGainControl);
            // The returned flag records whether a precedence configuration was present; with a
            // null dscpConfig the precedence struct is left untouched.
            pConfig->hasDscpPrecedence = convertDSCPPrecedenceConfiguration(config.dscpConfig, &pConfig->dscpPrecedence);
            pConfig->layer2Priority = convertLayer2Priority(config.layer2Priority);
            if (config.listCodecs != null)
            {
                foreach (AudioCodec codec in config.listCodecs)
                {
                    // Each codec is appended as its integer value in list order, and duplicates
                    // are appended again; for the list [A, B, A] three entries are added.
                    int nCodec = (int)codec;
                    Module1.AppendInt(&pConfig->capabilities.codecs, &nCodec);
                }
            }
        }

        /// <summary>
        /// Copies each video setting into the native struct; unlike the audio path it has no string
        /// or list fields to marshal.
        /// </summary>
        private unsafe void convertVideoConfiguration(VoIPConfigurationVideo config, CVideoConfig* pConfig)
        {
            pConfig->portRange.minPort = config.minPortRange;
            pConfig->portRange.maxPort = config.maxPortRange;
            pConfig->enabled = config.enabled;
            pConfig->h263Enabled = config.h263Enabled;
            pConfig->dscp = config.dscpVideo;
            pConfig->firstPingInterval = config.firstVideoPingInterval;
            pConfig->periodicPingInterval = config.periodicVideoPingInterval;
            pConfig->cpuAdaptiveVideoEnabled = config.cpuAdaptiveVideoEnabled;
            pConfig->automaticDscpConfiguration = config.automaticDscpConfigurationEnabled;
            pConfig->bfcpMode = convertBfcpTransportMode(config.bfcpMode);
            pConfig->congestionControlAlgorithm = convertCongestionControlAlgorithm(config.congestionControlAlgorithm);
            pConfig->anyNetworkBandwidthLimitKbps = config.anyNetworkBandwidthLimitKbps;
            pConfig->cellularNetworkBandwidthLimitKbps = config.cellularNetworkBandwidthLimitKbps;
            pConfig->maxVideoResolution = convertMaxVideoResolution(config.maxVideoResolution);
            pConfig->forwardErrorCorrection = convertForwardErrorCorrection(config.forwardErrorCorrection);
            pConfig->multipleVideoStreamSupport = config.enableMultipleVideoStreamSupport;
            pConfig->hasDscpPrecedence = convertDSCPPrecedenceConfiguration(config.dscpConfig, &pConfig->dscpPrecedence);
            // Cast straight to int with no converter, so the numeric values of the two vendor
            // enums must match.
            pConfig->videoCodecVendor = (int)config.videoCodecVendor;
            pConfig->retransmissionEnabled = config.retransmissionEnabled;
            pConfig->h264HighProfileEnabled = config.h264HighProfileEnabled;
            pConfig->layer2Priority = convertLayer2Priority(config.layer2Priority);
        }

        /// <summary>
        /// A null configuration leaves the native one at its zeroed values.
        /// </summary>
        private unsafe void convertAutomaticGainControlConfiguration(AutomaticGainControlConfiguration config, CAutomaticGainControlConfiguration* pConfig)
        {
            if (config != null)
            {
                pConfig->targetLeveldBOv = config.getTargetLeveldBOv();
                pConfig->digitalCompressionGaindB = config.getDigitalCompressionGaindB();
                pConfig->limiterEnabled = config.isLimiterEnabled();
            }
        }

        /// <summary>
        /// Returns whether a precedence configuration was given.
        /// </summary>
        private unsafe bool convertDSCPPrecedenceConfiguration(DSCPPrecedenceConfiguration config, CDSCPPrecedenceConfiguration* pConfig)
        {
            // The false result reaches the native config as hasDscpPrecedence, so a missing
            // configuration is flagged rather than sent as zeros.
            if (config == null)
            {
                return false;
            }
            pConfig->routine = config.DscpRoutine;
            pConfig->priority = config.DscpPriority;
            pConfig->immediate = config.DscpImmediate;
            pConfig->flash = config.DscpFlash;
            pConfig->flashOverride = config.DscpFlashOverride;
            return true;
        }

        #region Native structure conversion methods

        /// <summary>
        /// Convert from C# to C++ enum - MaxVideoResolution
        /// </summary>
        /// <param name="resolution"></param>
        /// <returns></returns>
        public etMAX_VIDEO_RESOLUTION convertMaxVideoResolution(MaxVideoResolution resolution)
        {
            // The initial value also serves as the fallback, so any value not listed below maps to
            // AUTO.
            etMAX_VIDEO_RESOLUTION nativeResolution = etMAX_VIDEO_RESOLUTION.etMAX_VIDEO_RESOLUTION_AUTO;
            switch (resolution)
            {
                case MaxVideoResolution.MAX_AUTO:
                    nativeResolution = etMAX_VIDEO_RESOLUTION.etMAX_VIDEO_RESOLUTION_AUTO;
                    break;
                case MaxVideoResolution.MAX_1080P:
                    nativeResolution = etMAX_VIDEO_RESOLUTION.etMAX_VIDEO_RESOLUTION_1080P;
                    break;
                case MaxVideoResolution.MAX_720P:
                    nativeResolution = etMAX_VIDEO_RESOLUTION.etMAX_VIDEO_RESOLUTION_720P;
                    break;
                case MaxVideoResolution.MAX_480P:
                    nativeResolution = etMAX_VIDEO_RESOLUTION.etMAX_VIDEO_RESOLUTION_480P;
                    break;
                case MaxVideoResolution.MAX_360P:
                    nativeResolution = etMAX_VIDEO_RESOLUTION.etMAX_VIDEO_RESOLUTION_360P;
                    break;
                case MaxVideoResolution.MAX_240P:
                    nativeResolution = etMAX_VIDEO_RESOLUTION.etMAX_VIDEO_RESOLUTION_240P;
                    break;
                case MaxVideoResolution.MAX_180P:
                    nativeResolution = etMAX_VIDEO_RESOLUTION.etMAX_VIDEO_RESOLUTION_180P;
                    break;
                case MaxVideoResolution.MAX_90P:
                    nativeResolution = etMAX_VIDEO_RESOLUTION.etMAX_VIDEO_RESOLUTION_90P;
                    break;
                default:
                    break;
            }

            return nativeResolution;
        }

        /// <summary>
        /// Convert from C# to C++ enum - NoiseSuppressionMode
        /// </summary>
        /// <param name="nspMode"></param>
        /// <returns></returns>
        private etNOISE_SUPPRESSION_MODE convertNoiseSuppressionMode(NoiseSuppressionMode nspMode)
        {
            // Maps each managed noise suppression mode one-to-one; a value outside the listed
            // cases, such as an out-of-range cast, maps to DEFAULT.
            etNOISE_SUPPRESSION_MODE eNSPMode;

            switch (nspMode)
            {
                case NoiseSuppressionMode.Off:
                    eNSPMode = etNOISE_SUPPRESSION_MODE.etNOISE_SUPPRESSION_MODE_OFF;
                    break;

                case NoiseSuppressionMode.Default:
                    eNSPMode = etNOISE_SUPPRESSION_MODE.etNOISE_SUPPRESSION_MODE_DEFAULT;
                    break;

                case NoiseSuppressionMode.Native:
                    eNSPMode = etNOISE_SUPPRESSION_MODE.etNOISE_SUPPRESSION_MODE_NATIVE;
                    break;

                case NoiseSuppressionMode.Conference:
                    eNSPMode = etNOISE_SUPPRESSION_MODE.etNOISE_SUPPRESSION_MODE_CONFERENCE;
                    break;

                case NoiseSuppressionMode.LowSuppression:
                    eNSPMode = etNOISE_SUPPRESSION_MODE.etNOISE_SUPPRESSION_MODE_LOW_SUPPRESSION;
                    break;

                case NoiseSuppressionMode.ModerateSuppression:
                    eNSPMode = etNOISE_SUPPRESSION_MODE.etNOISE_SUPPRESSION_MODE_MODERATE_SUPPRESSION;
                    break;

                case NoiseSuppressionMode.HighSuppression:
                    eNSPMode = etNOISE_SUPPRESSION_MODE.etNOISE_SUPPRESSION_MODE_HIGH_SUPPRESSION;
                    break;

                case NoiseSuppressionMode.VeryHighSuppression:
                    eNSPMode = etNOISE_SUPPRESSION_MODE.etNOISE_SUPPRESSION_MODE_VERY_HIGH_SUPPRESSION;
                    break;

                default:
                    eNSPMode = etNOISE_SUPPRESSION_MODE.etNOISE_SUPPRESSION_MODE_DEFAULT;
                    break;

            }

            return eNSPMode;
        }

        /// <summary>
        /// Convert from C# to C++ enum - AutomaticGainControlMode
        /// </summary>
        /// <param name="agcMode"></param>
        /// <returns></returns>
        private etAUTOMATIC_GAIN_CONTROL_MODE convertAutomaticGainControlMode(AutomaticGainControlMode agcMode)
        {
            // Used for both transmit and receive gain control; any value not listed maps to
            // DEFAULT.
            etAUTOMATIC_GAIN_CONTROL_MODE eAGCMode;
            switch (agcMode)
            {
                case AutomaticGainControlMode.Off:
                    eAGCMode = etAUTOMATIC_GAIN_CONTROL_MODE.etAUTOMATIC_GAIN_CONTROL_MODE_OFF;
                    break;

                case AutomaticGainControlMode.Default:
                    eAGCMode = etAUTOMATIC_GAIN_CONTROL_MODE.etAUTOMATIC_GAIN_CONTROL_MODE_DEFAULT;
                    break;

                case AutomaticGainControlMode.Native:
                    eAGCMode = etAUTOMATIC_GAIN_CONTROL_MODE.etAUTOMATIC_GAIN_CONTROL_MODE_NATIVE;
                    break;

                case AutomaticGainControlMode.AdaptiveAnalog:
                    eAGCMode = etAUTOMATIC_GAIN_CONTROL_MODE.etAUTOMATIC_GAIN_CONTROL_MODE_ADAPTIVE_ANALOG;
                    break;

                case AutomaticGainControlMode.AdaptiveDigital:
                    eAGCMode = etAUTOMATIC_GAIN_CONTROL_MODE.etAUTOMATIC_GAIN_CONTROL_MODE_ADAPTIVE_DIGITAL;
                    break;

                case AutomaticGainControlMode.FixedDigital:
                    eAGCMode = etAUTOMATIC_GAIN_CONTROL_MODE.etAUTOMATIC_GAIN_CONTROL_MODE_FIXED_DIGITAL;
                    break;

                default:
                    eAGCMode = etAUTOMATIC_GAIN_CONTROL_MODE.etAUTOMATIC_GAIN_CONTROL_MODE_DEFAULT;
                    break;
            }

            return eAGCMode;
        }

        /// <summary>
        /// Convert from C# to C++ enum - EchoCancellationMode
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        private etECHO_CANCELLATION_MODE convertEchoCancellationMode(EchoCancellationMode mode)
        {
            // Any value not listed below falls back to DEFAULT instead of throwing.
            etECHO_CANCELLATION_MODE eEchoCancellationMode;
            switch (mode)
            {
                case EchoCancellationMode.Off:
                    eEchoCancellationMode = etECHO_CANCELLATION_MODE.etECHO_CANCELLATION_MODE_OFF;
                    break;

                case EchoCancellationMode.Default:
                    eEchoCancellationMode = etECHO_CANCELLATION_MODE.etECHO_CANCELLATION_MODE_DEFAULT;
                    break;

                case EchoCancellationMode.Native:
                    eEchoCancellationMode = etECHO_CANCELLATION_MODE.etECHO_CANCELLATION_MODE_NATIVE;
                    break;

                case EchoCancellationMode.Conference:
                    eEchoCancellationMode = etECHO_CANCELLATION_MODE.etECHO_CANCELLATION_MODE_CONFERENCE;
                    break;

                case EchoCancellationMode.Acoustic:
                    eEchoCancellationMode = etECHO_CANCELLATION_MODE.etECHO_CANCELLATION_MODE_ACOUSTIC;
                    break;

                case EchoCancellationMode.Mobile:
                    eEchoCancellationMode = etECHO_CANCELLATION_MODE.etECHO_CANCELLATION_MODE_MOBILE;
                    break;
 
                default:
                    eEchoCancellationMode = etECHO_CANCELLATION_MODE.etECHO_CANCELLATION_MODE_DEFAULT;
                    break;

            }
            return eEchoCancellationMode;
        }

        /// <summary>
        /// Convert from C# to C++ enum - VoiceActivityDetectionMode
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        private etVOICE_ACTIVITY_DETECTION_MODE convertVoiceActivityDetectionMode(VoiceActivityDetectionMode mode)
        {
            // Any value not listed below falls back to DEFAULT.
            etVOICE_ACTIVITY_DETECTION_MODE eVoiceActivityDetectionMode;
            switch (mode)
            {
                case VoiceActivityDetectionMode.Off:
                    eVoiceActivityDetectionMode = etVOICE_ACTIVITY_DETECTION_MODE.etVOICE_ACTIVITY_DETECTION_MODE_OFF;
                    break;

                case VoiceActivityDetectionMode.Default:
                    eVoiceActivityDetectionMode = etVOICE_ACTIVITY_DETECTION_MODE.etVOICE_ACTIVITY_DETECTION_MODE_DEFAULT;
                    break;

                case VoiceActivityDetectionMode.Normal:
                    eVoiceActivityDetectionMode = etVOICE_ACTIVITY_DETECTION_MODE.etVOICE_ACTIVITY_DETECTION_MODE_NORMAL;
                    break;

                case VoiceActivityDetectionMode.LowBitrate:
                    eVoiceActivityDetectionMode = etVOICE_ACTIVITY_DETECTION_MODE.etVOICE_ACTIVITY_DETECTION_MODE_LOW_BITRATE;
                    break;

                case VoiceActivityDetectionMode.Aggressive:
                    eVoiceActivityDetectionMode = etVOICE_ACTIVITY_DETECTION_MODE.etVOICE_ACTIVITY_DETECTION_MODE_AGGRESSIVE;
                    break;

                case VoiceActivityDetectionMode.VeryAggressive:
                    eVoiceActivityDetectionMode = etVOICE_ACTIVITY_DETECTION_MODE.etVOICE_ACTIVITY_DETECTION_MODE_VERY_AGGRESSIVE;
                    break;
 
                default:
                    eVoiceActivityDetectionMode = etVOICE_ACTIVITY_DETECTION_MODE.etVOICE_ACTIVITY_DETECTION_MODE_DEFAULT;
                    break;

            }

            return eVoiceActivityDetectionMode;
        }

        /// <summary>
        /// Convert from C# to C++ enum - BackgroundNoiseGenerationMode
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        private etBACKGROUND_NOISE_GENERATION_MODE convertBackgroundNoiseGenerationMode(BackgroundNoiseGenerationMode mode)
        {
            // Any value not listed below falls back to DEFAULT.
            etBACKGROUND_NOISE_GENERATION_MODE eBackgroundNoiseGenerationMode;
            switch (mode)
            {
                case BackgroundNoiseGenerationMode.Off:
                    eBackgroundNoiseGenerationMode = etBACKGROUND_NOISE_GENERATION_MODE.etBACKGROUND_NOISE_GENERATION_MODE_OFF;
                    break;

                case BackgroundNoiseGenerationMode.Default:
                    eBackgroundNoiseGenerationMode = etBACKGROUND_NOISE_GENERATION_MODE.etBACKGROUND_NOISE_GENERATION_MODE_DEFAULT;
                    break;

                case BackgroundNoiseGenerationMode.On:
                    eBackgroundNoiseGenerationMode = etBACKGROUND_NOISE_GENERATION_MODE.etBACKGROUND_NOISE_GENERATION_MODE_ON;
                    break;

                case BackgroundNoiseGenerationMode.Fade:
                    eBackgroundNoiseGenerationMode = etBACKGROUND_NOISE_GENERATION_MODE.etBACKGROUND_NOISE_GENERATION_MODE_FADE;
                    break;
 
                default:
                    eBackgroundNoiseGenerationMode = etBACKGROUND_NOISE_GENERATION_MODE.etBACKGROUND_NOISE_GENERATION_MODE_DEFAULT;
                    break;

            }

            return eBackgroundNoiseGenerationMode;
        }

        /// <summary>
        /// Convert from C# to C++ enum - OpusCodecProfileMode
        /// </summary>
        /// <param name="bandwidthMode"></param>
        /// <returns></returns>
        private etOPUS_CODEC_PROFILE_MODE convertOpusCodecProfileMode(OpusCodecProfileMode bandwidthMode)
        {
            // Any value not listed below falls back to DEFAULT.
            etOPUS_CODEC_PROFILE_MODE eOpusCodecProfileMode;
            switch (bandwidthMode)
            {
                case OpusCodecProfileMode.Off:
                    eOpusCodecProfileMode = etOPUS_CODEC_PROFILE_MODE.etOPUS_CODEC_PROFILE_MODE_OFF;
                    break;

                case OpusCodecProfileMode.Default:
                    eOpusCodecProfileMode = etOPUS_CODEC_PROFILE_MODE.etOPUS_CODEC_PROFILE_MODE_DEFAULT;
                    break;

                case OpusCodecProfileMode.ConstrainedNarrowBand:
                    eOpusCodecProfileMode = etOPUS_CODEC_PROFILE_MODE.etOPUS_CODEC_PROFILE_MODE_CONSTRAINED_NARROW_BAND;
                    break;

                case OpusCodecProfileMode.NarrowBand:
                    eOpusCodecProfileMode = etOPUS_CODEC_PROFILE_MODE.etOPUS_CODEC_PROFILE_MODE_NARROW_BAND;
                    break;

                case OpusCodecProfileMode.WideBand:
                    eOpusCodecProfileMode = etOPUS_CODEC_PROFILE_MODE.etOPUS_CODEC_PROFILE_MODE_WIDE_BAND;
                    break;

                case OpusCodecProfileMode.SuperWideBand:
                    eOpusCodecProfileMode = etOPUS_CODEC_PROFILE_MODE.etOPUS_CODEC_PROFILE_MODE_SUPER_WIDE_BAND;
                    break;

                default:
                    eOpusCodecProfileMode = etOPUS_CODEC_PROFILE_MODE.etOPUS_CODEC_PROFILE_MODE_DEFAULT;
                    break;

            }

            return eOpusCodecProfileMode;
        }

        /// <summary>
        /// Convert from C# to C++ enum - BfcpTransportMode
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        private etBFCP_TRANSPORT_MODE convertBfcpTransportMode(BfcpTransportMode mode)
        {
            // The fallback here is DISABLED, the same as the explicit Disabled case, so an unknown
            // value turns BFCP off.
            etBFCP_TRANSPORT_MODE eBfcpTransportMode;
            switch (mode)
            {
                case BfcpTransportMode.Disabled:
                    eBfcpTransportMode = etBFCP_TRANSPORT_MODE.etBFCP_TRANSPORT_MODE_DISABLED;
                    break;
                case BfcpTransportMode.UdpOnly:
                    eBfcpTransportMode = etBFCP_TRANSPORT_MODE.etBFCP_TRANSPORT_MODE_UDP;
                    break;
                case BfcpTransportMode.TcpOnly:
                    eBfcpTransportMode = etBFCP_TRANSPORT_MODE.etBFCP_TRANSPORT_MODE_TCP;
                    break;
                case BfcpTransportMode.UdpPreferred:
                    eBfcpTransportMode = etBFCP_TRANSPORT_MODE.etBFCP_TRANSPORT_MODE_UDP_PREFERRED;
                    break;
                case BfcpTransportMode.TcpPreferred:
                    eBfcpTransportMode = etBFCP_TRANSPORT_MODE.etBFCP_TRANSPORT_MODE_TCP_PREFERRED;
                    break;
                default:
                    eBfcpTransportMode = etBFCP_TRANSPORT_MODE.etBFCP_TRANSPORT_MODE_DISABLED;
                    break;
            }

            return eBfcpTransportMode;
        }

        /// <summary>
        /// Only two algorithms are mapped; any other value falls back to VENDOR.
        /// </summary>
        private etCONGESTION_CONTROL_ALGORITHM convertCongestionControlAlgorithm(CongestionControlAlgorithm mode)
        {
            etCONGESTION_CONTROL_ALGORITHM eCongestionControlAlgorithm;
            switch (mode)
            {
                case CongestionControlAlgorithm.Vendor:
                    eCongestionControlAlgorithm = etCONGESTION_CONTROL_ALGORITHM.etCONGESTION_CONTROL_ALGORITHM_VENDOR;
                    break;
                case CongestionControlAlgorithm.Google:
                    eCongestionControlAlgorithm = etCONGESTION_CONTROL_ALGORITHM.etCONGESTION_CONTROL_ALGORITHM_GOOGLE;
                    break;
                default:
                    eCongestionControlAlgorithm = etCONGESTION_CONTROL_ALGORITHM.etCONGESTION_CONTROL_ALGORITHM_VENDOR;
                    break;
            }

            return eCongestionControlAlgorithm;
        }

        /// <summary>
        /// Any value not listed below falls back to NONE.
        /// </summary>
        private etFORWARD_ERROR_CORRECTION convertForwardErrorCorrection(ForwardErrorCorrection mode)
        {
            etFORWARD_ERROR_CORRECTION eForwardErrorCorrection;
            switch (mode)
            {
                case ForwardErrorCorrection.None:
                    eForwardErrorCorrection = etFORWARD_ERROR_CORRECTION.etFORWARD_ERROR_CORRECTION_NONE;
                    break;
                case ForwardErrorCorrection.Rfc109Red:
                    eForwardErrorCorrection = etFORWARD_ERROR_CORRECTION.etFORWARD_ERROR_CORRECTION_RED;
                    break;
                case ForwardErrorCorrection.Rfc5109Fec:
                    eForwardErrorCorrection = etFORWARD_ERROR_CORRECTION.etFORWARD_ERROR_CORRECTION_ULPFEC;
                    break;
                case ForwardErrorCorrection.FecProprietary:
                    eForwardErrorCorrection = etFORWARD_ERROR_CORRECTION.etFORWARD_ERROR_CORRECTION_PROPRIETARY;
                    break;
                default:
                    eForwardErrorCorrection = etFORWARD_ERROR_CORRECTION.etFORWARD_ERROR_CORRECTION_NONE;
                    break;
            }

            return eForwardErrorCorrection;
        }

        /// <summary>
        /// Convert from C# to C++ enum - Layer2Priority
        /// </summary>
        /// <param name="priority"></param>
        /// <returns></returns>
        private etLAYER_2_PRIORITY convertLayer2Priority(Layer2PriorityMarking priority)
        {
            // Shared by the audio and video conversions; any value not listed maps to best effort.
            switch (priority)
            {
                case Layer2PriorityMarking.BestEffort:
                    return etLAYER_2_PRIORITY.etLAYER2_BEST_EFFORT;
                case Layer2PriorityMarking.Background:
                    return etLAYER_2_PRIORITY.etLAYER2_BACKGROUND;
                case Layer2PriorityMarking.ExcellentEffort:
                    return etLAYER_2_PRIORITY.etLAYER2_EXCELLENT_EFFORT;
                case Layer2PriorityMarking.CriticalApplication:
                    return etLAYER_2_PRIORITY.etLAYER2_CRITICAL_APPLICATION;
                case Layer2PriorityMarking.Video:
                    return etLAYER_2_PRIORITY.etLAYER2_VIDEO;
                case Layer2PriorityMarking.Voice:
                    return etLAYER_2_PRIORITY.etLAYER2_VOICE;
                case Layer2PriorityMarking.InternetworkControl:
                    return etLAYER_2_PRIORITY.etLAYER2_INTERNETWORK_CONTROL;
                case Layer2PriorityMarking.NetworkControl:
                    return etLAYER_2_PRIORITY.etLAYER2_NETWORK_CONTROL;
                case Layer2PriorityMarking.Automatic:
                    return etLAYER_2_PRIORITY.etLAYER2_AUTOMATIC;
                default:
                    return etLAYER_2_PRIORITY.etLAYER2_BEST_EFFORT;
            }
        }

        /// <summary>
        /// Any value not listed below maps to the 1.0 constant.
        /// </summary>
        private etTLS_VERSION convertTLSVersion(TLSVersion version)
        {
            switch (version)
            {
                case TLSVersion.TLS_1_0:
                    return etTLS_VERSION.etTLS_VERSION_1_0;
                case TLSVersion.TLS_1_1:
                    return etTLS_VERSION.etTLS_VERSION_1_1;
                case TLSVersion.TLS_1_2:
                    return etTLS_VERSION.etTLS_VERSION_1_2;
                case TLSVersion.TLS_1_3:
                    return etTLS_VERSION.etTLS_VERSION_1_3;
                default:
                    return etTLS_VERSION.etTLS_VERSION_1_0;
            }
        }


        #endregion
    }
}
