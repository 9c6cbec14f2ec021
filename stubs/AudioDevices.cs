// Stand-in for the engine's audio device services: microphones and speakers, mute, gains, AGC,
// levels and device listeners.
using System;
using clientsdk.media;

internal static unsafe partial class NativeMethods
{
    internal static void UnregisterDeviceListener(CAudioDeviceListener* listener, int flags) { throw new NotImplementedException(); }
}
