/*
 * Tests a fresh instance's video interface by feeding frames in through MediaHost and reading
 * state back out. Remote sources route one channel's frames to a single sink, local sinks hand
 * frames back to the engine, and channels raise inactive and resumed events as frames stop and
 * restart. CPU thresholds, DSCP and CPU-adaptive video are checked for both return values and
 * effect.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace Galdevia.ClientServices.Media.Tests
{
    public class VideoTests
    {
        /// <summary>
        /// Stores the width and height of each frame it receives, in arrival order, so a test can
        /// tell which frames reached which sink.
        /// </summary>
        private sealed class RecordingSink : VideoSink
        {
            internal readonly List<(uint, uint)> Frames = new List<(uint, uint)>();

            public unsafe void handleVideoFrame(clientsdk.media.IVideoFrame* pVideoFrame)
            {
                Frames.Add((NativeMethods.VideoFrameWidth(pVideoFrame, 0), NativeMethods.VideoFrameHeight(pVideoFrame, 0)));
            }
        }

        [Fact]
        public void RemoteSourceHandsChannelFramesToItsSinkUntilReplacedOrDetached()
        {
            using (MediaServicesInstance instance = TestSupport.NewInstance())
            {
                VideoInterface video = instance.getVideoInterface();
                VideoSource source = video.getRemoteVideoSource(1);
                RecordingSink first = new RecordingSink(), second = new RecordingSink();
                Assert.True(source.setVideoSink(first));
                // The channel 2 frame must be ignored, because a source's sink only gets frames of
                // its own channel, so first holds just the 320x240 frame.
                MediaHost.DeliverVideoFrame(video, 1, 320, 240);
                MediaHost.DeliverVideoFrame(video, 2, 640, 480);
                Assert.Equal(new[] { (320u, 240u) }, first.Frames);

                // A second source object of the same channel replaces the sink.
                Assert.True(video.getRemoteVideoSource(1).setVideoSink(second));
                MediaHost.DeliverVideoFrame(video, 1, 1280, 720);
                Assert.Single(first.Frames);
                Assert.Equal(new[] { (1280u, 720u) }, second.Frames);

                // Passing null detaches the sink and still counts as success, so the next channel
                // 1 frame reaches no sink.
                Assert.True(source.setVideoSink(null));
                MediaHost.DeliverVideoFrame(video, 1, 320, 240);
                Assert.Single(second.Frames);

                // Disposing the source detaches the sink it set.
                source.setVideoSink(first);
                ((IDisposable)source).Dispose();
                MediaHost.DeliverVideoFrame(video, 1, 320, 240);
                Assert.Single(first.Frames);

                // The engine releases a sink still set when the instance goes.
                video.getRemoteVideoSource(3).setVideoSink(second);
            }
        }

        [Fact]
        public void ChannelGoesInactiveWhenFramesStopAndResumesWithTheNext()
        {
            using (MediaServicesInstance instance = TestSupport.NewInstance())
            {
                VideoInterface video = instance.getVideoInterface();
                var events = new List<string>();
                video.VideoInactive += (sender, e) => events.Add("inactive " + e.ChannelId);
                video.VideoResumed += (sender, e) => events.Add("resumed " + e.ChannelId);
                Assert.False(video.isVideoReceiving(2));

                // Frames that keep coming keep the channel receiving.
                for (int i = 0; i < 10; i++)
                {
                    MediaHost.DeliverVideoFrame(video, 2, 160, 120);
                    // Frames 25 ms apart, about 250 ms in total, are expected to keep channel 2
                    // receiving, while channel 1, which got none, stays not receiving.
                    Thread.Sleep(25);
                }
                Assert.True(video.isVideoReceiving(2));
                Assert.False(video.isVideoReceiving(1));

                // Once frames stop, the inactive event is awaited with PumpUntil so that work
                // posted to this thread's dispatcher can run, and receiving must then read false.
                Assert.True(TestSupport.PumpUntil(() => events.Count == 1));
                Assert.False(video.isVideoReceiving(2));
                // A single new frame flips the channel back to receiving at once, while the
                // resumed event arrives later and is awaited the same way.
                MediaHost.DeliverVideoFrame(video, 2, 160, 120);
                Assert.True(video.isVideoReceiving(2));
                Assert.True(TestSupport.PumpUntil(() => events.Count == 2));
                Assert.Equal(new[] { "inactive 2", "resumed 2" }, events);
            }
        }

        [Fact]
        public void LocalSinkPassesFramesToTheEngineUntilShutDown()
        {
            using (MediaServicesInstance instance = TestSupport.NewInstance())
            {
                VideoInterface video = instance.getVideoInterface();
                VideoSink local = video.getLocalVideoSink(1);
                video.getRemoteVideoSource(2).setVideoSink(local);
                MediaHost.DeliverVideoFrame(video, 2, 640, 360);
                MediaHost.DeliverVideoFrame(video, 2, 320, 180);
                // The channel 1 local sink fed by remote channel 2 has passed on both frames, with
                // the 320x180 size of the last one; channel 2 never had a local sink, so it reads
                // all zeros.
                Assert.Equal((2, 320, 180), MediaHost.GetLocalVideoFrames(video, 1));
                Assert.Equal((0, 0, 0), MediaHost.GetLocalVideoFrames(video, 2));

                ((IDisposable)local).Dispose();
                MediaHost.DeliverVideoFrame(video, 2, 640, 360);
                // After disposal the local sink stops passing frames on, so the count stays at 2.
                Assert.Equal(2, MediaHost.GetLocalVideoFrames(video, 1).Count);
            }
        }

        [Fact]
        public void CPUThresholdRegistersOncePerTypeUntilUnregistered()
        {
            using (MediaServicesInstance instance = TestSupport.NewInstance())
            {
                VideoInterface video = instance.getVideoInterface();
                var threshold = new CPUThresholdConfiguration();
                // A default configuration registers under CPU_THRESHOLD_EXCEED1 only, a second
                // registration fails, and unregistering succeeds once, then returns false.
                Assert.False(video.isThresholdAlreadyRegistered(CPUThresholdType.CPU_THRESHOLD_EXCEED1, threshold));
                Assert.True(video.registerCPUThresholdConfig(threshold));
                Assert.False(video.registerCPUThresholdConfig(threshold));
                Assert.True(video.isThresholdAlreadyRegistered(CPUThresholdType.CPU_THRESHOLD_EXCEED1, threshold));
                Assert.False(video.isThresholdAlreadyRegistered(CPUThresholdType.CPU_THRESHOLD_BELOW, threshold));
                Assert.True(video.unRegisterCPUThresholdConfig(CPUThresholdType.CPU_THRESHOLD_EXCEED1));
                Assert.False(video.isThresholdAlreadyRegistered(CPUThresholdType.CPU_THRESHOLD_EXCEED1, threshold));
                Assert.False(video.unRegisterCPUThresholdConfig(CPUThresholdType.CPU_THRESHOLD_EXCEED1));
            }
        }

        [Fact]
        public void DscpAndCPUAdaptiveVideoReachTheEngine()
        {
            using (MediaServicesInstance instance = TestSupport.NewInstance())
            {
                VideoInterface video = instance.getVideoInterface();
                // 34 is the starting DSCP, and 46 is accepted, while 64 falls outside the 6-bit
                // DSCP range of 0 to 63 and is rejected.
                Assert.Equal(34, MediaHost.GetVideoDscp(video));
                Assert.True(video.setDscp(46));
                Assert.Equal(46, MediaHost.GetVideoDscp(video));
                Assert.False(video.setDscp(64));
                Assert.Equal(46, MediaHost.GetVideoDscp(video));

                // CPU-adaptive video starts enabled, and turning it off must be visible in the
                // engine.
                Assert.True(MediaHost.IsCPUAdaptiveVideoEnabled(video));
                Assert.True(video.enableCPUAdaptiveVideo(false));
                Assert.False(MediaHost.IsCPUAdaptiveVideoEnabled(video));
            }
        }
    }
}
