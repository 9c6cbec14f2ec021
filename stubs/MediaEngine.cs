// Stand-in for the native media engine (CWebRTCMediaEngine) and the engine objects it hands out.
// A stand-in native object is a block of the low native heap whose first word holds a GCHandle of
// its managed state, so the library's 4-byte pointer slots hold it like a real engine object.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Galdevia.ClientServices.Media;

internal static unsafe class NativeObject
{
    /// <summary>
    /// Creates a native block of size bytes whose first word holds a GCHandle of state.
    /// </summary>
    internal static T* New<T>(object state, uint size = 4) where T : unmanaged
    {
        int* block = (int*)Module1.AllocateNew(size);
        *block = (int)GCHandle.ToIntPtr(GCHandle.Alloc(state));
        return (T*)block;
    }

    internal static TState Get<TState>(void* native) where TState : class
    {
        return native == null ? null : (TState)GCHandle.FromIntPtr(new IntPtr(*(int*)native)).Target;
    }

    internal static void Delete(void* native)
    {
        GCHandle.FromIntPtr(new IntPtr(*(int*)native)).Free();
        Module1.FreeBlock(native);
    }
}

/// <summary>
/// The managed state behind one stand-in engine. The audio, video and device engine objects it
/// hands out are native blocks that lead back to this same state.
/// </summary>
internal sealed unsafe partial class MediaEngine
{
    private static readonly List<MediaEngine> s_engines = new List<MediaEngine>();

    internal readonly CWebRTCMediaEngine* Native;
    internal readonly galdevia.IAudioEngineInternal* AudioEngine;
    internal readonly galdevia.IVideoEngineInternal* VideoEngine;
    internal readonly galdevia.IMediaEngineInternal* DeviceEngine;
    internal readonly CAudioConfig* AudioConfig;
    internal readonly CVideoConfig* VideoConfig;
    internal bool Running;
    internal bool ApplicationInBackground;
    internal string VmonAddress;
    internal int VmonPort;

    private IntPtr m_logFunction;
    private IntPtr m_logContext;
    private ApplicationCallbackHandler* m_callbackHandler;
    private readonly Queue<Action> m_applicationCallbacks = new Queue<Action>();

    private MediaEngine()
    {
        Native = NativeObject.New<CWebRTCMediaEngine>(this);
        AudioEngine = NativeObject.New<galdevia.IAudioEngineInternal>(this);
        VideoEngine = NativeObject.New<galdevia.IVideoEngineInternal>(this);
        DeviceEngine = NativeObject.New<galdevia.IMediaEngineInternal>(this);
        AudioConfig = (CAudioConfig*)Module1.AllocateNew((uint)sizeof(CAudioConfig));
        VideoConfig = (CVideoConfig*)Module1.AllocateNew((uint)sizeof(CVideoConfig));
    }

    /// <summary>
    /// The engines that exist now, oldest first; the machine's device events reach each of them.
    /// </summary>
    internal static MediaEngine[] All
    {
        get { lock (s_engines) { return s_engines.ToArray(); } }
    }

    internal static MediaEngine Create()
    {
        var engine = new MediaEngine();
        lock (s_engines)
        {
            s_engines.Add(engine);
        }
        return engine;
    }

    internal static MediaEngine From(void* native)
    {
        return NativeObject.Get<MediaEngine>(native);
    }

    internal void Release()
    {
        lock (s_engines)
        {
            s_engines.Remove(this);
        }
        ReleaseAudio();
        ReleasePlayback();
        ReleaseVideo();
        Running = false;
        NativeObject.Delete(DeviceEngine);
        NativeObject.Delete(VideoEngine);
        NativeObject.Delete(AudioEngine);
        NativeObject.Delete(Native);
        Module1.DeleteAudioConfig(AudioConfig, 1);
        Module1.DeleteVideoConfig(VideoConfig, 1);
    }

    // Each part of the engine frees what it holds when the engine is released.
    partial void ReleaseAudio();

    partial void ReleasePlayback();

    partial void ReleaseVideo();

    /// <summary>
    /// Writes a line through the registered log function; without one the line is dropped.
    /// </summary>
    internal void Log(LogLevel level, string tag, string message)
    {
        IntPtr function = m_logFunction;
        if (function != IntPtr.Zero)
        {
            Marshal.GetDelegateForFunctionPointer<LogFunctionDelegate>(function)(m_logContext, level, tag, message);
        }
    }

    /// <summary>
    /// Runs a callback into the library from a stand-in thread; what it throws goes to the log
    /// instead of ending the process.
    /// </summary>
    internal void Guard(string tag, Action callback)
    {
        try
        {
            callback();
        }
        catch (Exception exception)
        {
            Log(LogLevel.LOG_ERROR, tag, exception.ToString());
        }
    }

