using EvdaRel.Model.SbmCommon.Loader;
using Xunit;

namespace EvdaRel.Tests
{
    /// <summary>
    /// The connector BRIVANIA.dll beside EvdaRel.dll, whose type names WPF types (WpfShells; in ActionTests' collection,
    /// which gives them too); the action list and the actions are in ActionTests.
    /// </summary>
    [Collection("Connector")]
    public class LoaderTests
    {
        [Fact]
        public void LoaderCreatesConnectorByTypeNameOrGivesNull()
        {
            Suite.Tests.WpfShells.Install();
            var loader = new DphsbmLoader();

            Assert.Equal("BRIVANIA.RenvelinSbmService", loader.GetInstance("BRIVANIA.RenvelinSbmService").GetType().FullName);
            Assert.Null(loader.GetInstance("BRIVANIA.Missing"));
            Assert.Null(loader.GetInstance("MISSING.RenvelinSbmService"));
        }
    }
}
