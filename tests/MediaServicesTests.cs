using Xunit;

namespace Galdevia.ClientServices.Media.Tests
{
    public class MediaServicesTests
    {
        [Fact]
        public void InstanceFromDefaultConfigurationsGivesItsInterfacesAndDisposesTwice()
        {
            MediaServicesInstance instance = TestSupport.NewInstance();
            Assert.NotNull(instance.getAudioInterface());
            Assert.NotNull(instance.getVideoInterface());
            Assert.NotNull(instance.getDeviceInterface());
            instance.Dispose();
            instance.Dispose();
        }
    }
}
