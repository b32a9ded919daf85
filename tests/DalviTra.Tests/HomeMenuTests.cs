/*
 * xUnit tests of HomeMenuBaseVM: how pages under one container show and hide, which page becomes
 * current, and whether a page gets only the Messenger messages whose ids it registered.
 */
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using Xunit;

namespace DalviTra.Tests
{
    [Collection("server")]
    public class HomeMenuTests
    {
        /// <summary>
        /// A minimal page that joins a container through ParentMenu and records the data of each
        /// message handed to ProcessEvent.
        /// </summary>
        private class Page : HomeMenuBaseVM
        {
            public readonly List<object> Received = new List<object>();

            public Page(HomeMenuBaseVM container)
            {
                ParentMenu = container;
                Register(new List<object> { WindowMessageType.DOWNLOAD_TAG });
            }

            public override void ProcessEvent(MsgBase msg)
            {
                Received.Add(msg.data);
            }
        }

        [Fact]
        public void ShowingAPageHidesItsSiblingsAndOnlyARecordedShowBecomesCurrent()
        {
            var container = new HomeMenuBaseVM();
            var first = new Page(container);
            var second = new Page(container);
            // Called after both pages exist. The test then expects MenuList to hold them in the
            // order they were made.
            container.InitActionMenu();

            // Second ends visible and first hidden, yet CurrentMenu stays on first, the page shown
            // with true.
            first.Show(true);
            second.Show(false);
            Assert.Equal(new HomeMenuBaseVM[] { first, second }, container.MenuList);
            Assert.False(first.IfShow);
            Assert.True(second.IfShow);
            Assert.Same(first, container.CurrentMenu);

            container.HideAll();
            Assert.False(second.IfShow);
        }

        [Fact]
        public void APageReceivesOnlyTheMessagesItRegistered()
        {
            var page = new Page(new HomeMenuBaseVM());

            // This id was never registered by the page, so only "2" may arrive.
            Messenger.Default.Send(new MsgBase { msgId = WindowMessageType.MSG_UPDATE_TEACHINGAIDS_SYNC, data = "1" });
            Messenger.Default.Send(new MsgBase { msgId = WindowMessageType.DOWNLOAD_TAG, data = "2" });

            Assert.Equal(new object[] { "2" }, page.Received);
        }
    }
}
