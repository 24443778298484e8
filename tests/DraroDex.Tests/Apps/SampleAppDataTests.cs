/*
 * Runs the sample host's data readers against a fresh temporary working directory. The constructor
 * and Dispose run around each test, so every test starts with an empty SampleData folder there,
 * and only files a test copies or writes into it are read. The shipped sample files stay untouched
 * beside the test assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.SampleApp.Model;
using Xunit;

namespace DraroDex.Tests.Apps
{
    /// <summary>
    /// The sample host (003) reads its data from SampleData under the working directory. These
    /// tests run its readers on the SampleData it ships (copied beside the test assembly) and on a
    /// folder where a file is missing.
    /// </summary>
    public class SampleAppDataTests : IDisposable
    {
        private readonly string _savedDirectory = Environment.CurrentDirectory;
        private readonly string _workDirectory = Path.Combine(Path.GetTempPath(), "apps-sampledata-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is based on the assembly folder, not the current directory, so it still points at
        /// the shipped files after the constructor changes the working directory.
        /// </summary>
        private static readonly string ShippedSampleData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleData");

        public SampleAppDataTests()
        {
            Directory.CreateDirectory(Path.Combine(_workDirectory, "SampleData"));
            // The readers look for SampleData under the current directory, which is why the test
            // switches the process-wide working directory here.
            Environment.CurrentDirectory = _workDirectory;
        }

        public void Dispose()
        {
            // The old directory is restored first, so the temporary folder is no longer the
            // working directory when it is deleted with its contents.
            Environment.CurrentDirectory = _savedDirectory;
            Directory.Delete(_workDirectory, true);
        }

        [Fact]
        public void CurrentUserIsReadFromTheShippedSampleData()
        {
            // Only CurrentUser.xml is copied, so this test reads nothing else from the shipped
            // data.
            File.Copy(Path.Combine(ShippedSampleData, "CurrentUser.xml"), Path.Combine(_workDirectory, "SampleData", "CurrentUser.xml"));

            var user = DataHelper.GetCurrentUser();

            Assert.Equal("admin", user.UserName);
            Assert.True(user.AllowFaceWatchlist);
            Assert.True(user.AllowPeopleWatchlist);
            Assert.True(user.IsAdmin);
            Assert.Equal(5, user.StartPlaybackTime);
            Assert.Equal(6, user.Language);
        }

        [Fact]
        public void MissingFilesGiveTheDefaults()
        {
            // No CurrentUser.xml and no UserMng.xml in SampleData.
            var user = DataHelper.GetCurrentUser();
            var users = DataHelper.GetListOfUserMng();

            Assert.Null(user.UserName);
            Assert.Equal(0, user.StartPlaybackTime);
            // Language is 6 even with no file, so that value comes from the user's default, not
            // from SampleData.
            Assert.Equal(6, user.Language);
            Assert.Empty(users);
        }

        [Fact]
        public void RequiredElementMissingKeepsWhatWasReadBeforeIt()
        {
            // AllowPeopleWatchlist is required: the read stops there and the user comes back partly filled.
            File.WriteAllText(Path.Combine(_workDirectory, "SampleData", "CurrentUser.xml"),
                "<User><UserName>operator</UserName><AllowFaceWatchlist>false</AllowFaceWatchlist><StartPlaybackTime>9</StartPlaybackTime></User>");

            var user = DataHelper.GetCurrentUser();

            Assert.Equal("operator", user.UserName);
            Assert.False(user.AllowFaceWatchlist);
            // StartPlaybackTime is 9 in the file yet 0 here, because it lies past the point where
            // the read stopped. OCRCodeDisplayName is absent from the file and keeps its default.
            Assert.Equal(0, user.StartPlaybackTime);
            Assert.Equal("OCR code", user.OCRCodeDisplayName);
        }

        [Fact]
        public void CamerasFileItemsAreReadAsLocalModeCameras()
        {
            // The same serializer set-up as the host's local-mode load.
            var serializer = new XmlSerializer(typeof(List<LocalModeCamera>), new XmlRootAttribute("ArrayOfCamera"));
            List<LocalModeCamera> cameras;
            using (var file = File.OpenRead(Path.Combine(ShippedSampleData, "Cameras.xml")))
            {
                cameras = (List<LocalModeCamera>)serializer.Deserialize(new CustomXmlReader(file));
            }

            // Assert.Single fails unless the file holds exactly one camera, and it returns that
            // camera.
            var camera = Assert.Single(cameras);
            Assert.Equal("1", camera.CameraID);
            Assert.Equal("Camera 1", camera.CameraName);
            Assert.Equal("people,face,vehicle,lpr", camera.Capability);
        }
    }
}
