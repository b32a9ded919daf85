/*
 * xUnit tests that open a book's courseware through DititalCoursewareManager.EditCourseware and
 * then check both the server and the local folder. Each test reads the courseware's server
 * version, opens it, and reads the version again: an equal version means nothing was uploaded, and
 * one higher means one upload. Open blocks until the open callback fires, then finds the local
 * folder through the presentation record stored under the sid. The "server" collection keeps these
 * tests from running in parallel with the other classes in it.
 */
using DalviTra.Courseware;
using DalviTraManager.QjConfig;
using fastJSON;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace DalviTra.Tests
{
    /// <summary>
    /// A book's courseware opened through DititalCoursewareManager.EditCourseware against the
    /// server stand-in (paths that ask no question).
    /// </summary>
    [Collection("server")]
    public class CoursewareTests
    {
        private readonly ServerFixture server;

        public CoursewareTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Asks the server's courseware/get for the version, so the tests can see whether opening
        /// uploaded anything.
        /// </summary>
        private static int ServerVersion(string sid)
        {
            return ServerAccessTests.Post(HttpParam.GetCourseware(sid)).GetData<CoursewarePackage>().version;
        }

        /// <summary>
        /// Opens the book's courseware and returns its local folder.
        /// </summary>
        private string Open(int bookId, string sid)
        {
            // The book is built by hand with the id and courseware sid under test, not fetched
            // from the book list.
            var book = new DigitalTeachingCourseModel { id = bookId, type = "2", sid = sid, name = "书" + bookId };
            var opened = new ManualResetEventSlim();
            bool? finished = null;
            DititalCoursewareManager.EditCourseware(book, (ok, model) => finished = ok, (text, value) => { }, () => opened.Set());
            // Waits up to 60 seconds for the third callback, the only one that sets the event.
            Assert.True(opened.Wait(60000), "the courseware did not open");
            // Passes when the finish callback reported true or has not run yet (null). Only a
            // reported failure fails the test.
            Assert.NotEqual(false, finished);
            // The folder comes from the presentation record for the sid, and it must hold the
            // courseware's data file.
            var record = new PresentationDbCommand(new DigitalCoursewareBaseVM()).QueryPresentationById(sid, 0, false) as DigitalPresentationDbModel;
            Assert.True(File.Exists(Path.Combine(record.unzip_path, "data")));
            return record.unzip_path;
        }

        [Fact]
        public void CoursewareThatMatchesItsBookOpensWithoutUpload()
        {
            var before = ServerVersion("cw112");
            var folder = Open(112, "cw112");
            Assert.Equal(before, ServerVersion("cw112"));
            // The page image must be saved in the folder under the name DataHelper.Md5 gives for
            // its url path.
            Assert.True(File.Exists(Path.Combine(folder, DalviTraTools.DataHelper.Md5("/files/pages/112-2.png"))));
        }

        [Fact]
        public void LostPageImageUrlIsMendedAndUploadedWithoutAQuestion()
        {
            var synced = new List<object>();
            var recipient = new object();
            // The recipient is registered before opening so that the sync message sent during the
            // open is caught. The final true asks MvvmLight to keep the lambda alive.
            Messenger.Default.Register<MsgBase>(recipient, msg => { if (msg.msgId == WindowMessageType.MSG_UPDATE_TEACHINGAIDS_SYNC) synced.Add(msg.data); }, true);
            var before = ServerVersion("cw113");

            var folder = Open(113, "cw113");
            // Unregisters at once, so messages sent by later tests don't land in this list.
            Messenger.Default.Unregister(recipient);

            Assert.Equal(before + 1, ServerVersion("cw113"));
            var presentation = OpenPresentationManager.Instance.GetPresentationFromPath(folder);
            // The mended first slide now holds the page image url path.
            Assert.Equal("/files/pages/113-1.png", presentation.slides[0].PageImageUrl);
            Assert.IsType<ReadingExtStyle>(presentation.slides[1].DititalPageImageShape.extensionStyle);
            // The sync message carries the book id as text.
            Assert.Contains("113", synced);
        }

        [Fact]
        public void ChangedCloudResourceIsUploaded()
        {
            var before = ServerVersion("cw114");

            var folder = Open(114, "cw114");

            Assert.Equal(before + 1, ServerVersion("cw114"));
            // Single throws unless the cloudResource list holds exactly one entry. That entry must
            // now point at the new url, with its file downloaded into the folder.
            var cloud = JSON.ToObject<List<CloudResourceModel>>(File.ReadAllText(Path.Combine(folder, "cloudResource"))).Single();
            Assert.Equal("/files/cloud/new.mp4", cloud.url);
            Assert.True(File.Exists(Path.Combine(folder, cloud.Path)));
        }
    }
}
