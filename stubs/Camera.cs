// Stand-in for the engine's cameras: DirectShowVideoSource capture, the video device listener and
// the event timer. What a callback throws on a stand-in thread goes to Trace (MONO_TRACE_LISTENER).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using clientsdk.media;
using Galdevia.ClientServices.Media;
using webrtc.videocapturemodule;

namespace Galdevia.ClientServices.Media
{
    public static partial class MediaHost
    {
        /// <summary>
        /// A camera plugged into the machine, with the capture formats it can give.
        /// </summary>
        public sealed class Camera
        {
            public string Name { get; internal set; }
            public string Id { get; internal set; }
            public (int Width, int Height, int MaxRate)[] Formats { get; internal set; }
        }

        internal static readonly List<Camera> s_cameras = new List<Camera>();

        /// <summary>
        /// Whether the machine can replace or blur a camera's background; the stand-in does it in
        /// software, so it can unless this is turned off.
        /// </summary>
        public static bool VirtualBackgroundSupported { get; set; } = true;

        // The library's video device listeners and the device-updated callback each holds.
        internal static readonly Dictionary<IntPtr, IntPtr> s_videoDeviceListeners = new Dictionary<IntPtr, IntPtr>();

        /// <summary>
        /// Plugs a camera; the video device listeners are told.
        /// </summary>
        public static Camera PlugCamera(string name, string id, params (int Width, int Height, int MaxRate)[] formats)
        {
            var camera = new Camera { Name = name, Id = id, Formats = formats };
            lock (s_cameras)
            {
                s_cameras.Add(camera);
            }
            NotifyVideoDeviceListeners();
            return camera;
        }

        /// <summary>
        /// Unplugs the camera with this id; the video device listeners are told.
        /// </summary>
        public static void UnplugCamera(string id)
        {
            lock (s_cameras)
            {
                s_cameras.RemoveAll(camera => camera.Id == id);
            }
            NotifyVideoDeviceListeners();
        }

        private static unsafe void NotifyVideoDeviceListeners()
        {
            KeyValuePair<IntPtr, IntPtr>[] listeners;
            lock (s_videoDeviceListeners)
            {
                listeners = s_videoDeviceListeners.ToArray();
            }
            foreach (KeyValuePair<IntPtr, IntPtr> listener in listeners)
            {
                if (listener.Value != IntPtr.Zero && Module1.IsVideoDeviceListenerValid(*(uint*)listener.Key))
                {
                    ((delegate* unmanaged[Cdecl]<void>)listener.Value)();
                }
            }
        }
    }
}

/// <summary>
/// The state behind a DirectShowVideoSource: the camera it holds, its capture thread, the capture
/// callback and the virtual background settings.
/// </summary>
internal sealed unsafe class CaptureSource
{
    private static readonly List<CaptureSource> s_sources = new List<CaptureSource>();

    internal readonly DirectShowVideoSource* Native;
    internal readonly NativeVideoSource Video = new NativeVideoSource();
    internal IntPtr CaptureCallback;
    internal etVirtualBackgroundMode Mode;
    internal int BlurSize;
    internal byte[] Background;
    private MediaHost.Camera m_camera;
    private Thread m_thread;

    internal CaptureSource()
    {
        Native = NativeObject.New<DirectShowVideoSource>(this);
        lock (s_sources)
        {
            s_sources.Add(this);
        }
    }

    internal static CaptureSource From(DirectShowVideoSource* source)
    {
        return NativeObject.Get<CaptureSource>(source);
    }

    internal bool Running
    {
        get { return m_camera != null; }
    }

    internal static void Guard(string tag, Action callback)
    {
        try
        {
            callback();
        }
        catch (Exception exception)
        {
            Trace.TraceError(tag + ": " + exception);
        }
    }

