/*
 * Checks the image actions from two sides. ActionListVm builds the list shown to the user, keeps
 * one action selected and moves that choice to and from an ActionUserSetting. ImageActionFactory
 * makes a single action by its type. The list holds four actions in a fixed order; in plug-in mode
 * it is narrowed to the fourth, and when the fourth cannot be made it falls back to the first
 * three. The last test runs the e-mail action and reads what reached the mail program from
 * MAPI32.state.
 */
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
using FileInfo = EvdaRel.Model.Job.Data.FileInfo;

namespace EvdaRel.Tests
{
    /// <summary>
    /// The action list and the image actions as the plug-in (ActionListVm) and the action program
    /// (ImageActionFactory.GetImageAction) make them, over the actions of the cloud connector
    /// BRIVANIA.dll beside EvdaRel.dll. SbmService and the actions name WPF types, which Mono gets
    /// empty from WpfShells before the tests are compiled.
    /// </summary>
    [Collection("Connector")]
    public class ActionTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so this runs before each one and the WPF
        /// types are in place whichever test runs first.
        /// </summary>
        public ActionTests()
        {
            Suite.Tests.WpfShells.Install();
        }

        /// <summary>
        /// The information every list and factory here is given. Passing null instead leaves the
        /// fourth action out, as ActionThatFailsToBeMadeIsLeftOutAndTheFirstIsSelected shows.
        /// </summary>
        private static ImageActionInformation Info()
        {
            return new ImageActionInformation { NumOfScannedPage = 2, ScanToRenvelinToolTipMessage = "tips" };
        }

        [Fact]
        public void ActionListShowsTheConnectorsActionsInOrderAndSelectsTheStoredOne()
        {
            var vm = new ActionListVm(Info(), CancellationToken.None, false);

            Assert.Equal(new[] { typeof(ScanToExplorerAction), typeof(ScanToImageAction), typeof(ScanToEmailAction), typeof(ScanToRenvelinAction) },
                vm.ImageActionList.Select(x => x.GetType()));
            Assert.Equal(new[] { "Open the folder", "Open the image", "Send by e-mail", "Save document" }, vm.ImageActionList.Select(x => x.DisplayName));
            // Before any stored setting is applied, the fourth action starts selected.
            Assert.Equal(ImageActionType.ScanToRenvelin, vm.SelectedAction.Type);

            var changed = new List<string>();
            vm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            var setting = new ActionUserSetting("{6BDD1FC6}\\0001") { Action = ImageActionType.ScanToEmail };
            // SetUserSetting returns true for a setting, marks exactly its action and raises
            // PropertyChanged for SelectedAction. For null it returns false.
            Assert.True(vm.SetUserSetting(setting));
            Assert.Equal(ImageActionType.ScanToEmail, Assert.Single(vm.ImageActionList, x => x.IsSelected).Type);
            Assert.Contains("SelectedAction", changed);
            Assert.False(vm.SetUserSetting(null));

            // Selection is set on the items themselves. After the first is selected and the e-mail
            // one cleared, SaveUserSetting writes ScanToExplorer into the setting.
            vm.ImageActionList[0].IsSelected = true;
            vm.ImageActionList[2].IsSelected = false;
            vm.SaveUserSetting(setting);
            Assert.Equal(ImageActionType.ScanToExplorer, setting.Action);
        }

        [Fact]
        public void PluginListOffersOnlyTheFourthConnectorAction()
        {
            Assert.IsType<ScanToRenvelinAction>(Assert.Single(new ActionListVm(Info(), CancellationToken.None, true).ImageActionList));
        }

        [Fact]
        public void ActionThatFailsToBeMadeIsLeftOutAndTheFirstIsSelected()
        {
            // With null information the fourth action is not made, so three remain and the first
            // of them becomes the selection.
            var vm = new ActionListVm(null, CancellationToken.None, false);

            Assert.Equal(new[] { ImageActionType.ScanToExplorer, ImageActionType.ScanToImage, ImageActionType.ScanToEmail }, vm.ImageActionList.Select(x => x.Type).ToArray());
            Assert.Equal(ImageActionType.ScanToExplorer, vm.SelectedAction.Type);
        }

        [Fact]
        public void FactoryMakesTheActionOfEachType()
        {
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
            // A freshly made ScanToRenvelin action reports CanExecute as false.
            Assert.False(((IConfiguratableImageAction)factory.GetImageAction(ImageActionType.ScanToRenvelin)).CanExecute);
        }

        /// <summary>
        /// The e-mail action: the connector hands the files to the mail program (stubs/MAPI32, which writes the
        /// message to MAPI32.state in the current folder). The test's thread is the UI thread, as the action
        /// program sets it.
        /// </summary>
        [Fact]
        public void ActionHandsSavedFilesToTheConnectorElseTheScannedOnes()
        {
            Common.TaskHelper.UiDispather = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            string current = Environment.CurrentDirectory;
            using (var folder = new TestFolder())
            {
                // Switching the current folder puts MAPI32.state inside the test folder. The
                // finally block restores it even if an assertion throws, because the current
                // folder is shared by the whole process.
                Environment.CurrentDirectory = folder.Path;
                try
                {
                    var job = new ActionJob { BaseFileName = "Scan" };
                    job.TemporaryFileInfo.FolderPath = folder.Path;
                    job.TemporaryFileInfo.FileInfoArray.Add(new FileInfo { Index = 1, Name = "a.jpg" });
                    string scanned = folder.Write("a.jpg", "a");
                    IImageAction action = new ImageActionFactory(Info(), CancellationToken.None).GetImageAction(ImageActionType.ScanToEmail);

                    // Without SaveFileInfo, the scanned a.jpg is handed over. MAPI32.state then
                    // holds a subject line with empty fields, followed by a line with the word
                    // file, the full path and the file name, separated by tabs.
                    Assert.True(action.Execute(new System.Windows.Window(), job, CancellationToken.None));
                    Assert.Equal(new[] { "subject\t\t", "file\t" + scanned + "\ta.jpg" }, File.ReadAllLines("MAPI32.state"));

                    // Once SaveFileInfo lists a saved file, the same action hands over Scan.pdf
                    // from the saved folder instead of the scanned image.
                    job.SaveFileInfo = new Model.Job.Data.FileInfoData { FolderPath = Directory.CreateDirectory(Path.Combine(folder.Path, "saved")).FullName };
                    job.SaveFileInfo.FileInfoArray.Add(new FileInfo { Index = 1, Name = "Scan.pdf" });
                    string saved = folder.Write(Path.Combine("saved", "Scan.pdf"), "%PDF");
                    Assert.True(action.Execute(new System.Windows.Window(), job, CancellationToken.None));
                    Assert.Equal(new[] { "subject\t\t", "file\t" + saved + "\tScan.pdf" }, File.ReadAllLines("MAPI32.state"));
                }
                finally
                {
                    Environment.CurrentDirectory = current;
                }
            }
        }
    }
}
