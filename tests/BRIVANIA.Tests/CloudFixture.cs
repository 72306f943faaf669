using System;
using System.Threading;
using BRIVANIA.Common;
using EvdaRel.Common;
using EvdaRel.Model.SbmCommon;
using Xunit;

namespace BRIVANIA.Tests
{
    /// <summary>
    /// The cloud stand-in with the plug-in's setting.ini pointed at it (Suite.Tests.CloudService), the data folders
    /// under its temp folder, and the host's SbmService loaded the program's way.
    /// </summary>
    public sealed class CloudFixture : Suite.Tests.CloudService
    {
        public CloudFixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
            Suite.Tests.WpfShells.Install(Folder);
            Assert.NotNull(SbmService.Current);
        }

        /// <summary>
        /// Stores the account that the plug-in signs in with (remember-me on), as its login dialog does.
        /// </summary>
        public void Remember(string password)
        {
            new InitSetting().InitUserSettings();
            UserSettings.RememberPassword(User, password, true);
        }

        public bool SignIn(string password)
        {
            Remember(password);
            return TaskHelper.RunSync(SbmService.Current.LoginAsync(CancellationToken.None), CancellationToken.None);
        }
    }

    [CollectionDefinition("Cloud")]
    public class CloudCollection : ICollectionFixture<CloudFixture>
    {
    }
}