    /// <summary>
    /// Opens the camera with this id at the largest of its formats that fits within width x height
    /// and whose rate, at most maxRate, reaches minRate and 1; it captures at that rate and size.
    /// A failure leaves a running capture as it was.
    /// </summary>
    internal CameraVideoSourceResult Open(string id, int width, int height, int minRate, int maxRate)
    {
        MediaHost.Camera camera;
        lock (MediaHost.s_cameras)
        {
            camera = MediaHost.s_cameras.FirstOrDefault(c => c.Id == id);
        }
        lock (s_sources)
        {
            if (camera == null)
            {
                return CameraVideoSourceResult.ErrorCameraNotFound;
            }
            if (s_sources.Any(source => source != this && source.m_camera == camera))
            {
                return CameraVideoSourceResult.ErrorCameraInUse;
            }
            var fits = camera.Formats.Where(f => f.Width <= width && f.Height <= height && Math.Min(f.MaxRate, maxRate) >= Math.Max(minRate, 1)).ToArray();
            if (fits.Length == 0)
            {
                return CameraVideoSourceResult.ErrorFormatNotFound;
            }
            var format = fits.OrderByDescending(f => f.Width * f.Height).ThenByDescending(f => f.MaxRate).First();
            Close();
            m_camera = camera;
            m_thread = new Thread(() => Capture(camera, (uint)format.Width, (uint)format.Height, Math.Min(format.MaxRate, maxRate))) { IsBackground = true };
            m_thread.Start();
        }
        return CameraVideoSourceResult.Success;
    }

    /// <summary>
    /// Stops the capture; no frame follows once this returns (unless called from the capture).
    /// </summary>
    internal void Close()
    {
        Thread thread = m_thread;
        m_camera = null;
        m_thread = null;
        if (thread != null && thread != Thread.CurrentThread)
        {
            thread.Join();
        }
    }

    internal void Delete()
    {
        lock (s_sources)
        {
            Close();
            s_sources.Remove(this);
        }
        Video.Release();
        NativeObject.Delete(Native);
    }

    private void Capture(MediaHost.Camera camera, uint width, uint height, int rate)
    {
        var clock = Stopwatch.StartNew();
        for (long frames = 1; m_camera == camera; frames++)
        {
            Thread.Sleep((int)Math.Max(0, frames * 1000 / rate - clock.ElapsedMilliseconds));
            Guard("DirectShowVideoSource", () =>
            {
                long start = clock.ElapsedMilliseconds;
                IVideoFrame* frame = NativeMethods.CreateVideoFrame(width, height);
                int blurTime = ApplyBackground(NativeMethods.VideoFramePlane(frame, 0), (int)(width * height));
                Video.Deliver(frame);
                NativeMethods.VideoFrameRelease(frame);
                IntPtr callback = CaptureCallback;
                if (callback != IntPtr.Zero)
                {
                    ((delegate* unmanaged[Cdecl]<int, int, void>)callback)((int)(clock.ElapsedMilliseconds - start), blurTime);
                }
            });
        }
    }

    /// <summary>
    /// Puts the background file's bytes in the Y plane, or blurs it over BlurSize pixels; returns
    /// the milliseconds it took.
    /// </summary>
    private int ApplyBackground(byte* y, int length)
    {
        var clock = Stopwatch.StartNew();
        byte[] background = Background;
        if (Mode == etVirtualBackgroundMode.etVirtualBackgroundModeImage && background != null)
        {
            Marshal.Copy(background, 0, (IntPtr)y, Math.Min(background.Length, length));
        }
        else if (Mode == etVirtualBackgroundMode.etVirtualBackgroundModeBlur)
        {
            for (int i = BlurSize; i < length; i++)
            {
                y[i] = (byte)((y[i] + y[i - BlurSize]) / 2);
            }
        }
        return (int)clock.ElapsedMilliseconds;
    }
}

internal static unsafe partial class Module1
{
    /// <summary>
    /// Whether the source captures.
    /// </summary>
    internal static bool DirectShowSourceIsRunning(DirectShowVideoSource* source)
    {
        return CaptureSource.From(source).Running;
    }

    internal static bool DirectShowSourceIsVirtualBackgroundSupported(DirectShowVideoSource* source)
    {
        return MediaHost.VirtualBackgroundSupported;
    }

    internal static bool DirectShowSourceSetVirtualBackground(DirectShowVideoSource* source, etVirtualBackgroundMode mode)
    {
        CaptureSource.From(source).Mode = mode;
        return true;
    }

    internal static etVirtualBackgroundMode DirectShowSourceGetVirtualBackground(DirectShowVideoSource* source)
    {
        return CaptureSource.From(source).Mode;
    }

