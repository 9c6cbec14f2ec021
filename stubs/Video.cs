// Stand-in for the engine's video channels (each with a remote video source and a local video
// sink, receiving state and inactivity told to the channel listener), video DSCP, CPU adaptive
// video and CPU thresholds.
using System;
using System.Collections.Generic;
using System.Threading;
using clientsdk.media;
using Galdevia.ClientServices.Media;

/// <summary>
/// One video channel: the source of its remote frames, the sink that takes its local frames and
/// whether remote frames are arriving.
/// </summary>
internal sealed unsafe class VideoChannel
{
    internal readonly int Id;
    internal readonly NativeVideoSource RemoteSource = new NativeVideoSource();
    internal readonly IVideoSink* LocalSink;
    internal bool Receiving;
    internal bool Inactive;
    internal int LastFrameTick;
    // The frames the library sent through the local sink: how many, and the size of the last one.
    internal int LocalFrames;
    internal int LocalWidth;
    internal int LocalHeight;

    internal VideoChannel(int id)
    {
        Id = id;
        LocalSink = NativeObject.New<IVideoSink>(this);
    }

    internal void Release()
    {
        RemoteSource.Release();
        NativeObject.Delete(LocalSink);
    }
}

internal sealed unsafe partial class MediaEngine
{
    // A channel that has had no frame for this long goes inactive.
    private const int VideoInactiveAfterMs = 200;

    private readonly Dictionary<int, VideoChannel> m_videoChannels = new Dictionary<int, VideoChannel>();
    private readonly Dictionary<int, (int, int, int, int)> m_cpuThresholds = new Dictionary<int, (int, int, int, int)>();
    private CVideoChannelListenerImpl* m_videoChannelListener;
    private Timer m_videoTimer;

    /// <summary>
    /// The engine whose channel listener leads to the given video interface.
    /// </summary>
    internal static MediaEngine OfVideoInterface(VideoInterface video)
    {
        return Array.Find(All, engine => engine.ServesVideoInterface(video));
    }

    private bool ServesVideoInterface(VideoInterface video)
    {
        lock (m_videoChannels)
        {
            return m_videoChannelListener != null && Module1.GetVideoInterface((VideoInterfaceRoot*)((byte*)m_videoChannelListener + 4)) == video;
        }
    }

    internal void SetVideoChannelListener(CVideoChannelListenerImpl* listener)
    {
        lock (m_videoChannels)
        {
            m_videoChannelListener = listener;
        }
    }

    /// <summary>
    /// The channel with the given id, created when first named.
    /// </summary>
    internal VideoChannel GetVideoChannel(int id)
    {
        lock (m_videoChannels)
        {
            if (!m_videoChannels.TryGetValue(id, out VideoChannel channel))
            {
                channel = new VideoChannel(id);
                m_videoChannels.Add(id, channel);
            }
            return channel;
        }
    }

    /// <summary>
    /// A remote frame arrives on a channel: the channel receives (resuming if it had gone
    /// inactive) and its source hands the frame to the registered sink.
    /// </summary>
    internal void DeliverVideoFrame(int id, int width, int height)
    {
        VideoChannel channel = GetVideoChannel(id);
        lock (m_videoChannels)
        {
            if (m_videoTimer == null)
            {
                m_videoTimer = new Timer(CheckVideoChannels, null, VideoInactiveAfterMs / 4, VideoInactiveAfterMs / 4);
            }
            channel.LastFrameTick = Environment.TickCount;
            channel.Receiving = true;
            if (channel.Inactive)
            {
                channel.Inactive = false;
                NotifyVideoChannel(id, false);
            }
        }
        IVideoFrame* frame = NativeMethods.CreateVideoFrame((uint)width, (uint)height);
        channel.RemoteSource.Deliver(frame);
        NativeMethods.VideoFrameRelease(frame);
    }

    /// <summary>
    /// The timer: a receiving channel without a frame for a while goes inactive.
    /// </summary>
    private void CheckVideoChannels(object unused)
    {
        lock (m_videoChannels)
        {
            foreach (VideoChannel channel in m_videoChannels.Values)
            {
                if (channel.Receiving && Environment.TickCount - channel.LastFrameTick >= VideoInactiveAfterMs)
                {
                    channel.Receiving = false;
                    channel.Inactive = true;
                    NotifyVideoChannel(channel.Id, true);
                }
            }
        }
    }

    private void NotifyVideoChannel(int id, bool inactive)
    {
        if (m_videoChannelListener != null)
        {
            Guard("VideoEngine", () =>
            {
                if (inactive)
                {
                    Module1.NotifyVideoInactive(m_videoChannelListener, id);
                }
                else
                {
                    Module1.NotifyVideoResumed(m_videoChannelListener, id);
                }
            });
        }
    }

    internal bool RegisterCPUThreshold(int type, (int, int, int, int) values)
    {
        lock (m_cpuThresholds)
        {
            if (m_cpuThresholds.ContainsKey(type))
            {
                return false;
            }
            m_cpuThresholds.Add(type, values);
            return true;
        }
    }

