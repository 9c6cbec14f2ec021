// Stand-in for the engine's video side: channels, their sources and sinks, YUV frames.
using System;
using clientsdk.media;

internal static unsafe partial class Module1
{
    internal static void YuvFrameRelease(AbstractYUVFrame* frame) { throw new NotImplementedException(); }
}
