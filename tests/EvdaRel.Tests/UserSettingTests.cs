/*
 * Checks that the user setting classes save to files and load them back from a per-test data
 * folder. This covers a model setting keyed by model name, the scan folder setting, and an action
 * setting that loads back only for the model it was saved with.
 */
using System;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.UserSetting;
using EvdaRel.Model.UserSetting.Data;
using Xunit;

namespace EvdaRel.Tests
{
    /// <summary>
    /// User settings go under LocalApplicationData, which Mono takes from XDG_DATA_HOME.
    /// </summary>
    [Collection("UserSetting")]
    public class UserSettingTests : IDisposable
    {
        private readonly TestFolder _folder = new TestFolder();

        public UserSettingTests()
        {
            // Each test points XDG_DATA_HOME at its own folder, so it starts with no saved
            // settings. The UserSetting collection keeps tests that change this process-wide
            // variable from running at the same time.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder.Path);
        }

        public void Dispose()
        {
            _folder.Dispose();
        }

        [Fact]
        public void ModelAndScanFolderSettingsAreSavedAndLoaded()
        {
            var model = new ModelUserSetting("DS-100");
            // HasLocalData stays false until Save has written the file for that model name.
            Assert.False(model.HasLocalData);
            model.IsShowActionDialogNext = true;
            model.Save();

            var loaded = new ModelUserSetting("DS-100");
            Assert.True(loaded.HasLocalData);
            loaded.Load();
            Assert.True(loaded.IsShowActionDialogNext);
            // DS-200 was never saved, so its setting has no local data even though DS-100's
            // exists.
            Assert.False(new ModelUserSetting("DS-200").HasLocalData);

            new SavePathUserSetting { ScanFolder = _folder.Path }.Save();
            var path = new SavePathUserSetting();
            path.Load();
            Assert.Equal(_folder.Path, path.ScanFolder);
        }

        [Fact]
        public void ActionSettingIsLoadedOnlyForItsModel()
        {
            var setting = new ActionUserSetting("{6BDD1FC6}\\0001") { Model = "DS-100", Action = ImageActionType.ScanToEmail, CymerelAccountName = "user" };
            setting.ScanToRenvelinOption.OptionAtLogin.FileInfo.FileFormat = "docx";
            setting.ScanToRenvelinOption.OptionAtLogin.FileLocationList.Add(new SaveDirectory { Id = "Cloud1", Path = "/Scans", IsSelected = true });
            setting.Save();

            var other = new ActionUserSetting("{6BDD1FC6}\\0001");
            // Loading for DS-200 finds a setting saved for DS-100 under the same device id. It is
            // not taken, so the default action and a null account name remain.
            other.Load("DS-200");
            Assert.Equal(SettingDefault.ACTION_TYPE, other.Action);
            Assert.Null(other.CymerelAccountName);

            var same = new ActionUserSetting("{6BDD1FC6}\\0001");
            same.Load("DS-100");
            Assert.Equal(ImageActionType.ScanToEmail, same.Action);
            Assert.Equal("user", same.CymerelAccountName);
            Assert.Equal("docx", same.ScanToRenvelinOption.OptionAtLogin.FileInfo.FileFormat);
            SaveDirectory directory = Assert.Single(same.ScanToRenvelinOption.OptionAtLogin.FileLocationList);
            Assert.Equal("/Scans", directory.Path);
            Assert.True(directory.IsSelected);
        }
    }
}
