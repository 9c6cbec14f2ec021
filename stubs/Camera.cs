// Stand-in for the engine's cameras: DirectShowVideoSource capture, the video device listener and
// the event timer.
using System;
using clientsdk.media;

internal static unsafe partial class Module1
{
    internal static bool DirectShowSourceIsRunning(webrtc.videocapturemodule.DirectShowVideoSource* source) { throw new NotImplementedException(); }
    internal static bool DirectShowSourceSetVirtualBackground(webrtc.videocapturemodule.DirectShowVideoSource* source, webrtc.videocapturemodule.etVirtualBackgroundMode mode) { throw new NotImplementedException(); }
    internal static webrtc.videocapturemodule.etVirtualBackgroundMode DirectShowSourceGetVirtualBackground(webrtc.videocapturemodule.DirectShowVideoSource* source) { throw new NotImplementedException(); }
    internal static bool DirectShowSourceStart(webrtc.videocapturemodule.DirectShowVideoSource* source, int size) { throw new NotImplementedException(); }
    internal static int DirectShowSourceGetState(webrtc.videocapturemodule.DirectShowVideoSource* source) { throw new NotImplementedException(); }
    internal static void DeleteDeviceListener(CVideoDeviceListener* listener, int flags) { throw new NotImplementedException(); }
    internal static void ConstructVideoDeviceListenerBase(CVideoDeviceListener* listener) { throw new NotImplementedException(); }
    internal static void DestructVideoDeviceListenerBase(CVideoDeviceListener* listener) { throw new NotImplementedException(); }
}