    internal void SetLogFunction(IntPtr function, IntPtr context)
    {
        m_logFunction = function;
        m_logContext = context;
    }

    internal void SetApplicationCallbackHandler(ApplicationCallbackHandler* handler)
    {
        m_callbackHandler = handler;
    }

    internal void ProcessApplicationCallbacks()
    {
        while (true)
        {
            Action callback;
            lock (m_applicationCallbacks)
            {
                if (m_applicationCallbacks.Count == 0)
                {
                    return;
                }
                callback = m_applicationCallbacks.Dequeue();
            }
            callback();
        }
    }
}

/// <summary>
/// Entry points of the stand-in media engine. Each takes the native object first.
/// </summary>
internal static unsafe partial class NativeMethods
{
    internal static CWebRTCMediaEngine* CreateMediaEngine()
    {
        return MediaEngine.Create().Native;
    }

    /// <summary>
    /// The engine keeps its own copies of both configurations.
    /// </summary>
    internal static void ConfigureMediaEngine(CWebRTCMediaEngine* engine, CAudioConfig* audioConfig, CVideoConfig* videoConfig)
    {
        MediaEngine state = MediaEngine.From(engine);
        Module1.CopyAudioConfig(state.AudioConfig, audioConfig);
        Module1.CopyVideoConfig(state.VideoConfig, videoConfig);
    }

    internal static void StartMediaEngine(CWebRTCMediaEngine* engine)
    {
        MediaEngine state = MediaEngine.From(engine);
        state.Running = true;
        state.Log(LogLevel.LOG_INFO, "MediaEngine", "Media engine started");
    }

    internal static void StopMediaEngine(CWebRTCMediaEngine* engine)
    {
        MediaEngine state = MediaEngine.From(engine);
        if (state.Running)
        {
            state.Running = false;
            state.Log(LogLevel.LOG_INFO, "MediaEngine", "Media engine stopped");
        }
    }

    internal static void ReleaseMediaEngine(CWebRTCMediaEngine* engine)
    {
        MediaEngine.From(engine).Release();
    }

    internal static void SetLogFunction(CWebRTCMediaEngine* engine, IntPtr function, IntPtr context)
    {
        MediaEngine.From(engine).SetLogFunction(function, context);
    }

    internal static void SetApplicationCallbackHandler(CWebRTCMediaEngine* engine, ApplicationCallbackHandler* handler)
    {
        MediaEngine.From(engine).SetApplicationCallbackHandler(handler);
    }

    internal static void ProcessApplicationCallbacks(CWebRTCMediaEngine* engine)
    {
        MediaEngine.From(engine).ProcessApplicationCallbacks();
    }

    /// <summary>
    /// The engine keeps the VMon destination it sends to and logs it.
    /// </summary>
    internal static void EnableVmon(galdevia.IMediaEngineInternal* engine, StdString* address, int port)
    {
        MediaEngine state = MediaEngine.From(engine);
        state.VmonAddress = new string(Module1.GetStringChars(address), 0, (int)Module1.GetStringLength(address), System.Text.Encoding.UTF8);
        state.VmonPort = port;
        state.Log(LogLevel.LOG_INFO, "MediaEngine", "VMon enabled to " + state.VmonAddress + ":" + port);
    }

    internal static void DisableVmon(galdevia.IMediaEngineInternal* engine)
    {
        MediaEngine state = MediaEngine.From(engine);
        state.VmonAddress = null;
        state.VmonPort = 0;
        state.Log(LogLevel.LOG_INFO, "MediaEngine", "VMon disabled");
    }

    internal static void ShutdownMediaEngine(galdevia.IMediaEngineInternal* engine)
    {
        StopMediaEngine(MediaEngine.From(engine).Native);
    }

    internal static void SetApplicationBackgroundStatus(galdevia.IMediaEngineInternal* engine, bool background)
    {
        MediaEngine.From(engine).ApplicationInBackground = background;
    }

    internal static galdevia.IAudioEngineInternal* GetAudioEngine(CWebRTCMediaEngine* engine)
    {
        return MediaEngine.From(engine).AudioEngine;
    }

    internal static galdevia.IVideoEngineInternal* GetVideoEngine(CWebRTCMediaEngine* engine)
    {
        return MediaEngine.From(engine).VideoEngine;
    }

    internal static galdevia.IMediaEngineInternal* GetMediaEngineInternal(CWebRTCMediaEngine* engine)
    {
        return MediaEngine.From(engine).DeviceEngine;
    }
}
