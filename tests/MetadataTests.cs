using Pelronix.Tests;
using Xunit;

namespace Pelronix.UnitTests
{
    public class MetadataTests
    {
        [Fact]
        public void TestInfoHasResultKeys()
        {
            var info = Metadata.GetTestInfo(TestType.Переключение_внимания_и_помехоустойчивость_ПВПУ);
            Assert.Equal(TestType.Переключение_внимания_и_помехоустойчивость_ПВПУ, info.TestType);
            Assert.NotEmpty(info.ResultKeys);
        }
    }
}
