/*
 * A view model for one kind of digital teaching material, shared through a lazily created static
 * instance that every constructor call also replaces. On construction it sets its type and display
 * name and subscribes to download-tag messages. While the view is shown, such a message marks the
 * book whose id matches the message data as synced.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalviTra
{
    public class TeachingAssistantVM : DigitalTeachingShare
    {
        private static TeachingAssistantVM _instance;
        public static TeachingAssistantVM Instance
        {
            // Because the constructor assigns _instance itself, this returns the most recently
            // constructed instance.
            get { return _instance ?? (_instance = new TeachingAssistantVM()); }
        }

        private int teachingAidsType;
        public override int TeachingAidsType
        {
            get
            {
                return teachingAidsType;
            }
            set
            {
                teachingAidsType = value;
                RaisePropertyChanged("TeachingAidsType");
            }
        }

        private string _digitalName;
        public string DigitalName
        {
            get { return _digitalName; }
            set { Set(ref _digitalName, value); }
        }

        public TeachingAssistantVM()
        {
            // Writes the backing field directly, so no change notification is raised during
            // construction.
            teachingAidsType =(int)TeachingAidsEnum.教辅;
            DigitalName = "数字教辅";
            _instance = this;
            Register(new List<object>()
            {
                WindowMessageType.DOWNLOAD_TAG
            });
        }

        public override void ProcessEvent(MsgBase msg)
        {
            base.ProcessEvent(msg);
            switch (msg.msgId)
            {
                case WindowMessageType.DOWNLOAD_TAG:
                    if (this.IfShow)
                    {
                        // Non-numeric data makes Convert throw, while null data becomes 0.
                        var bookId = Convert.ToInt32(msg.data);
                        var book = DigitalTeachingData.FirstOrDefault(r => r.id == bookId);
                        if (book != null)
                        {
                            book.have_sync = true;
                        }
                    }
                    break;
            }
        }

        public void Show(bool ifRecord = true)
        {
            base.Show(ifRecord);
            // Paging goes back to the first page each time the view is shown.
            PageIndex = 0;
            GetDigitalTeachingData("");
        }
    }
}
