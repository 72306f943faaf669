/*
 * Calls printer helpers directly, with no device. GetAlertDescription filters a status body's
 * alerts into display texts. LocalizeHelper loads the language file beside the program.
 * ConvertMIBNumberToString maps charset numbers to names. The class belongs to the "TELRORIX"
 * collection, so it shares the Suite fixture.
 */
using System.Collections.Generic;
using TELRORIX.Entity;
using TELRORIX.PrinterController;
using Xunit;

namespace TELRORIX.Tests
{
    /// <summary>Printer helpers that need no Windows API, and the texts they show.</summary>
    [Collection("TELRORIX")]
    public class PrinterTests
    {
        [Fact]
        public void AlertsOfSupportedGroupsAndCodesAreKept()
        {
            var status = new PrinterStatusProperties();
            // An alert in group 8 is kept; its text becomes the alert string followed by the code
            // string in brackets.
            status.body.listAlert.Add(new PrinterStatusProperties.Alert { alert_group = "8", alert_code = "808", severity_level = "3", alert_string = "Tray 1 is empty", alert_code_string = "024-950" });
            // The same code in group 2 is dropped, so only one alert remains.
            status.body.listAlert.Add(new PrinterStatusProperties.Alert { alert_group = "2", alert_code = "808", severity_level = "3", alert_string = "Not shown" });
            var alerts = new List<AlertCodeString>();

            Assert.True(PrinterUtil.GetAlertDescription(status, ref alerts));

            AlertCodeString alert = Assert.Single(alerts);
            Assert.Equal("Tray 1 is empty [024-950]", alert.AlertString);
            // With severity level "3", this alert is not marked as a warning.
            Assert.False(alert.IsWarning);
        }

        [Fact]
        public void TextsComeFromTheLanguageFileBesideTheProgram()
        {
            // Initialize must succeed first; the static Content then looks texts up in what it
            // loaded.
            Assert.True(new TELRORIX.Common.LocalizeHelper().Initialize());

            Assert.Equal("Offline", TELRORIX.Common.LocalizeHelper.Content(LocalizeID.IDS_E_OFFLINE));
            // An unknown key gives empty text rather than an exception.
            Assert.Equal(string.Empty, TELRORIX.Common.LocalizeHelper.Content("IDS_NOT_A_KEY"));
        }

        [Theory]
        [InlineData("17", "Shift_JIS")]
        [InlineData("106", "UTF-8")]
        [InlineData("9999", "UTF-8")]
        public void CharsetMibNumbersMapToTheirNames(string mib, string name)
        {
            // The rows map 17 to "Shift_JIS" and 106 to "UTF-8", and an unlisted number, 9999,
            // falls back to "UTF-8".
            Assert.Equal(name, PrinterUtil.ConvertMIBNumberToString(mib));
        }
    }
}
