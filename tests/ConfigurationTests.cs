/*
 * Pins the default values of the audio, video, DSCP precedence and automatic gain control
 * configuration classes, and the rules their Equals methods follow. Each test builds fresh
 * instances, checks the defaults, then changes one setting at a time to show which fields take
 * part in equality. Reference-typed settings, such as the codec list, the DSCP configuration and
 * the gain control configuration, are compared by content. A null on one side only makes two
 * instances unequal, while null on both sides counts as equal.
 */
using System.Collections.Generic;
using Xunit;

namespace Galdevia.ClientServices.Media.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void AudioConfigurationDefaultsAndEquality()
        {
            var first = new VoIPConfigurationAudio();
            var second = new VoIPConfigurationAudio();
            // The seven integer defaults are compared as one ordered array: DSCP, a port range of
            // 1024 to 1535, the DTMF and Opus payload types, then the first and periodic ping
            // intervals.
            Assert.Equal(new[] { 46, 1024, 1535, 120, 116, 2, 15 }, new[] { first.dscpAudio, first.minPortRange, first.maxPortRange,
                first.dtmfPayloadType, first.opusPayloadType, first.firstPingInterval, first.periodicPingInterval });
            Assert.Equal(OpusCodecProfileMode.WideBand, first.opusMode);
            Assert.Equal(Layer2PriorityMarking.BestEffort, first.layer2Priority);
            Assert.True(first.automaticDscpConfigurationEnabled);
            Assert.False(first.disableSilenceSup);
            // The codec list defaults to an empty list, not null, which lets the next test call
            // Add on it directly.
            Assert.Empty(first.listCodecs);
            Assert.Null(first.dscpConfig);
            Assert.Equal("", first.toneFilePath);
            // Two freshly built instances compare equal, and changing only opusMode is enough to
            // make them differ.
            Assert.True(first.Equals(second));
            second.opusMode = OpusCodecProfileMode.NarrowBand;
            Assert.False(first.Equals(second));
        }

        [Fact]
        public void AudioEqualityComparesReferenceSettingsByValueAndNullOnOneSideOnly()
        {
            var first = new VoIPConfigurationAudio();
            var second = new VoIPConfigurationAudio();
            // The first instance fills its default list while the second gets a new list with the
            // same codec, and the two still compare equal, so lists are compared by content. The
            // same holds for the default audio DSCP configuration set against one built from five
            // 46s.
            first.listCodecs.Add(AudioCodec.Opus);
            second.listCodecs = new List<AudioCodec> { AudioCodec.Opus };
            first.dscpConfig = DSCPPrecedenceConfiguration.GetDefaultConfig(DSCPPrecedenceType.Audio);
            second.dscpConfig = new DSCPPrecedenceConfiguration(46, 46, 46, 46, 46);
            Assert.True(first.Equals(second));
            second.listCodecs.Add(AudioCodec.G722);
            Assert.False(first.Equals(second));
            // A null codec list on one side makes the instances unequal, whichever of the two
            // Equals is called on.
            second.listCodecs = null;
            Assert.False(first.Equals(second));
            Assert.False(second.Equals(first));
            second.listCodecs = new List<AudioCodec> { AudioCodec.Opus };
            // Turning the limiter off in the receive gain control settings makes the instances
            // differ; once both receive settings are null, they compare equal again.
            second.receiveAutomaticGainControlConfiguration.setLimiterEnabled(false);
            Assert.False(first.Equals(second));
            second.receiveAutomaticGainControlConfiguration = null;
            Assert.False(second.Equals(first));
            first.receiveAutomaticGainControlConfiguration = null;
            Assert.True(second.Equals(first));
            // The tone file paths differ only in letter case, and that difference alone makes the
            // instances unequal.
            second.toneFilePath = "A.wav";
            first.toneFilePath = "a.wav";
            Assert.False(first.Equals(second));
            Assert.False(first.Equals(null));
        }

        [Fact]
        public void VideoConfigurationDefaultsAndEquality()
        {
            var first = new VoIPConfigurationVideo();
            var second = new VoIPConfigurationVideo();
            // 0x600 and 0x7FF give a default video port range of 1536 to 2047; the last two values
            // are the bandwidth limits of 1280 and 512 kbps.
            Assert.Equal(new[] { 34, 0x600, 0x7FF, 2, 15, 1280, 512 }, new[] { first.dscpVideo, first.minPortRange, first.maxPortRange,
                first.firstVideoPingInterval, first.periodicVideoPingInterval, first.anyNetworkBandwidthLimitKbps, first.cellularNetworkBandwidthLimitKbps });
            Assert.Equal(new[] { true, false, true, true, false, true, true }, new[] { first.enabled, first.h263Enabled, first.cpuAdaptiveVideoEnabled,
                first.automaticDscpConfigurationEnabled, first.enableMultipleVideoStreamSupport, first.retransmissionEnabled, first.h264HighProfileEnabled });
            Assert.Equal(BfcpTransportMode.Disabled, first.bfcpMode);
            Assert.Equal(CongestionControlAlgorithm.Google, first.congestionControlAlgorithm);
            Assert.Equal(MaxVideoResolution.MAX_AUTO, first.maxVideoResolution);
            Assert.Equal(ForwardErrorCorrection.None, first.forwardErrorCorrection);
            Assert.Equal(VideoCodecVendor.Radvision, first.videoCodecVendor);
            Assert.Equal(Layer2PriorityMarking.BestEffort, first.layer2Priority);
            Assert.Null(first.dscpConfig);
            Assert.True(first.Equals(second));
            // A default video DSCP configuration against a null one is unequal both ways, and a
            // configuration built from five 34s equals that default.
            second.dscpConfig = DSCPPrecedenceConfiguration.GetDefaultConfig(DSCPPrecedenceType.Video);
            Assert.False(first.Equals(second));
            Assert.False(second.Equals(first));
            first.dscpConfig = new DSCPPrecedenceConfiguration(34, 34, 34, 34, 34);
            Assert.True(first.Equals(second));
            first.maxPortRange = 2048;
            Assert.False(first.Equals(second));
            // A video configuration never equals an audio configuration.
            Assert.False(second.Equals(new VoIPConfigurationAudio()));
            // The codec vendor and the H.264 high profile flag take part in equality, as the last
            // two checks show.
            Assert.False(new VoIPConfigurationVideo { videoCodecVendor = VideoCodecVendor.Vanguard }.Equals(new VoIPConfigurationVideo()));
            Assert.False(new VoIPConfigurationVideo { h264HighProfileEnabled = false }.Equals(new VoIPConfigurationVideo()));
        }

        [Fact]
        public void DscpDefaultsPerMediaTypeAndEquality()
        {
            DSCPPrecedenceConfiguration audio = DSCPPrecedenceConfiguration.GetDefaultConfig(DSCPPrecedenceType.Audio);
            DSCPPrecedenceConfiguration video = DSCPPrecedenceConfiguration.GetDefaultConfig(DSCPPrecedenceType.Video);
            Assert.Equal(new[] { 46, 46, 46, 46, 46 }, new[] { audio.DscpRoutine, audio.DscpPriority, audio.DscpImmediate, audio.DscpFlash, audio.DscpFlashOverride });
            Assert.Equal(new[] { 34, 34, 34, 34, 34 }, new[] { video.DscpRoutine, video.DscpPriority, video.DscpImmediate, video.DscpFlash, video.DscpFlashOverride });
            // A type value beyond the audio and video ones gives null instead of a configuration.
            Assert.Null(DSCPPrecedenceConfiguration.GetDefaultConfig((DSCPPrecedenceType)2));
            Assert.True(audio.Equals(new DSCPPrecedenceConfiguration(46, 46, 46, 46, 46)));
            // Changing only the last of the five values from 46 to 47 breaks equality, so all five
            // fields are compared.
            Assert.False(audio.Equals(new DSCPPrecedenceConfiguration(46, 46, 46, 46, 47)));
            Assert.False(audio.Equals(video));
            Assert.False(audio.Equals(null));
        }

        [Fact]
        public void AutomaticGainControlDefaultsAndEquality()
        {
            var agc = new AutomaticGainControlConfiguration();
            Assert.True(agc.isLimiterEnabled());
            Assert.Equal(3, agc.getTargetLeveldBOv());
            Assert.Equal(9, agc.getDigitalCompressionGaindB());
            // The constructor takes the limiter flag, the target level and the compression gain in
            // that order, matching the defaults true, 3 and 9.
            Assert.True(agc.Equals(new AutomaticGainControlConfiguration(true, 3, 9)));
            Assert.False(agc.Equals(new AutomaticGainControlConfiguration(false, 3, 9)));
            Assert.False(agc.Equals(new AutomaticGainControlConfiguration(true, 4, 9)));
            Assert.False(agc.Equals(new AutomaticGainControlConfiguration(true, 3, 10)));
            Assert.False(agc.Equals(null));
        }
    }
}
