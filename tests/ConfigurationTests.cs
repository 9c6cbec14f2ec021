using Galdevia.ClientServices.Media;
using Xunit;

namespace Galdevia.ClientServices.Media.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void AudioConfigurationDefaultsAreEqualAndAChangeBreaksEquality()
        {
            var first = new VoIPConfigurationAudio();
            var second = new VoIPConfigurationAudio();
            Assert.Equal(46, first.dscpAudio);
            Assert.Equal(Layer2PriorityMarking.BestEffort, first.layer2Priority);
            Assert.True(first.Equals(second));
            second.opusMode = OpusCodecProfileMode.NarrowBand;
            Assert.False(first.Equals(second));
        }
    }
}
