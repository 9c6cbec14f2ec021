// Stand-in declarations of the native media engine types that the library names. Each is an
// unmanaged struct with the 32-bit layout the code reads; fields are named only where the stand-in
// reads them.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 12)] public struct AbstractYUVFrame { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct AddressGroupAllocator { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct ApplicationCallbackHandler { }
/// <summary>
/// Only the 24-byte size of a 32-bit MSVC std::string is declared, with none of its inline buffer,
/// length or capacity fields; the shown code gets its text only through Module1.GetStringChars and
/// Module1.GetStringLength.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 24)] public struct StdString { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct BufferHandle24 { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct BufferHandle40 { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct BufferHolder { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct ByteAllocator { }
[StructLayout(LayoutKind.Explicit, Size = 16)] public struct ByteStringStorage { }
[StructLayout(LayoutKind.Explicit, Size = 16)] public struct ByteVector { }
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct ByteVectorConstIterator { }
[StructLayout(LayoutKind.Explicit, Size = 16)] public struct ByteVectorData { }
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct ByteVectorIterator { }
[StructLayout(LayoutKind.Explicit, Size = 228)] public struct CAudioConfig
{
    [FieldOffset(4)] public StdString toneFilePath;
    [FieldOffset(28)] public CPortRangeConfig portRange;
    [FieldOffset(40)] public int dscp;
    [FieldOffset(44)] public int firstPingInterval;
    [FieldOffset(48)] public int periodicPingInterval;
    [FieldOffset(52)] public int dtmfPayloadType;
    [FieldOffset(56)] public int opusPayloadType;
    [FieldOffset(60)] public etVOICE_ACTIVITY_DETECTION_MODE voiceActivityDetectionMode;
    [FieldOffset(64)] public etECHO_CANCELLATION_MODE echoCancellationMode;
    [FieldOffset(68)] public int echoCancellationMobileMode;
    [FieldOffset(72)] public etBACKGROUND_NOISE_GENERATION_MODE backgroundNoiseGenerationMode;
    [FieldOffset(76)] public bool disableSilenceSuppression;
    [FieldOffset(77)] public bool automaticDscpConfiguration;
    [FieldOffset(80)] public etNOISE_SUPPRESSION_MODE transmitNoiseSuppressionMode;
    [FieldOffset(84)] public etNOISE_SUPPRESSION_MODE receiveNoiseSuppressionMode;
    [FieldOffset(88)] public etAUTOMATIC_GAIN_CONTROL_MODE transmitAutomaticGainControlMode;
    [FieldOffset(92)] public etAUTOMATIC_GAIN_CONTROL_MODE receiveAutomaticGainControlMode;
    [FieldOffset(96)] public etOPUS_CODEC_PROFILE_MODE opusMode;
    [FieldOffset(104)] public CMediaCapabilities capabilities;
    [FieldOffset(164)] public CAutomaticGainControlConfiguration transmitAutomaticGainControl;
    [FieldOffset(180)] public CAutomaticGainControlConfiguration receiveAutomaticGainControl;
    [FieldOffset(196)] public CDSCPPrecedenceConfiguration dscpPrecedence;
    [FieldOffset(220)] public bool hasDscpPrecedence;
    [FieldOffset(224)] public etLAYER_2_PRIORITY layer2Priority;
}
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct CAudioDeviceListener
{
    /// <summary>The library's device-updated function.</summary>
    [FieldOffset(4)] public System.IntPtr onDeviceUpdated;
}
[StructLayout(LayoutKind.Explicit, Size = 60)] public struct CAudioFormat { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct CAudioMuteListenerProxy { }
[StructLayout(LayoutKind.Explicit, Size = 16)] public struct CAutomaticGainControlConfiguration
{
    [FieldOffset(4)] public int targetLeveldBOv;
    [FieldOffset(8)] public int digitalCompressionGaindB;
    [FieldOffset(12)] public bool limiterEnabled;
}
[StructLayout(LayoutKind.Explicit, Size = 28)] public struct CCryptoInfo { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct CD3D11Renderer
{
    [FieldOffset(0)] public int width;
    [FieldOffset(4)] public int height;
    [FieldOffset(8)] public int surface;
}
[StructLayout(LayoutKind.Explicit, Size = 24)] public struct CDSCPPrecedenceConfiguration
{
    [FieldOffset(4)] public int routine;
    [FieldOffset(8)] public int priority;
    [FieldOffset(12)] public int immediate;
    [FieldOffset(16)] public int flash;
    [FieldOffset(20)] public int flashOverride;
}
[StructLayout(LayoutKind.Explicit, Size = 64)] public struct CFECFormat { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct CKeyInfo { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct CLevelListenerProxy { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct CMSSReceiveVideoCapability { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct CMediaAddressGroup { }
[StructLayout(LayoutKind.Explicit, Size = 60)] public struct CMediaCapabilities
{
    /// <summary>The codec ids, a std::vector of int.</summary>
    [FieldOffset(4)] public IntVector codecs;
}
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct CMediaSession { }
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct CMediaState { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct COperationPointDescriptor { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct CPayloadTypeCodecMapping { }
[StructLayout(LayoutKind.Explicit, Size = 32)] public struct CPayloadTypeCodecPair { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct CPortRange { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct CPortRangeConfig
{
    [FieldOffset(4)] public int minPort;
    [FieldOffset(8)] public int maxPort;
}
[StructLayout(LayoutKind.Explicit, Size = 56)] public struct CRTXFormat { }
[StructLayout(LayoutKind.Explicit, Size = 32)] public struct CTraceroutePerHopInfo { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct CVideoChannelListenerImpl { }
[StructLayout(LayoutKind.Explicit, Size = 104)] public struct CVideoConfig
{
    [FieldOffset(4)] public CPortRangeConfig portRange;
    [FieldOffset(16)] public bool enabled;
    [FieldOffset(17)] public bool h263Enabled;
    [FieldOffset(20)] public int dscp;
    [FieldOffset(24)] public int firstPingInterval;
    [FieldOffset(28)] public int periodicPingInterval;
    [FieldOffset(32)] public bool cpuAdaptiveVideoEnabled;
    [FieldOffset(33)] public bool automaticDscpConfiguration;
    [FieldOffset(36)] public etBFCP_TRANSPORT_MODE bfcpMode;
    [FieldOffset(40)] public etCONGESTION_CONTROL_ALGORITHM congestionControlAlgorithm;
    [FieldOffset(44)] public int anyNetworkBandwidthLimitKbps;
    [FieldOffset(48)] public int cellularNetworkBandwidthLimitKbps;
    [FieldOffset(52)] public etMAX_VIDEO_RESOLUTION maxVideoResolution;
    [FieldOffset(56)] public etFORWARD_ERROR_CORRECTION forwardErrorCorrection;
    [FieldOffset(60)] public bool multipleVideoStreamSupport;
    [FieldOffset(64)] public CDSCPPrecedenceConfiguration dscpPrecedence;
    [FieldOffset(88)] public bool hasDscpPrecedence;
    [FieldOffset(92)] public int videoCodecVendor;
    [FieldOffset(96)] public bool retransmissionEnabled;
    [FieldOffset(97)] public bool h264HighProfileEnabled;
    [FieldOffset(100)] public etLAYER_2_PRIORITY layer2Priority;
}
[StructLayout(LayoutKind.Explicit, Size = 20)] public struct CVideoDeviceListener { }
[StructLayout(LayoutKind.Explicit, Size = 48)] public struct CVideoFormat { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct CWebRTCMediaEngine { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct CodecMappingList { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct CountedPointer { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct CryptoInfoAllocator { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct Cscpmediadll { }
[StructLayout(LayoutKind.Explicit, Size = 16)] public struct EqSection { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct GeneralPointerIteratorTag { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct HandlePair { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct IApplicationServices { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct IAudioDevice { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct IAudioDeviceListener { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct IAudioDeviceServices { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct IAudioFileListener { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct IAudioServices { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct IAudioStreamSink { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct IAudioStreamSource { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct IMediaEngineListener { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct IRefCount { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct IVideoEngine { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct IntAllocator { }
/// <summary>
/// Declares only the 12 bytes of a 32-bit std::vector&lt;int&gt;, not its three pointers;
/// MediaHost.AudioCodecs reads word 0 as the first element and word 1 as one past the last, so with
/// words 4000 and 4012 it finds (4012 - 4000) / 4 = 3 codecs.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct IntVector { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct KeyBuffer { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct KeyInfoAllocator { }
[StructLayout(LayoutKind.Explicit, Size = 112)] public struct ListenerRegistry { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct ManagedBlock { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct ManagedBlockBase { }
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct MediaServicesRoot { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct MicrophoneDeviceList { }
[StructLayout(LayoutKind.Explicit, Size = 48)] public struct NV12Frame { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct OperationPointAllocator { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct PayloadPairAllocator { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct PlaybackDeviceList { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct SessionList { }
[StructLayout(LayoutKind.Explicit, Size = 16)] public struct UninitializedBackout { }
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct VideoInterfaceRoot { }
/// <summary>
/// A stand-in I420 frame: the reference count at 4, the three planes one after another in one
/// native buffer, the luma width (its stride) at 40 and the height at 44.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 48)] public struct YUV420Prog
{
    [FieldOffset(4)] public int referenceCount;
    [FieldOffset(8)] public int data;
    [FieldOffset(12)] public uint dataSize;
    [FieldOffset(40)] public uint width;
    [FieldOffset(44)] public uint height;
}
[StructLayout(LayoutKind.Explicit, Size = 48)] public struct YUV422Prog { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct YUV444Prog { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct BufferHandle24Allocator { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct _Value_init_tag { }
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct __MIDL___MIDL_itf_mmdeviceapi_0000_0000_0002 { }
[StructLayout(LayoutKind.Explicit, Size = 16)] public struct _variant_t { }
[StructLayout(LayoutKind.Explicit, Size = 16)] public struct tagVARIANT { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct hk { }
[StructLayout(LayoutKind.Explicit, Size = 68)] public struct StringStreamBuffer { }
[StructLayout(LayoutKind.Explicit, Size = 16)] public struct StreamPosition { }
[StructLayout(LayoutKind.Explicit, Size = 56)] public struct StreamBuffer { }
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct PlayerRoot { }
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct PlayerListenerRoot { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct ConnectionInfo { }
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct LevelListenerRoot { }
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct MuteListenerRoot { }
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct SpeakerEntry { }
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct SpeakerEntryBase { }
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct MicrophoneEntry { }
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct MicrophoneEntryBase { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct EqSectionVector { }
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct SlotBuffer { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct EqSectionAllocator { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct SpeakerEntryAllocator { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct MicrophoneEntryAllocator { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct EqSectionAllocatorPair { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct SpeakerEntryAllocatorPair { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct MicrophoneEntryAllocatorPair { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct VectorStorage { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct BufferStorage { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct ListStorage { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct sRTCPFbAttr { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct sRtcpFbPayloadMode { }
/// <summary>
/// Only the 16 bytes of a Windows GUID, without its Data1 to Data4 fields, so nothing here can read
/// it field by field.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 16)] public struct _GUID { }
[StructLayout(LayoutKind.Explicit, Size = 12)] public struct _EXCEPTION_POINTERS { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct EHExceptionRecord { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct ListenerBase { }
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct ErrorMessageRoot { }
public enum etAUTOMATIC_GAIN_CONTROL_MODE { etAUTOMATIC_GAIN_CONTROL_MODE_OFF, etAUTOMATIC_GAIN_CONTROL_MODE_DEFAULT, etAUTOMATIC_GAIN_CONTROL_MODE_NATIVE, etAUTOMATIC_GAIN_CONTROL_MODE_ADAPTIVE_ANALOG, etAUTOMATIC_GAIN_CONTROL_MODE_ADAPTIVE_DIGITAL, etAUTOMATIC_GAIN_CONTROL_MODE_FIXED_DIGITAL }
public enum etBACKGROUND_NOISE_GENERATION_MODE { etBACKGROUND_NOISE_GENERATION_MODE_OFF, etBACKGROUND_NOISE_GENERATION_MODE_DEFAULT, etBACKGROUND_NOISE_GENERATION_MODE_ON, etBACKGROUND_NOISE_GENERATION_MODE_FADE }
public enum etBFCP_TRANSPORT_MODE { etBFCP_TRANSPORT_MODE_DISABLED, etBFCP_TRANSPORT_MODE_UDP, etBFCP_TRANSPORT_MODE_TCP, etBFCP_TRANSPORT_MODE_UDP_PREFERRED, etBFCP_TRANSPORT_MODE_TCP_PREFERRED }
public enum etCONGESTION_CONTROL_ALGORITHM { etCONGESTION_CONTROL_ALGORITHM_VENDOR, etCONGESTION_CONTROL_ALGORITHM_GOOGLE }
public enum etECHO_CANCELLATION_MODE { etECHO_CANCELLATION_MODE_OFF, etECHO_CANCELLATION_MODE_DEFAULT, etECHO_CANCELLATION_MODE_NATIVE, etECHO_CANCELLATION_MODE_CONFERENCE, etECHO_CANCELLATION_MODE_ACOUSTIC, etECHO_CANCELLATION_MODE_MOBILE }
public enum etFORWARD_ERROR_CORRECTION { etFORWARD_ERROR_CORRECTION_NONE, etFORWARD_ERROR_CORRECTION_RED, etFORWARD_ERROR_CORRECTION_ULPFEC, etFORWARD_ERROR_CORRECTION_PROPRIETARY }
public enum etMAX_VIDEO_RESOLUTION { etMAX_VIDEO_RESOLUTION_AUTO, etMAX_VIDEO_RESOLUTION_1080P, etMAX_VIDEO_RESOLUTION_720P, etMAX_VIDEO_RESOLUTION_480P, etMAX_VIDEO_RESOLUTION_360P, etMAX_VIDEO_RESOLUTION_240P, etMAX_VIDEO_RESOLUTION_180P, etMAX_VIDEO_RESOLUTION_90P }
public enum etNOISE_SUPPRESSION_MODE { etNOISE_SUPPRESSION_MODE_OFF, etNOISE_SUPPRESSION_MODE_DEFAULT, etNOISE_SUPPRESSION_MODE_NATIVE, etNOISE_SUPPRESSION_MODE_CONFERENCE, etNOISE_SUPPRESSION_MODE_LOW_SUPPRESSION, etNOISE_SUPPRESSION_MODE_MODERATE_SUPPRESSION, etNOISE_SUPPRESSION_MODE_HIGH_SUPPRESSION, etNOISE_SUPPRESSION_MODE_VERY_HIGH_SUPPRESSION }
public enum etOPUS_CODEC_PROFILE_MODE { etOPUS_CODEC_PROFILE_MODE_OFF, etOPUS_CODEC_PROFILE_MODE_DEFAULT, etOPUS_CODEC_PROFILE_MODE_CONSTRAINED_NARROW_BAND, etOPUS_CODEC_PROFILE_MODE_NARROW_BAND, etOPUS_CODEC_PROFILE_MODE_WIDE_BAND, etOPUS_CODEC_PROFILE_MODE_SUPER_WIDE_BAND }
public enum etTLS_VERSION { etTLS_VERSION_1_0, etTLS_VERSION_1_1, etTLS_VERSION_1_2, etTLS_VERSION_1_3 }
public enum etVOICE_ACTIVITY_DETECTION_MODE { etVOICE_ACTIVITY_DETECTION_MODE_OFF, etVOICE_ACTIVITY_DETECTION_MODE_DEFAULT, etVOICE_ACTIVITY_DETECTION_MODE_NORMAL, etVOICE_ACTIVITY_DETECTION_MODE_LOW_BITRATE, etVOICE_ACTIVITY_DETECTION_MODE_AGGRESSIVE, etVOICE_ACTIVITY_DETECTION_MODE_VERY_AGGRESSIVE }
public enum etLAYER_2_PRIORITY { etLAYER2_BEST_EFFORT, etLAYER2_BACKGROUND, etLAYER2_EXCELLENT_EFFORT, etLAYER2_CRITICAL_APPLICATION, etLAYER2_VIDEO, etLAYER2_VOICE, etLAYER2_INTERNETWORK_CONTROL, etLAYER2_NETWORK_CONTROL, etLAYER2_AUTOMATIC }
// The Role* types are a std::set of the audio device role ERole (mmdeviceapi's
// __MIDL___MIDL_itf_mmdeviceapi_0000_0000_0002): its 20-byte tree nodes, their allocator, the node
// holder, the comparator and the tree's pairs.
namespace std
{
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct CharAllocator { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct RoleNodeAllocator { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct RoleNode { }
    [StructLayout(LayoutKind.Explicit, Size = 8)] public struct MediaFormatVectorIterator { }
    [StructLayout(LayoutKind.Explicit, Size = 8)] public struct MediaFormatVectorConstIterator { }
    [StructLayout(LayoutKind.Explicit, Size = 12)] public struct MediaFormatVector { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct RoleComparator { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct _Container_base0 { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct RoleTree { }
    [StructLayout(LayoutKind.Explicit, Size = 12)] public struct _Iterator_base12 { }
    [StructLayout(LayoutKind.Explicit, Size = 12)] public struct RoleNodeHolder { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct RoleComparatorPair { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct RoleNodeAllocatorPair { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct forward_iterator_tag { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct exception_ptr { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct _Zero_then_variadic_args_t { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct CharAllocatorPair { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct _Fake_proxy_ptr_impl { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct MediaFormatAllocator { }
    [StructLayout(LayoutKind.Explicit, Size = 12)] public struct StringVector { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct hp { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct LogMessageBody { }
    /// <summary>
    /// In C++, std::false_type has no data members and carries a constant value of false, while
    /// here it is an opaque 4-byte block with no such constant.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct false_type { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct _Fake_allocator { }
    [StructLayout(LayoutKind.Explicit, Size = 8)] public struct CodecMappingListGuard { }
    [StructLayout(LayoutKind.Explicit, Size = 8)] public struct IntVectorGuard { }
    [StructLayout(LayoutKind.Explicit, Size = 8)] public struct StringVectorGuard { }
    [StructLayout(LayoutKind.Explicit, Size = 8)] public struct KeyBufferGuard { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct _One_then_variadic_args_t { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct _Iterator_base0 { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct _Equal_allocators { }
}
namespace clientsdk.media
{
    [StructLayout(LayoutKind.Explicit, Size = 44)] public struct CMediaFormat { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct IVideoFrame { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct IVideoSource { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct IVideoSink { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct IMediaEngine { }
}
namespace galdevia
{
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct CRefCount { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct IVideoEngineInternal { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct IMediaEngineInternal { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct IAudioEngineInternal { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct CVideoFrameAllocator { }
    [StructLayout(LayoutKind.Explicit, Size = 48)] public struct CLogMessage { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct CEventTimer { }
}
namespace msclr.interop.details
{
    [StructLayout(LayoutKind.Explicit, Size = 8)] public struct char_buffer { }
}
namespace stdext
{
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct exception { }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct bad_alloc { }
}
namespace p
{
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct __clr_placement_new_t { }
}
namespace g
{
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct __clr_placement_new_t { }
}
namespace u
{
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct __clr_placement_new_t { }
}
namespace ac
{
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct __clr_placement_new_t { }
}
namespace webrtc.videocapturemodule
{
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct DirectShowVideoSource { }
}
namespace webrtc
{
    [StructLayout(LayoutKind.Explicit, Size = 60)] public struct CSpeakerDevice
    {
        [FieldOffset(4)] public StdString name;
        [FieldOffset(28)] public StdString guid;
        [FieldOffset(52)] public bool builtIn;
        [FieldOffset(53)] public bool defaultConsole;
        [FieldOffset(54)] public bool defaultCommunications;
        [FieldOffset(55)] public bool defaultMultimedia;
        [FieldOffset(56)] public int index;
    }
    [StructLayout(LayoutKind.Explicit, Size = 60)] public struct CMicrophoneDevice
    {
        [FieldOffset(4)] public StdString name;
        [FieldOffset(28)] public StdString guid;
        [FieldOffset(52)] public bool builtIn;
        [FieldOffset(53)] public bool defaultConsole;
        [FieldOffset(54)] public bool defaultCommunications;
        [FieldOffset(55)] public bool defaultMultimedia;
        [FieldOffset(56)] public int index;
    }
}
namespace Galdevia.ClientServices.Media
{
    [StructLayout(LayoutKind.Explicit, Size = 12)] public struct CAudioFilePlayerListenerProxy { }
}
public enum etMediaState { }
public enum etMediaDirection { }
public enum etACOUSTIC_PROFILE { }
public enum etFILE_FORMAT_TYPE { }
public enum etAUDIO_CAPTURER_MODE { }
public enum etAUDIO_MERGE_MODE { }
public enum etAUDIO_MIXER_MODE { }
public enum etPayloadCode { PAYLOAD_CODE_VIDEO_RTX = 96, PAYLOAD_CODE_VIDEO_ULP_FEC_UBER = 127 }
[StructLayout(LayoutKind.Explicit, Size = 24)] public struct CChannel
{
    public enum etDirectionType { }
    public enum etDisabledReason { }
}
namespace clientsdk.media
{
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct IAudioEngine
    {
        /// <summary>Same numbering as the managed AudioTone.</summary>
        public enum etTONE_TYPE { }
    }
}
namespace std
{
    [StructLayout(LayoutKind.Explicit, Size = 24)] public struct StringValue
    {
        [StructLayout(LayoutKind.Explicit, Size = 16)] public struct _Bxty { }
    }
    [StructLayout(LayoutKind.Explicit, Size = 4)] public struct ostream
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)] public struct sentry { }
    }
}
namespace galdevia
{
    public enum AudioMuteDeviceType { AudioMuteDeviceSpeaker, AudioMuteDeviceMicrophone }
}
namespace webrtc.videocapturemodule
{
    public enum etVirtualBackgroundMode { etVirtualBackgroundModeOff, etVirtualBackgroundModeBlur, etVirtualBackgroundModeImage }
}
