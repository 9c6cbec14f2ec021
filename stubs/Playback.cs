// Stand-in for the engine's tone and file playback.
using System;
using clientsdk.media;

internal static unsafe partial class Module1
{
    internal static int cte(IAudioEngine* engine, IAudioEngine.etTONE_TYPE tone, int sessionId) { throw new NotImplementedException(); }
    internal static int ctg(IAudioEngine* engine, AttrBase* file, int sessionId) { throw new NotImplementedException(); }
}
