/*
 * Checks how ActionJob.CreateFromFile reads a job XML file: the device, base file name and file
 * details it keeps, the image action each action name becomes, and the exceptions for an empty or
 * missing path. Each test writes the XML from JobXml into a TestFolder that is deleted when the
 * test ends.
 */
using System;
using System.Linq;
using EvdaRel.Model.ImageAction;
using EvdaRel.Model.Job;
using Xunit;

namespace EvdaRel.Tests
{
    public class ActionJobTests
    {
        /// <summary>
        /// Builds a job that lists two scanned files out of order, index 2 before index 1, so the
        /// tests can see the loader sort them. Only the action type varies between jobs.
        /// </summary>
        private static string JobXml(string actionType)
        {
            return "<ActionInfo><DeviceId>{6BDD1FC6}\\0001</DeviceId><ActionType>" + actionType + "</ActionType>" +
                "<BaseFileName>Scan</BaseFileName><TemporaryFileInfo><FolderPath>/tmp/scan</FolderPath>" +
                "<ColorType>Color</ColorType><FileFormat>jpg</FileFormat><FileInfoArray>" +
                "<FileInfo><Index>2</Index><Name>b.jpg</Name></FileInfo><FileInfo><Index>1</Index><Name>a.jpg</Name></FileInfo>" +
                "</FileInfoArray></TemporaryFileInfo></ActionInfo>";
        }

        [Fact]
        public void LoadsJobFileWithOrderedScannedFiles()
        {
            using (var folder = new TestFolder())
            {
                ActionJob job = ActionJob.CreateFromFile(folder.Write("job.xml", JobXml("ScanToFile")));

                Assert.Same(job, ActionJob.Instance);
                Assert.Equal("{6BDD1FC6}\\0001", job.DeviceId);
                // The action name ScanToFile becomes ScanToExplorer rather than keeping its own
                // name.
                Assert.Equal(ImageActionType.ScanToExplorer, job.ActionDevice);
                Assert.Equal("Scan", job.BaseFileName);
                Assert.Equal("jpg", job.TemporaryFileInfo.FileFormat);
                // OrderdFilePathArray holds full paths sorted by Index. The XML lists b.jpg (index
                // 2) first, but a.jpg (index 1) comes out first, so only the file names are
                // compared.
                Assert.Equal(new[] { "a.jpg", "b.jpg" }, job.TemporaryFileInfo.OrderdFilePathArray.Select(System.IO.Path.GetFileName));
            }
        }

        [Theory]
        [InlineData("ScanToEmail", ImageActionType.ScanToEmail)]
        [InlineData("ScanToOcr", ImageActionType.ScanToRenvelin)]
        [InlineData("Fax", ImageActionType.ScanToRenvelin)]
        public void ActionNamesMapToImageActions(string actionType, ImageActionType expected)
        {
            using (var folder = new TestFolder())
            {
                Assert.Equal(expected, ActionJob.CreateFromFile(folder.Write("job.xml", JobXml(actionType))).ActionDevice);
            }
        }

        [Fact]
        public void MissingOrEmptyJobFileFails()
        {
            Assert.Throws<ArgumentException>(() => ActionJob.CreateFromFile(""));
            Assert.ThrowsAny<System.IO.IOException>(() => ActionJob.CreateFromFile("/nonexistent/job.xml"));
        }
    }
}
