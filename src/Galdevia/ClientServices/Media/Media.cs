/*
 * Defines the shared media vocabulary: enums for codecs, tones, audio processing modes, network
 * marking, video limits and virtual background states, plus listener interfaces, delegates and
 * service interfaces that pass them. Callers choose settings through these enums and hand them to
 * interfaces such as VideoInterface and VoIPConfiguration. Results come back through listener
 * callbacks and delegates. The internal delegates and the Cdecl logging delegate form the boundary
 * with native code.
 */
namespace Galdevia.ClientServices.Media
{
    /// <summary>
    /// The audio codecs the engine offers. The numeric values cross into native code.
    /// </summary>
    public enum AudioCodec
    {
        /// <summary>
        /// Values are implicit, so G711U is 0 through Opus at 4; inserting or reordering members
        /// shifts every later value seen by native code.
        /// </summary>
        G711U,
        G711A,
        G722,
        G729,
        Opus
    }

    /// <summary>
    /// Each callback passes the player itself, so one listener can tell apart several players it is
    /// attached to.
    /// </summary>
    public interface AudioFilePlayerListener
    {
        void onAudioFileDidStartPlaying(AudioFilePlayer player);

        void onAudioFileDidStopPlaying(AudioFilePlayer player);
    }

    [System.Obsolete]
    public interface AudioRecordPlayStatusListener
    {
        void onInitRecording();

        /// <summary>
        /// Recording start and stop carry an audio session id so they can be matched; the playback
        /// callbacks carry none.
        /// </summary>
        void onStartRecording(int audioSessionId);

        void onStopRecording(int audioSessionId);

        void onInitPlayback();

        void onStartPlayback();

        void onStopPlayback();
    }

    public enum AudioTone
    {
        /// <summary>
        /// Undefined is -1, outside the range starting at 0, so it can mean no tone without
        /// colliding with IncomingCallInternal.
        /// </summary>
        Undefined = -1,
        IncomingCallInternal = 0,
        IncomingCallExternal = 1,
        IncomingCallIntercom = 2,
        IncomingCallPriority = 3,
        IncomingCallAutoAnswer = 4,
        IncomingAutoCallback = 5,
        Reorder = 6,
        Intercept = 7,
        Busy = 8,
        Dial = 9,
        PublicDial = 10,
        Ringback = 11,
        Coverage = 12,
        CallPickupAlert = 13,
        CallPickupEndAlert = 14,
        /// <summary>
        /// DTMF digits run 15 to 24 in digit order, so a digit d maps to DtmfZero plus d; for
        /// example 7 gives 15 + 7 = 22, DtmfSeven.
        /// </summary>
        DtmfZero = 15,
        DtmfOne = 16,
        DtmfTwo = 17,
        DtmfThree = 18,
        DtmfFour = 19,
        DtmfFive = 20,
        DtmfSix = 21,
        DtmfSeven = 22,
        DtmfEight = 23,
        DtmfNine = 24,
        DtmfStar = 25,
        DtmfPound = 26,
        DtmfA = 27,
        DtmfB = 28,
        DtmfC = 29,
        DtmfD = 30,
        DtmfPause = 31,
        ButtonClickEffect = 32,
        ErrorBeep = 33
    }

    public enum AutomaticGainControlMode
    {
        /// <summary>
        /// Off is 0 and Default is 1 here, as in the background noise, echo cancellation, noise
        /// suppression, Opus profile and voice activity enums.
        /// </summary>
        Off = 0,
        Default = 1,
        Native = 2,
        AdaptiveAnalog = 3,
        AdaptiveDigital = 4,
        FixedDigital = 5
    }

    public enum BackgroundNoiseGenerationMode
    {
        Off = 0,
        Default = 1,
        On = 2,
        Fade = 3
    }

    public enum BfcpTransportMode
    {
        /// <summary>
        /// Disabled comes first, so an uninitialized BfcpTransportMode field reads as Disabled.
        /// </summary>
        Disabled,
        UdpOnly,
        TcpOnly,
        UdpPreferred,
        TcpPreferred
    }

