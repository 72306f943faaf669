using System.Linq;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.SbmCommon.Loader;
using Xunit;

namespace EvdaRel.Tests
{
    /// <summary>
    /// The connector and the action types; the action list and the actions are in ActionTests.
    /// </summary>
    public class LoaderTests
    {
        [Fact]
        public void LoaderCreatesConnectorByTypeNameOrGivesNull()
        {
            FakeConnector.Install();
            var loader = new DphsbmLoader();

            Assert.Equal("BRIVANIA.RenvelinSbmService", loader.GetInstance("BRIVANIA.RenvelinSbmService").GetType().FullName);
            Assert.Null(loader.GetInstance("BRIVANIA.Missing"));
            Assert.Null(loader.GetInstance("MISSING.RenvelinSbmService"));
        }

        [Fact]
        public void ActionTypesAreListedInDisplayOrder()
        {
            Assert.Equal(new[] { 1, 0, 2, 3 }, new[] { ImageActionType.ScanToImage, ImageActionType.ScanToExplorer, ImageActionType.ScanToEmail, ImageActionType.ScanToRenvelin }
                .Select(x => x.Index()));
            Assert.True(ImageActionType.ScanToRenvelin.IsDependsCymerel());
            Assert.False(ImageActionType.ScanToImage.IsDependsCymerel());
        }
    }
}
