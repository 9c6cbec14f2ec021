// Stand-in for the engine's video frames (I420 YUV frames with a reference count) and for the
// native video source that hands frames to the sink the library registers on it.
using System;
using clientsdk.media;

internal static unsafe partial class Module1
{
    /// <summary>
    /// The YUV frame destructor: frees the plane buffer.
    /// </summary>
    internal static void YuvFrameRelease(AbstractYUVFrame* frame)
    {
        YUV420Prog* yuv = (YUV420Prog*)frame;
        DeallocateBytes((void*)yuv->data, yuv->dataSize);
        yuv->data = 0;
    }
}

/// <summary>
/// The state behind a native video source: the sink the library registered on it.
/// </summary>
internal sealed unsafe class NativeVideoSource
{
    internal readonly IVideoSource* Native;
    // The sink's functions: one called for each frame, one when the sink is detached or replaced.
    private IntPtr m_handleFrame;
    private IntPtr m_release;

    internal NativeVideoSource()
    {
        Native = NativeObject.New<IVideoSource>(this);
    }

    internal static NativeVideoSource From(IVideoSource* source)
    {
        return NativeObject.Get<NativeVideoSource>(source);
    }

    internal bool HasSink
    {
        get { return m_handleFrame != IntPtr.Zero; }
    }

    /// <summary>
    /// Registers the sink's frame function; zero detaches. The previous sink is told that it is
    /// released.
    /// </summary>
    internal void SetSink(IntPtr handleFrame, IntPtr release)
    {
        IntPtr previous;
        lock (this)
        {
            previous = m_release;
            m_handleFrame = handleFrame;
            m_release = release;
        }
        if (previous != IntPtr.Zero)
        {
            ((delegate* unmanaged[Cdecl]<void>)previous)();
        }
    }

    /// <summary>
    /// Hands a frame to the registered sink; false when there is none.
    /// </summary>
    internal bool Deliver(IVideoFrame* frame)
    {
        IntPtr handleFrame = m_handleFrame;
        if (handleFrame == IntPtr.Zero)
        {
            return false;
        }
        ((delegate* unmanaged[Cdecl]<IVideoFrame*, void>)handleFrame)(frame);
        return true;
    }

    internal void Release()
    {
        SetSink(IntPtr.Zero, IntPtr.Zero);
        NativeObject.Delete(Native);
    }
}

internal static unsafe partial class NativeMethods
{
    /// <summary>
    /// A new I420 frame with one reference; the planes start black.
    /// </summary>
    internal static IVideoFrame* CreateVideoFrame(uint width, uint height)
    {
        YUV420Prog* frame = (YUV420Prog*)Module1.AllocateNew((uint)sizeof(YUV420Prog));
        frame->referenceCount = 1;
        frame->width = width;
        frame->height = height;
        frame->dataSize = width * height * 3 / 2;
        byte* data = (byte*)Module1.AllocateOrNull(frame->dataSize);
        for (uint i = width * height; i < frame->dataSize; i++)
        {
            data[i] = 128;
        }
        frame->data = (int)data;
        return (IVideoFrame*)frame;
    }

    internal static void VideoFrameAddRef(IVideoFrame* frame)
    {
        Module1.AddFrameReference((AbstractYUVFrame*)frame);
    }

    /// <summary>
    /// Drops one reference; the last one destroys the frame.
    /// </summary>
    internal static void VideoFrameRelease(IVideoFrame* frame)
    {
        Module1.ReleaseFrameReference((AbstractYUVFrame*)frame);
    }

    internal static uint VideoFrameWidth(IVideoFrame* frame, uint plane)
    {
        return Module1.GetYuv420PlaneWidth((YUV420Prog*)frame, plane);
    }

    internal static uint VideoFrameHeight(IVideoFrame* frame, uint plane)
    {
        return Module1.GetYuv420PlaneHeight((YUV420Prog*)frame, plane);
    }

    /// <summary>
    /// The first byte of a plane: Y, then U, then V.
    /// </summary>
    internal static byte* VideoFramePlane(IVideoFrame* frame, uint plane)
    {
        byte* data = (byte*)((YUV420Prog*)frame)->data;
        for (uint previous = 0; previous < plane; previous++)
        {
            data += VideoFrameWidth(frame, previous) * VideoFrameHeight(frame, previous);
        }
        return data;
    }

    /// <summary>
    /// Registers the functions that receive a source's frames; zero detaches the sink.
    /// </summary>
    internal static void VideoSourceSetSink(IVideoSource* source, IntPtr handleVideoFrame, IntPtr release)
    {
        NativeVideoSource.From(source).SetSink(handleVideoFrame, release);
    }
}
