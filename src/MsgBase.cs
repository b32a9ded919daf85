namespace DalviTra
{
    /// <summary>
    /// 窗口消息，经 MvvmLight Messenger 发送
    /// </summary>
    public class MsgBase
    {
        /// <summary>
        /// 消息编号
        /// </summary>
        public WindowMessageType msgId;

        /// <summary>
        /// 消息数据（书本id）
        /// </summary>
        public object data;
    }

    /// <summary>
    /// 消息类型
    /// </summary>
    public enum WindowMessageType
    {
        /// <summary>
        /// 课件下载完成
        /// </summary>
        DOWNLOAD_TAG,

        /// <summary>
        /// 课件上传（同步）完成
        /// </summary>
        MSG_UPDATE_TEACHINGAIDS_SYNC
    }

    /// <summary>
    /// 教辅类型
    /// </summary>
    public enum TeachingAidsEnum
    {
        教材 = 1,
        教辅 = 2,
        套卷 = 3
    }

    /// <summary>
    /// 首页标签类型
    /// </summary>
    public enum HomeTabType
    {
        TeachingMaterial,
        TeachingAssistant,
        TeachingRollUp,
        TeachingAITeaching
    }
}
