/*
 * Checks what a MediaServicesInstance hands to the media engine, which MediaHost exposes as its
 * running flag, the converted audio and video configurations, the codec list, the vmon target and
 * the background flag. Instances come either from TestSupport.NewInstance or from
 * MediaServicesProvider with changed configurations. Each test then compares MediaHost's state
 * field by field with the managed settings. The log provider is set through a static method, so
 * the log test resets it to null in finally to keep it from reaching later tests.
 */
using System.Collections.Generic;
using Xunit;

namespace Galdevia.ClientServices.Media.Tests
{
    public class MediaServicesTests
    {
        private class Recorder : LogProvider
        {
            internal readonly List<string> Lines = new List<string>();

            public void onLogMessage(string msg, LogLevel level, string tag)
            {
                // Each line is built as level, tag and message joined by spaces, which is the
                // shape of the strings expected at the end of the log test.
                Lines.Add(level + " " + tag + " " + msg);
            }
        }

        [Fact]
        public void InstanceFromDefaultConfigurationsGivesItsInterfacesAndDisposesTwice()
        {
            MediaServicesInstance instance = TestSupport.NewInstance();
            Assert.True(MediaHost.EngineRunning);
            CAudioConfig audio = MediaHost.AudioConfiguration;
            // The values in the first test match the default managed configurations: DSCP 46, a
            // maximum port of 1535, wide band Opus and a receive compression gain of 9.
            // hasDscpPrecedence is false because dscpConfig defaults to null.
            Assert.Equal(46, audio.dscp);
            Assert.Equal(1535, audio.portRange.maxPort);
            Assert.Equal(etOPUS_CODEC_PROFILE_MODE.etOPUS_CODEC_PROFILE_MODE_WIDE_BAND, audio.opusMode);
            Assert.Equal(9, audio.receiveAutomaticGainControl.digitalCompressionGaindB);
            Assert.False(audio.hasDscpPrecedence);
            Assert.Empty(MediaHost.AudioCodecs);
            CVideoConfig video = MediaHost.VideoConfiguration;
            Assert.Equal(34, video.dscp);
            // A minimum video port of 1536 is the default 0x600 carried over.
            Assert.Equal(1536, video.portRange.minPort);
            Assert.Equal(etCONGESTION_CONTROL_ALGORITHM.etCONGESTION_CONTROL_ALGORITHM_GOOGLE, video.congestionControlAlgorithm);
            Assert.False(video.hasDscpPrecedence);
            Assert.NotNull(instance.getAudioInterface());
            Assert.NotNull(instance.getVideoInterface());
            Assert.NotNull(instance.getDeviceInterface());
            // A second Dispose on the same instance must complete without throwing.
            instance.Dispose();
            instance.Dispose();
        }