    public enum CPUThresholdType
    {
        CPU_THRESHOLD_BELOW,
        CPU_THRESHOLD_EXCEED1,
        CPU_THRESHOLD_EXCEED2
    }

    public delegate void CameraCaptureStartDelegate(CameraVideoSourceResult result);

    public enum CameraVideoSourceResult
    {
        Success,
        ErrorCameraInUse,
        ErrorCameraNotFound,
        ErrorFormatNotFound,
        ErrorUnknown
    }

    public enum CongestionControlAlgorithm
    {
        Vendor,
        Google
    }

    public enum DSCPPrecedenceType
    {
        Audio,
        Video
    }

    public interface Device
    {
        void enableVmon(string address, int port);

        void disableVmon();

        [System.Obsolete]
        void shutdown();

        [System.Obsolete]
        void setApplicationBackgroundStatus(bool backgroundStatus);
    }

    public enum EchoCancellationMobileMode
    {
        /// <summary>
        /// Unlike EchoCancellationMode, value 0 here is Default rather than Off.
        /// </summary>
        Default = 0,
        QuietEarpieceOrHeadset = 1,
        Earpiece = 2,
        LoudEarpiece = 3,
        Speakerphone = 4,
        LoudSpeakerphone = 5
    }

    public enum EchoCancellationMode
    {
        Off = 0,
        Default = 1,
        Native = 2,
        Conference = 3,
        Acoustic = 4,
        Mobile = 5
    }

    public enum ForwardErrorCorrection
    {
        None = 0,
        Rfc109Red = 1,
        Rfc5109Fec = 2,
        FecProprietary = 3
    }

    /// <summary>
    /// IEEE 802.1p priorities in their code point order, 0 to 7, then Automatic.
    /// </summary>
    public enum Layer2PriorityMarking
    {
        /// <summary>
        /// With implicit values a 3-bit priority casts straight to its member, for example 5 gives
        /// Voice; Automatic becomes 8, which no 3-bit code point can hold.
        /// </summary>
        BestEffort,
        Background,
        ExcellentEffort,
        CriticalApplication,
        Video,
        Voice,
        InternetworkControl,
        NetworkControl,
        Automatic
    }

    public interface LevelListener
    {
        void onLevel(int level);
    }

