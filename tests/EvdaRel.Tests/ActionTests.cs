using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.ImageAction.Actions;
using EvdaRel.Model.Job;
using EvdaRel.Model.UserSetting;
using EvdaRel.View;
using Xunit;

namespace EvdaRel.Tests
{
    /// <summary>
    /// The action list and the image actions as the plug-in (ActionListVm) and the action program
    /// (ImageActionFactory.GetImageAction) make them, over the connector's actions. SbmService and the
    /// actions name WPF types, which Mono gets empty from WpfShells before the tests are compiled.
    /// </summary>
    public class ActionTests
    {
        private static readonly string[] AllIds = { "ScanToImage", "ScanToExplorer", "ScanToEmail", "ScanToRenvelin" };

        public ActionTests()
        {
            FakeConnector.Install();
            Suite.Tests.WpfShells.Install();
        }

        private static ImageActionInformation Info()
        {
            return new ImageActionInformation { NumOfScannedPage = 2, ScanToRenvelinToolTipMessage = "tips" };
        }

        [Fact]
        public void ActionListShowsSupportedActionsInOrderAndSelectsTheStoredOne()
        {
            FakeConnector.SetActions(AllIds.Concat(new[] { "ScanToFax" }).ToArray());
            var vm = new ActionListVm(Info(), CancellationToken.None, false);

            Assert.Equal(new[] { typeof(ScanToExplorerAction), typeof(ScanToImageAction), typeof(ScanToEmailAction), typeof(ScanToRenvelinAction) },
                vm.ImageActionList.Select(x => x.GetType()));
            Assert.Equal(new[] { "Open the folder", "Open the image", "Send by e-mail", "Save document" }, vm.ImageActionList.Select(x => x.DisplayName));
            Assert.Equal(ImageActionType.ScanToRenvelin, vm.SelectedAction.Type);

            var changed = new List<string>();
            vm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            var setting = new ActionUserSetting("{6BDD1FC6}\\0001") { Action = ImageActionType.ScanToEmail };
            Assert.True(vm.SetUserSetting(setting));
            Assert.Equal(ImageActionType.ScanToEmail, Assert.Single(vm.ImageActionList, x => x.IsSelected).Type);
            Assert.Contains("SelectedAction", changed);
            Assert.False(vm.SetUserSetting(null));

            vm.ImageActionList[0].IsSelected = true;
            vm.ImageActionList[2].IsSelected = false;
            vm.SaveUserSetting(setting);
            Assert.Equal(ImageActionType.ScanToExplorer, setting.Action);
        }

        [Fact]
        public void PluginListOffersOnlyTheFourthConnectorAction()
        {
            FakeConnector.SetActions(AllIds);
            Assert.IsType<ScanToRenvelinAction>(Assert.Single(new ActionListVm(Info(), CancellationToken.None, true).ImageActionList));

            FakeConnector.SetActions(AllIds.Take(3).ToArray());
            var vm = new ActionListVm(Info(), CancellationToken.None, true);
            Assert.Empty(vm.ImageActionList);
            Assert.Null(vm.SelectedAction);
            Assert.False(vm.SetUserSetting(new ActionUserSetting("{6BDD1FC6}\\0001")));
        }

        [Fact]
        public void ActionThatFailsToBeMadeIsLeftOutAndTheFirstIsSelected()
        {
            FakeConnector.SetActions(AllIds);
            var vm = new ActionListVm(null, CancellationToken.None, false);

            Assert.Equal(new[] { ImageActionType.ScanToExplorer, ImageActionType.ScanToImage, ImageActionType.ScanToEmail }, vm.ImageActionList.Select(x => x.Type).ToArray());
            Assert.Equal(ImageActionType.ScanToExplorer, vm.SelectedAction.Type);
        }

        [Fact]
        public void FactoryMakesTheActionOfEachTypeAndFailsForOneNotOffered()
        {
            FakeConnector.SetActions(AllIds);
            var factory = new ImageActionFactory(Info(), CancellationToken.None);
            var expected = new Dictionary<ImageActionType, Type>
            {
                { ImageActionType.ScanToImage, typeof(ScanToImageAction) },
                { ImageActionType.ScanToExplorer, typeof(ScanToExplorerAction) },
                { ImageActionType.ScanToEmail, typeof(ScanToEmailAction) },
                { ImageActionType.ScanToRenvelin, typeof(ScanToRenvelinAction) },
            };
            foreach (var pair in expected)
            {
                IImageAction action = factory.GetImageAction(pair.Key);
                Assert.IsType(pair.Value, action);
                Assert.Equal(pair.Key, action.Type);
            }
            Assert.False(((IConfiguratableImageAction)factory.GetImageAction(ImageActionType.ScanToRenvelin)).CanExecute);

            FakeConnector.SetActions("ScanToImage");
            Assert.Throws<InvalidOperationException>(() => factory.GetImageAction(ImageActionType.ScanToEmail));
        }

        [Fact]
        public void ActionHandsSavedFilesToTheConnectorElseTheScannedOnes()
        {
            FakeConnector.SetActions(AllIds);
            var job = new ActionJob { BaseFileName = "Scan" };
            job.TemporaryFileInfo.FolderPath = "/tmp/scan";
            job.TemporaryFileInfo.ColorType = "Color";
            job.TemporaryFileInfo.FileFormat = "jpg";
            job.TemporaryFileInfo.FileInfoArray.Add(new Model.Job.Data.FileInfo { Index = 1, Name = "a.jpg" });
            IImageAction action = new ImageActionFactory(Info(), CancellationToken.None).GetImageAction(ImageActionType.ScanToExplorer);

            Assert.True(action.Execute(null, job, CancellationToken.None));
            IDictionary<string, object> param = FakeConnector.LastParameters();
            Assert.Equal("/tmp/scan", param[ActionParameterKey.ACTIONKEY_FOLDER]);
            Assert.Equal(new[] { Path.Combine("/tmp/scan", "a.jpg") }, (IEnumerable<string>)param[ActionParameterKey.ACTIONKEY_IMAGEPATH_LIST]);
            Assert.Equal("Scan", param[ActionParameterKey.ACTIONKEY_BASE_FILENAME]);

            job.SaveFileInfo = new Model.Job.Data.FileInfoData { FolderPath = "/tmp/saved" };
            job.SaveFileInfo.FileInfoArray.Add(new Model.Job.Data.FileInfo { Index = 1, Name = "Scan.pdf" });
            Assert.True(action.Execute(null, job, CancellationToken.None));
            param = FakeConnector.LastParameters();
            Assert.Equal("/tmp/saved", param[ActionParameterKey.ACTIONKEY_FOLDER]);
            Assert.Equal(new[] { Path.Combine("/tmp/saved", "Scan.pdf") }, (IEnumerable<string>)param[ActionParameterKey.ACTIONKEY_IMAGEPATH_LIST]);
            Assert.Equal("jpg", param[ActionParameterKey.ACTIONKEY_BASE_FILE_FORMAT]);
        }
    }
}
