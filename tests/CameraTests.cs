/*
 * Exercises CameraVideoSource against cameras that MediaHost plugs and unplugs, checking the
 * camera list, capture start and stop, start errors and virtual background settings. Each test
 * plugs a camera under its own id and unplugs it in a finally block, so no device is left for
 * later tests even when an assert fails. Start answers through a callback, so the Start helper
 * waits with TestSupport.PumpUntil until the callback has stored a result before any assert reads
 * it. Frames are watched through a CountingSink, which is set on the source before Start.
 */
using System.Linq;
using System.Threading;
using Xunit;

namespace Galdevia.ClientServices.Media.Tests
{
    public class CameraTests
    {
        /// <summary>
        /// Keeps the width and height of the latest frame it was handed and counts every frame, so
        /// the tests can check both the delivery and the size of what the camera mode produces.
        /// </summary>
        private sealed class CountingSink : VideoSink
        {
            internal int Count;
            internal (uint, uint) Size;

            public unsafe void handleVideoFrame(clientsdk.media.IVideoFrame* pVideoFrame)
            {
                // Width and height are read with index 0; for the camera plugged as (1280, 720,
                // 15) this gives (1280u, 720u).
                Size = (NativeMethods.VideoFrameWidth(pVideoFrame, 0), NativeMethods.VideoFrameHeight(pVideoFrame, 0));
                Count++;
            }
        }

        /// <summary>
        /// Start with this format succeeds on the camera plugged as (640, 480, 15) in the virtual
        /// background test.
        /// </summary>
        private static readonly VideoCaptureFormat Vga = new VideoCaptureFormat(640, 480, 10, 15);

        /// <summary>
        /// Returns null when no camera in the source's list has that GUID, which the plug test uses
        /// as its wait condition in both directions.
        /// </summary>
        private static CameraDevice Listed(CameraVideoSource source, string id)
        {
            return source.Cameras.FirstOrDefault(camera => camera.GUID == id);
        }

        // A null format starts the camera the plain way, without a format.
        private static CameraVideoSourceResult Start(CameraVideoSource source, CameraDevice camera, VideoCaptureFormat format)
        {
            // The nullable result stays null until the callback runs, so the null check is what
            // tells PumpUntil that the answer has arrived.
            CameraVideoSourceResult? result = null;
            if (format == null)
            {
                source.Start(camera, r => result = r);
            }
            else
            {
                source.Start(camera, format, r => result = r);
            }
            // If the callback never arrives, Assert.True fails the test here, so the Value read
            // below only happens once a result has been stored.
            Assert.True(TestSupport.PumpUntil(() => result != null));
            return result.Value;
        }

        [Fact]
        public void CamerasFollowPlugAndUnplug()
        {
            using (var source = new CameraVideoSource())
            {
                // The camera is plugged after the source exists, so it can only appear through the
                // source updating its list, and the test waits for that rather than expecting it
                // at once.
                MediaHost.PlugCamera("Desk camera", "cam-plug", (640, 480, 15));
                try
                {
                    Assert.True(TestSupport.PumpUntil(() => Listed(source, "cam-plug") != null));
                    Assert.Equal("Desk camera", Listed(source, "cam-plug").Name);
                }
                finally
                {
                    MediaHost.UnplugCamera("cam-plug");
                }
                // After unplugging, the test waits until the camera drops out of the same list.
                Assert.True(TestSupport.PumpUntil(() => Listed(source, "cam-plug") == null));
            }
        }

        [Fact]
        public void StartOnAListedCameraSendsFramesToTheSinkAndStopFreesIt()
        {
            // The camera is plugged before either source is created, so Listed finds it without
            // any waiting.
            MediaHost.PlugCamera("HD camera", "cam-start", (1280, 720, 15));
            try
            {
                using (var source = new CameraVideoSource())
                using (var other = new CameraVideoSource())
                {
                    CameraDevice camera = Listed(source, "cam-start");
                    var sink = new CountingSink();
                    Assert.True(source.setVideoSink(sink));
                    Assert.Equal(CameraVideoSourceResult.Success, Start(source, camera, null));
                    Assert.True(TestSupport.PumpUntil(() => sink.Count >= 2));
                    Assert.Equal((1280u, 720u), sink.Size);
                    // While the first source holds the camera, a second source asking for the same
                    // device gets ErrorCameraInUse rather than a shared stream.
                    Assert.Equal(CameraVideoSourceResult.ErrorCameraInUse, Start(other, camera, null));

                    // No frame follows Stop, and the camera is free for another source.
                    source.Stop();
                    int count = sink.Count;
                    // The 200 ms pause gives any late frame time to arrive, and an unchanged count
                    // then shows that Stop ended delivery.
                    Thread.Sleep(200);
                    Assert.Equal(count, sink.Count);
                    Assert.Equal(CameraVideoSourceResult.Success, Start(other, camera, null));
                }
            }
            finally
            {
                MediaHost.UnplugCamera("cam-start");
            }
        }

        [Fact]
        public void StartOnAnUnpluggedCameraOrAnUnofferedFormatFails()
        {
            MediaHost.PlugCamera("Desk camera", "cam-errors", (640, 480, 15));
            try
            {
                using (var source = new CameraVideoSource())
                {
                    CameraDevice camera = Listed(source, "cam-errors");
                    // Results are checked in three cases: an id that was never plugged gives
                    // ErrorCameraNotFound even with a usable format, 320x240 on a camera plugged
                    // only as 640x480 gives ErrorFormatNotFound, and a null camera gives
                    // ErrorUnknown.
                    Assert.Equal(CameraVideoSourceResult.ErrorCameraNotFound, Start(source, new CameraDevice("Gone", "cam-gone"), Vga));
                    Assert.Equal(CameraVideoSourceResult.ErrorFormatNotFound, Start(source, camera, new VideoCaptureFormat(320, 240, 15, 30)));
                    Assert.Equal(CameraVideoSourceResult.ErrorUnknown, Start(source, null, Vga));
                }
            }
            finally
            {
                MediaHost.UnplugCamera("cam-errors");
            }
        }

        [Fact]
        public void VirtualBackgroundModeAndBlurSizeRoundTripOnARunningCamera()
        {
            MediaHost.PlugCamera("Desk camera", "cam-vb", (640, 480, 15));
            try
            {
                using (var source = new CameraVideoSource())
                {
                    Assert.True(source.IsVirtualBackgroundSupported());
                    Assert.Equal(CameraVideoSourceResult.Success, Start(source, Listed(source, "cam-vb"), Vga));
                    Assert.True(source.SetVirtualBackgroundMode(VirtualBackgroundMode.Blur));
                    Assert.Equal(VirtualBackgroundMode.Blur, source.GetVirtualBackgroundMode());
                    Assert.True(source.SetVirtualBackgroundBlurSize(7));
                    Assert.Equal(7, source.GetVirtualBackgroundBlurSize());
                    // A negative blur size is refused with false and leaves the earlier size of 7
                    // in place.
                    Assert.False(source.SetVirtualBackgroundBlurSize(-1));
                    Assert.Equal(7, source.GetVirtualBackgroundBlurSize());
                    Assert.True(source.SetVirtualBackgroundMode(VirtualBackgroundMode.Off));
                    Assert.Equal(VirtualBackgroundMode.Off, source.GetVirtualBackgroundMode());
                    // A CaptureStatus built with null as its third argument returns null from
                    // GetVirtualBackgroundPerformance.
                    Assert.Null(new CaptureStatus(true, true, null).GetVirtualBackgroundPerformance());
                }
            }
            finally
            {
                MediaHost.UnplugCamera("cam-vb");
            }
        }
    }
}