    /// <summary>
    /// Cdecl matches the native caller; the delegate instance must stay referenced for as long as
    /// native code holds the function pointer.
    /// </summary>
    [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
    internal delegate void LogFunctionDelegate(System.IntPtr context, LogLevel level, string tag, string msg);

    public enum LogLevel
    {
        /// <summary>
        /// LogLevel is marshalled by value: LOG_ERROR is 0 and LOG_DEBUG is 3, so higher numbers
        /// are more verbose.
        /// </summary>
        LOG_ERROR,
        LOG_WARN,
        LOG_INFO,
        LOG_DEBUG
    }

    public interface LogProvider
    {
        /// <summary>
        /// Takes the message first and has no native context pointer, unlike LogFunctionDelegate.
        /// </summary>
        void onLogMessage(string msg, LogLevel level, string tag);
    }

    public enum MaxVideoResolution
    {
        /// <summary>
        /// MAX_AUTO is 0; after it, larger values mean smaller caps, from MAX_1080P at 1 down to
        /// MAX_90P at 7.
        /// </summary>
        MAX_AUTO = 0,
        MAX_1080P = 1,
        MAX_720P = 2,
        MAX_480P = 3,
        MAX_360P = 4,
        MAX_240P = 5,
        MAX_180P = 6,
        MAX_90P = 7
    }

    public enum NoiseSuppressionMode
    {
        Off = 0,
        Default = 1,
        Native = 2,
        Conference = 3,
        LowSuppression = 4,
        ModerateSuppression = 5,
        HighSuppression = 6,
        VeryHighSuppression = 7
    }

    internal delegate void NotifyCamerasUpdatedDelegate();

    internal delegate void OnDeviceUpdatedDelegate();

    public enum OpusCodecProfileMode
    {
        Off = 0,
        Default = 1,
        ConstrainedNarrowBand = 2,
        NarrowBand = 3,
        WideBand = 4,
        SuperWideBand = 5
    }

    public enum TLSVersion
    {
        /// <summary>
        /// Values rise with protocol version, so comparing them orders versions.
        /// </summary>
        TLS_1_0 = 0,
        TLS_1_1 = 1,
        TLS_1_2 = 2,
        TLS_1_3 = 3
    }

    public enum VideoCodecVendor
    {
        Vanguard,
        Radvision
    }

    public interface VideoInterface
    {
        event System.EventHandler<VideoInactiveEventArgs> VideoInactive;

        event System.EventHandler<VideoResumedEventArgs> VideoResumed;

        /// <summary>
        /// Channel-scoped queries take the same videoChannelID used by getRemoteVideoSource and
        /// getLocalVideoSink.
        /// </summary>
        bool isVideoReceiving(int videoChannelID);

        bool setDscp(int dscpValue);

        bool enableCPUAdaptiveVideo(bool enable);

        bool registerCPUThresholdConfig(CPUThresholdConfiguration threshold);

        bool unRegisterCPUThresholdConfig(CPUThresholdType thresholdType);

        /// <summary>
        /// Takes both a type and a configuration, while unRegisterCPUThresholdConfig needs only the
        /// type.
        /// </summary>
        bool isThresholdAlreadyRegistered(CPUThresholdType thresholdType, CPUThresholdConfiguration threshold);

        VideoSource getRemoteVideoSource(int videoChannelID);

        VideoSink getLocalVideoSink(int videoChannelID);
    }

    public interface VideoSink
    {
        /// <summary>
        /// Receives a raw native frame pointer, so implementers need an unsafe context.
        /// </summary>
        unsafe void handleVideoFrame(clientsdk.media.IVideoFrame* pVideoFrame);
    }

    public interface VideoSource
    {
        /// <summary>
        /// Connects a source to a sink; the bool reports whether the source accepted it.
        /// </summary>
        bool setVideoSink(VideoSink pVideoSink);
    }

    public enum VirtualBackgroundFailReason
    {
        /// <summary>
        /// Unknown is the only reason, so callers cannot tell one failure cause from another.
        /// </summary>
        Unknown
    }

    public interface VirtualBackgroundListener
    {
        void onFailed(VirtualBackgroundFailReason fail);

        void onVirtualBackgroundPerformance(VirtualBackgroundPerformance virtualBackgroundPerformance);

        void onPersonDetected(bool isPersonPresent);
    }

    public delegate void VirtualBackgroundLoadFileDelegate(VirtualBackgroundLoadFileResult result);

    public enum VirtualBackgroundLoadFileResult
    {
        Success,
        /// <summary>
        /// Processing means the load has not finished yet; it is neither success nor failure.
        /// </summary>
        Processing,
        ErrorUnknown
    }

    public enum VirtualBackgroundMode
    {
        Off,
        Blur,
        Image
    }

    public enum VirtualBackgroundPerformance
    {
        Slow,
        Bad
    }

    [System.Obsolete("This interface is deprecated use VoIPConfigurationAudio or VoIPConfigurationVideo instead")]
    public interface VoIPConfiguration
    {
        bool setDscpValue(int dscpValue);

        int getDscpValue();

        /// <summary>
        /// The supported list is what setCurrentCodecList may choose from; the current list is the
        /// active selection.
        /// </summary>
        AudioCodec[] getSupportedCodecList();

        AudioCodec[] getCurrentCodecList();

        bool setCurrentCodecList(AudioCodec[] codecs);
    }

    public enum VoiceActivityDetectionMode
    {
        Off = 0,
        Default = 1,
        Normal = 2,
        LowBitrate = 3,
        Aggressive = 4,
        VeryAggressive = 5
    }
}
