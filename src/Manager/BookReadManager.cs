using DalviTra;
using DalviTra.Courseware;
using System;
using System.Collections.Generic;

namespace DalviTraManager
{
    /// <summary>
    /// 教材（类型1）的页面
    /// </summary>
    public static class BookReadManager
    {
        /// <summary>
        /// 取教材从 startIndex 起的页面
        /// </summary>
        public static void GetBookInfo(int startIndex, int bookId, Action<List<PageModel>> finish, Action<string> error)
        {
            HttpHelper.Post(HttpParam.GetTextbookPages(bookId, startIndex), (result, response) =>
            {
                finish?.Invoke(response.GetListData<PageModel>());
            }, error, false, true);
        }
    }
}
