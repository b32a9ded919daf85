/*
 * xUnit tests that send requests built by HttpParam through HttpHelper.Post and check the replies.
 * They cover book and AI-course filters and paging, the shape of the permission data, the signed
 * sync url and share link, how failures are reported, and which synchronization context the
 * callbacks run on. Post turns HttpHelper's callbacks into a blocking call that waits for either
 * the success or the error callback. The one-argument overload also asserts that no error came
 * back, and CoursewareTests reuses it.
 */
using DalviTraManager;
using DalviTraManager.QjConfig;
using DalviTraModel.QjConfigModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xunit;

namespace DalviTra.Tests
{
    [Collection("server")]
    public class ServerAccessTests
    {
        private readonly ServerFixture server;

        public ServerAccessTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Sends a request through HttpHelper and waits for either callback.
        /// </summary>
        internal static ResponseModel Post(HttpRequestParam request, out string error, bool withToken = true)
        {
            var done = new ManualResetEventSlim();
            ResponseModel response = null;
            string fail = null;
            // Both callbacks set the same event, so one wait covers success and failure.
            HttpHelper.Post(request, (text, model) => { response = model; done.Set(); }, err => { fail = err; done.Set(); }, false, withToken);
            // Fails the test after 30 seconds rather than hanging.
            Assert.True(done.Wait(30000), "no callback");
            // The error is null on success, and the response stays null when only the error
            // callback ran.
            error = fail;
            return response;
        }

        internal static ResponseModel Post(HttpRequestParam request)
        {
            var response = Post(request, out var error);
            Assert.Null(error);
            return response;
        }

        [Fact]
        public void BookListIsFilteredByTypeStageVolumeSubjectAndPaged()
        {
            // One page of 100 items stands for the whole filtered list, which is then compared
            // with pages of 2.
            var all = Post(HttpParam.GetDigitalTeachingAidsData(0, 100, 1, 0, 0, 2, null, "")).GetListData<DigitalTeachingCourseModel>();
            Assert.NotEmpty(all);
            Assert.All(all, b => { Assert.Equal("2", b.type); Assert.Equal(1, b.period); });

            var first = Post(HttpParam.GetDigitalTeachingAidsData(0, 2, 1, 0, 0, 2, null, ""));
            var second = Post(HttpParam.GetDigitalTeachingAidsData(1, 2, 1, 0, 0, 2, null, ""));
            Assert.Equal(all.Count, Convert.ToInt32(first.paginator["total_count"]));
            // total_pages is the count over 2, rounded up: 5 books give (5 + 1) / 2 = 3 pages.
            Assert.Equal((all.Count + 1) / 2, Convert.ToInt32(first.paginator["total_pages"]));
            Assert.Equal(all.Take(2).Select(b => b.id), first.GetListData<DigitalTeachingCourseModel>().Select(b => b.id));
            // Page 1 of size 2 must start at the third item of the full list, so the order must
            // stay the same between requests.
            Assert.Equal(all.Skip(2).Take(2).Select(b => b.id), second.GetListData<DigitalTeachingCourseModel>().Select(b => b.id));

            // This call passes the string "0" where the others pass null, and every book returned
            // must have volume 0.
            var volumeZero = Post(HttpParam.GetDigitalTeachingAidsData(0, 100, 0, 0, 0, 1, "0", "")).GetListData<DigitalTeachingCourseModel>();
            Assert.NotEmpty(volumeZero);
            Assert.All(volumeZero, b => Assert.Equal(0, b.volume));

            var maths = Post(HttpParam.GetDigitalTeachingAidsData(0, 100, 0, 0, 2, 3, null, "")).GetListData<DigitalTeachingCourseModel>();
            Assert.NotEmpty(maths);
            // Each matching book must list exactly one subject, and it must be 数学.
            Assert.All(maths, b => Assert.Equal("数学", b.subject_list.Single().subject_name));
        }

        [Fact]
        public void PermissionFlagsReadAsDictionaryOfBools()
        {
            // GetData<object> is expected to give nested Dictionary<string, object> values, with
            // JSON booleans as bool.
            var data = Post(HttpParam.GetAccountPermission()).GetData<object>() as Dictionary<string, object>;
            var function = data["function"] as Dictionary<string, object>;
            Assert.True((bool)function["AICurriculum_make"]);
            Assert.False((bool)function["volumeManagement_teachingAssistants"]);
        }