    /// <summary>
    /// Sets the virtual background blur size; a negative size is refused.
    /// </summary>
    internal static bool DirectShowSourceSetBlurSize(DirectShowVideoSource* source, int size)
    {
        if (size < 0)
        {
            return false;
        }
        CaptureSource.From(source).BlurSize = size;
        return true;
    }

    /// <summary>
    /// The virtual background blur size.
    /// </summary>
    internal static int DirectShowSourceGetBlurSize(DirectShowVideoSource* source)
    {
        return CaptureSource.From(source).BlurSize;
    }

    internal static void DeleteDeviceListener(CVideoDeviceListener* listener, int flags)
    {
        DestroyVideoDeviceListener(listener);
        if ((flags & 1) != 0)
        {
            delete(listener, (uint)sizeof(CVideoDeviceListener));
        }
    }

    internal static void ConstructVideoDeviceListenerBase(CVideoDeviceListener* listener)
    {
        lock (MediaHost.s_videoDeviceListeners)
        {
            MediaHost.s_videoDeviceListeners[(IntPtr)listener] = IntPtr.Zero;
        }
    }

    internal static void DestructVideoDeviceListenerBase(CVideoDeviceListener* listener)
    {
        lock (MediaHost.s_videoDeviceListeners)
        {
            MediaHost.s_videoDeviceListeners.Remove((IntPtr)listener);
        }
    }
}

internal static unsafe partial class NativeMethods
{
    /// <summary>
    /// The cameras plugged now.
    /// </summary>
    internal static MediaHost.Camera[] CaptureDevices()
    {
        lock (MediaHost.s_cameras)
        {
            return MediaHost.s_cameras.ToArray();
        }
    }

    /// <summary>
    /// Sets the function the listener calls when a camera is plugged or unplugged.
    /// </summary>
    internal static void SetVideoDeviceListenerCallback(CVideoDeviceListener* listener, IntPtr deviceUpdated)
    {
        lock (MediaHost.s_videoDeviceListeners)
        {
            MediaHost.s_videoDeviceListeners[(IntPtr)listener] = deviceUpdated;
        }
    }

    internal static DirectShowVideoSource* CreateDirectShowSource()
    {
        return new CaptureSource().Native;
    }

    /// <summary>
    /// The source's video source, where its frames go.
    /// </summary>
    internal static IVideoSource* DirectShowSourceVideoSource(DirectShowVideoSource* source)
    {
        return CaptureSource.From(source).Video.Native;
    }

    /// <summary>
    /// Sets the function told each frame's processing and blur time, in milliseconds.
    /// </summary>
    internal static void DirectShowSourceSetCaptureCallback(DirectShowVideoSource* source, IntPtr callback)
    {
        CaptureSource.From(source).CaptureCallback = callback;
    }

    internal static CameraVideoSourceResult DirectShowSourceOpen(DirectShowVideoSource* source, string id, int width, int height, int minRate, int maxRate)
    {
        return CaptureSource.From(source).Open(id, width, height, minRate, maxRate);
    }

    internal static void DirectShowSourceStop(DirectShowVideoSource* source)
    {
        CaptureSource.From(source).Close();
    }

    /// <summary>
    /// Reads the background image file into the source; false when it can't be read.
    /// </summary>
    internal static bool DirectShowSourceLoadBackground(DirectShowVideoSource* source, string path)
    {
        try
        {
            CaptureSource.From(source).Background = File.ReadAllBytes(path);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    internal static void DeleteDirectShowSource(DirectShowVideoSource* source)
    {
        CaptureSource.From(source).Delete();
    }

    /// <summary>
    /// A timer that calls the callback every periodMs milliseconds until it is deleted.
    /// </summary>
    internal static galdevia.CEventTimer* CreateEventTimer(IntPtr callback, int periodMs)
    {
        var timer = new Timer(state => CaptureSource.Guard("CEventTimer", () => ((delegate* unmanaged[Cdecl]<void>)callback)()), null, periodMs, periodMs);
        return NativeObject.New<galdevia.CEventTimer>(timer);
    }

    internal static void DeleteEventTimer(galdevia.CEventTimer* timer)
    {
        NativeObject.Get<Timer>(timer).Dispose();
        NativeObject.Delete(timer);
    }
}