    internal bool UnregisterCPUThreshold(int type)
    {
        lock (m_cpuThresholds)
        {
            return m_cpuThresholds.Remove(type);
        }
    }

    internal bool IsCPUThresholdRegistered(int type, (int, int, int, int) values)
    {
        lock (m_cpuThresholds)
        {
            return m_cpuThresholds.TryGetValue(type, out var registered) && registered.Equals(values);
        }
    }

    partial void ReleaseVideo()
    {
        lock (m_videoChannels)
        {
            m_videoTimer?.Dispose();
            foreach (VideoChannel channel in m_videoChannels.Values)
            {
                channel.Release();
            }
            m_videoChannels.Clear();
        }
    }
}

internal static unsafe partial class NativeMethods
{
    internal static void VideoEngineSetChannelListener(galdevia.IVideoEngineInternal* engine, CVideoChannelListenerImpl* listener)
    {
        MediaEngine.From(engine).SetVideoChannelListener(listener);
    }

    internal static bool VideoEngineIsVideoReceiving(galdevia.IVideoEngineInternal* engine, int channel)
    {
        return MediaEngine.From(engine).GetVideoChannel(channel).Receiving;
    }

    /// <summary>
    /// DSCP is a 6-bit field; a value outside 0..63 is refused.
    /// </summary>
    internal static bool VideoEngineSetDscp(galdevia.IVideoEngineInternal* engine, int dscp)
    {
        if (dscp < 0 || dscp > 63)
        {
            return false;
        }
        MediaEngine.From(engine).VideoConfig->dscp = dscp;
        return true;
    }

    internal static bool VideoEngineEnableCPUAdaptiveVideo(galdevia.IVideoEngineInternal* engine, bool enable)
    {
        MediaEngine.From(engine).VideoConfig->cpuAdaptiveVideoEnabled = enable;
        return true;
    }

    /// <summary>
    /// One threshold per type; registering a type that has one fails until it is unregistered.
    /// </summary>
    internal static bool VideoEngineRegisterCPUThreshold(galdevia.IVideoEngineInternal* engine, int type, int processPercent, int totalPercent, int samples, int triggerPercent)
    {
        return MediaEngine.From(engine).RegisterCPUThreshold(type, (processPercent, totalPercent, samples, triggerPercent));
    }

    internal static bool VideoEngineUnregisterCPUThreshold(galdevia.IVideoEngineInternal* engine, int type)
    {
        return MediaEngine.From(engine).UnregisterCPUThreshold(type);
    }

    /// <summary>
    /// Whether the type has a threshold with these values.
    /// </summary>
    internal static bool VideoEngineIsCPUThresholdRegistered(galdevia.IVideoEngineInternal* engine, int type, int processPercent, int totalPercent, int samples, int triggerPercent)
    {
        return MediaEngine.From(engine).IsCPUThresholdRegistered(type, (processPercent, totalPercent, samples, triggerPercent));
    }

    internal static IVideoSource* VideoEngineGetRemoteVideoSource(galdevia.IVideoEngineInternal* engine, int channel)
    {
        return MediaEngine.From(engine).GetVideoChannel(channel).RemoteSource.Native;
    }

    internal static IVideoSink* VideoEngineGetLocalVideoSink(galdevia.IVideoEngineInternal* engine, int channel)
    {
        return MediaEngine.From(engine).GetVideoChannel(channel).LocalSink;
    }

    /// <summary>
    /// The local sink takes a frame to send on its channel.
    /// </summary>
    internal static void VideoSinkHandleFrame(IVideoSink* sink, IVideoFrame* frame)
    {
        VideoChannel channel = NativeObject.Get<VideoChannel>(sink);
        lock (channel)
        {
            channel.LocalFrames++;
            channel.LocalWidth = (int)VideoFrameWidth(frame, 0);
            channel.LocalHeight = (int)VideoFrameHeight(frame, 0);
        }
    }
}

namespace Galdevia.ClientServices.Media
{
    public static partial class MediaHost
    {
        /// <summary>
        /// A remote frame of the given size arrives on a channel of the engine behind the video
        /// interface. Stopping is simply delivering no more.
        /// </summary>
        public static void DeliverVideoFrame(VideoInterface video, int channel, int width, int height)
        {
            MediaEngine.OfVideoInterface(video).DeliverVideoFrame(channel, width, height);
        }

        /// <summary>
        /// The frames the library gave to a channel's local sink: how many, and the last one's size.
        /// </summary>
        public static (int Count, int Width, int Height) GetLocalVideoFrames(VideoInterface video, int channel)
        {
            VideoChannel videoChannel = MediaEngine.OfVideoInterface(video).GetVideoChannel(channel);
            lock (videoChannel)
            {
                return (videoChannel.LocalFrames, videoChannel.LocalWidth, videoChannel.LocalHeight);
            }
        }

        public static unsafe int GetVideoDscp(VideoInterface video)
        {
            return MediaEngine.OfVideoInterface(video).VideoConfig->dscp;
        }

        public static unsafe bool IsCPUAdaptiveVideoEnabled(VideoInterface video)
        {
            return MediaEngine.OfVideoInterface(video).VideoConfig->cpuAdaptiveVideoEnabled;
        }
    }
}