        [Fact]
        public void AICourseSeriesWithChildrenTakesTheChildrensCourses()
        {
            var all = Post(HttpParam.GetAITeachingData(0, 100, 0, 2, -1, null, "0", "")).GetListData<AICourseModel>();
            var series = Post(HttpParam.GetAICourseClassifyData(2)).GetListData<AICourseClassifyModel>();
            var parent = series.First(s => s.children.Count > 0);
            var ofParent = Post(HttpParam.GetAITeachingData(0, 100, 0, 2, -1, null, parent.id.ToString(), "")).GetListData<AICourseModel>();
            var ofChild = Post(HttpParam.GetAITeachingData(0, 100, 0, 2, -1, null, parent.children[0].id.ToString(), "")).GetListData<AICourseModel>();
            var upperOnly = Post(HttpParam.GetAITeachingData(0, 100, 0, 2, 1, "1", "0", "")).GetListData<AICourseModel>();

            // A parent series takes its own courses and its children's, so its list must be
            // smaller than the unfiltered one yet larger than one child's.
            Assert.True(all.Count > ofParent.Count);
            Assert.True(ofParent.Count > ofChild.Count && ofChild.Count > 0);
            Assert.All(all, c => Assert.Equal(2, c.subject_id));
            Assert.NotEmpty(upperOnly);
            Assert.All(upperOnly, c => Assert.Equal(1, c.volume));
        }

        [Fact]
        public void SyncAddressIsSignedAndStoringTheShareLinkClearsHaveSync()
        {
            var url = Post(HttpParam.GetSyncFenneViaUrl("cw112")).GetDataString();
            var uri = new Uri(url);
            Assert.Contains("&sign=", uri.Query);

            // Stores the url without its sign part as book 112's share link. The book list must
            // then show have_sync false for that book.
            Post(HttpParam.AddShareUrl(url.Substring(0, url.IndexOf("&sign=")), "书", "112"));
            var books = Post(HttpParam.GetDigitalTeachingAidsData(0, 100, 0, 0, 0, 2, null, "")).GetListData<DigitalTeachingCourseModel>();
            Assert.False(books.Single(b => b.id == 112).have_sync);
            // Only the first 20 characters are compared, that is, the server address at the start
            // of both links.
            Assert.Equal(url.Substring(0, 20), Post(HttpParam.GetPresentationGuid("cw112", 2)).GetDataString().Substring(0, 20));
        }

        [Fact]
        public void FailuresReachTheErrorCallback()
        {
            // Without a token, the error callback gets the server's message text.
            Post(HttpParam.GetAccountPermission(), out var noToken, withToken: false);
            Assert.Equal("未登录", noToken);

            Post(HttpParam.GetSyncFenneViaUrl("no-such-sid"), out var unknown);
            Assert.Equal("课件不存在", unknown);

            var serverUrl = GlobalConfig.ServerUrl;
            try
            {
                // Port 1 is expected to be unreachable: no response comes back, but the error text
                // is set. The finally block restores ServerUrl so that later tests reach the
                // server again.
                GlobalConfig.ServerUrl = "http://127.0.0.1:1";
                Assert.Null(Post(HttpParam.GetAccountPermission(), out var unreachable));
                Assert.NotNull(unreachable);
            }
            finally
            {
                GlobalConfig.ServerUrl = serverUrl;
            }
        }

        [Fact]
        public void CallbacksRunOnTheCallersSynchronizationContext()
        {
            var context = new RecordingContext();
            var previous = SynchronizationContext.Current;
            // The test installs its own context so it can see whether HttpHelper posts its
            // callbacks through the caller's context.
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                var done = new ManualResetEventSlim();
                SynchronizationContext seen = null;
                // The error callback also sets the event. A failure then ends the wait with seen
                // still null, and the assert fails.
                HttpHelper.Post(HttpParam.GetAccountPermission(), (text, model) => { seen = SynchronizationContext.Current; done.Set(); }, err => done.Set());
                Assert.True(done.Wait(30000));
                // The same instance shows that the callback went through RecordingContext.Post.
                Assert.Same(context, seen);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// Runs each posted callback on the thread pool rather than on the test thread, which is
        /// blocked in done.Wait. The context sets itself as current there, so the callback can see
        /// who dispatched it.
        /// </summary>
        private class RecordingContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    SetSynchronizationContext(this);
                    d(state);
                });
            }
        }
    }
}