        [Fact]
        public void EngineHoldsTheConvertedChangedConfigurations()
        {
            var audio = new VoIPConfigurationAudio
            {
                dscpAudio = 40,
                minPortRange = 5000,
                maxPortRange = 5100,
                transmitAutomaticGainControlMode = AutomaticGainControlMode.FixedDigital,
                receiveAutomaticGainControlMode = AutomaticGainControlMode.Off,
                transmitAutomaticGainControlConfiguration = new AutomaticGainControlConfiguration(false, 6, 12),
                receiveAutomaticGainControlConfiguration = null,
                dscpConfig = new DSCPPrecedenceConfiguration(10, 18, 26, 34, 46),
                layer2Priority = Layer2PriorityMarking.Voice,
                listCodecs = new List<AudioCodec> { AudioCodec.Opus, AudioCodec.G722, AudioCodec.G711U, AudioCodec.G711A, AudioCodec.G729 }
            };
            var video = new VoIPConfigurationVideo
            {
                dscpVideo = 36,
                maxPortRange = 2100,
                maxVideoResolution = MaxVideoResolution.MAX_720P,
                congestionControlAlgorithm = CongestionControlAlgorithm.Vendor,
                dscpConfig = DSCPPrecedenceConfiguration.GetDefaultConfig(DSCPPrecedenceType.Video),
                layer2Priority = Layer2PriorityMarking.Automatic
            };
            // The instance is disposed when the using block ends; inside it, MediaHost holds the
            // converted form of the two configurations built above.
            using (MediaServicesProvider.instance().newProviderInstance(audio, video))
            {
                CAudioConfig a = MediaHost.AudioConfiguration;
                Assert.Equal(new[] { 40, 5000, 5100 }, new[] { a.dscp, a.portRange.minPort, a.portRange.maxPort });
                Assert.Equal(etAUTOMATIC_GAIN_CONTROL_MODE.etAUTOMATIC_GAIN_CONTROL_MODE_FIXED_DIGITAL, a.transmitAutomaticGainControlMode);
                Assert.Equal(etAUTOMATIC_GAIN_CONTROL_MODE.etAUTOMATIC_GAIN_CONTROL_MODE_OFF, a.receiveAutomaticGainControlMode);
                Assert.Equal(new[] { 6, 12 }, new[] { a.transmitAutomaticGainControl.targetLeveldBOv, a.transmitAutomaticGainControl.digitalCompressionGaindB });
                Assert.False(a.transmitAutomaticGainControl.limiterEnabled);
                // Setting the receive gain control configuration to null turns up as 0 for both
                // the target level and the compression gain.
                Assert.Equal(new[] { 0, 0 }, new[] { a.receiveAutomaticGainControl.targetLeveldBOv, a.receiveAutomaticGainControl.digitalCompressionGaindB });
                // A non-null dscpConfig sets hasDscpPrecedence and copies its five values in
                // order: routine, priority, immediate, flash and flash override, here 10, 18, 26,
                // 34 and 46.
                Assert.True(a.hasDscpPrecedence);
                Assert.Equal(new[] { 10, 18, 26, 34, 46 }, new[] { a.dscpPrecedence.routine, a.dscpPrecedence.priority, a.dscpPrecedence.immediate, a.dscpPrecedence.flash, a.dscpPrecedence.flashOverride });
                Assert.Equal(etLAYER_2_PRIORITY.etLAYER2_VOICE, a.layer2Priority);
                // Codecs reach the engine as their integer enum values, in the order of the list.
                Assert.Equal(audio.listCodecs.ConvertAll(c => (int)c), MediaHost.AudioCodecs);
                CVideoConfig v = MediaHost.VideoConfiguration;
                Assert.Equal(new[] { 36, 2100 }, new[] { v.dscp, v.portRange.maxPort });
                Assert.Equal(etMAX_VIDEO_RESOLUTION.etMAX_VIDEO_RESOLUTION_720P, v.maxVideoResolution);
                Assert.Equal(etCONGESTION_CONTROL_ALGORITHM.etCONGESTION_CONTROL_ALGORITHM_VENDOR, v.congestionControlAlgorithm);
                Assert.True(v.hasDscpPrecedence);
                Assert.Equal(video.dscpConfig.DscpFlashOverride, v.dscpPrecedence.flashOverride);
                Assert.Equal(etLAYER_2_PRIORITY.etLAYER2_AUTOMATIC, v.layer2Priority);
            }
        }

        [Fact]
        public void LogProviderReceivesTheEngineLinesWithLevelAndTag()
        {
            var recorder = new Recorder();
            MediaServicesInstance.setLogProvider(recorder);
            try
            {
                // The first instance logs its start and stop to the recorder. The second runs
                // after the provider is set to null, so its lines are not recorded and exactly two
                // lines are expected.
                TestSupport.NewInstance().Dispose();
                MediaServicesInstance.setLogProvider(null);
                TestSupport.NewInstance().Dispose();
            }
            finally
            {
                MediaServicesInstance.setLogProvider(null);
            }
            Assert.Equal(new[] { "LOG_INFO MediaEngine Media engine started", "LOG_INFO MediaEngine Media engine stopped" }, recorder.Lines);
        }

        [Fact]
        public void VmonEnableThenDisableAndObsoleteDeviceCalls()
        {
            using (MediaServicesInstance instance = TestSupport.NewInstance())
            {
                Device device = instance.getDeviceInterface();
                device.enableVmon("vmon-collector.example.net", 6000);
                Assert.Equal("vmon-collector.example.net", MediaHost.VmonAddress);
                // A second enableVmon replaces the earlier address and port. disableVmon then
                // clears the address to null and the port to 0.
                device.enableVmon("192.0.2.10", 5004);
                Assert.Equal("192.0.2.10", MediaHost.VmonAddress);
                Assert.Equal(5004, MediaHost.VmonPort);
                device.disableVmon();
                Assert.Null(MediaHost.VmonAddress);
                Assert.Equal(0, MediaHost.VmonPort);
                device.setApplicationBackgroundStatus(true);
                Assert.True(MediaHost.ApplicationInBackground);
                // shutdown stops the engine while the instance is still inside its using block.
                device.shutdown();
                Assert.False(MediaHost.EngineRunning);
            }
        }
    }
}
