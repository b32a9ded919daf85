/*
 * Specializes the shared teaching-aid list for textbooks by overriding TeachingAidsType, which
 * selects the permission keys and the request filter, and keeps one reachable instance. It also
 * listens for a sync message and flags the matching visible row as needing sync.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalviTra
{
    /// <summary>
    /// 数字教材
    /// </summary>
    public class TeachingMaterialVM : DigitalTeachingShare
    {
        private static TeachingMaterialVM _instance;
        /// <summary>
        /// Returns the most recently constructed instance, since the constructor overwrites
        /// _instance; it creates one only when none exists yet.
        /// </summary>
        public static TeachingMaterialVM Instance { get { return _instance ?? (_instance = new TeachingMaterialVM()); } }
        /// <summary>
        /// 数字教材类型
        /// </summary>
        private int teachingAidsType = (int)TeachingAidsEnum.教材;
        private string _digitalName = "数字教材";

        public TeachingMaterialVM()
        {
            _instance = this;
            //注册消息
            Register(new List<object>() {
                WindowMessageType.MSG_UPDATE_TEACHINGAIDS_SYNC
            });
        }

        public override void ProcessEvent(MsgBase msg)
        {
            base.ProcessEvent(msg);
            switch (msg.msgId)
            {
                case WindowMessageType.MSG_UPDATE_TEACHINGAIDS_SYNC:
                    // Only a shown view updates its rows; the message data is converted to a book
                    // id and matched against each row's id.
                    if (IfShow)
                    {
                        var bookId = Convert.ToInt32(msg.data);
                        DigitalTeachingCourseModel course = DigitalTeachingData.FirstOrDefault(r => r.id == bookId);
                        if (course != null)
                        {
                            course.have_sync = true;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads this class's own field, so the base permission check and list request use the
        /// textbook type.
        /// </summary>
        public override int TeachingAidsType { get => teachingAidsType; set { teachingAidsType = value; RaisePropertyChanged("TeachingAidsType"); } }

        public string DigitalName { get => _digitalName; set => Set(ref _digitalName, value); }


        /// <summary>
        /// 左侧点击切换显示
        /// </summary>
        /// <param name="ifRecord"></param>
        public void Show(bool ifRecord = true)
        {
            base.Show(ifRecord);
            // Setting PageIndex already starts a fetch; the explicit call after it returns early
            // while that fetch is still loading.
            PageIndex = 0;
            GetDigitalTeachingData();
        }
    }
}
