namespace DalviTraManager
{
    /// <summary>
    /// 本地课件记录
    /// </summary>
    public interface ICoursewareFile
    {
        /// <summary>
        /// 服务器上的课件id
        /// </summary>
        string sid { get; }

        /// <summary>
        /// 用另一条记录的内容替换本记录
        /// </summary>
        void SetData(ICoursewareFile file);
    }
}
