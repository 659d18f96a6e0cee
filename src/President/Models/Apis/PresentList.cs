/*
 * Request for the list of presents, paged by the offset and limit post parameters.
 */
using System.Collections.Generic;
using President.Networking;

namespace President.Models.Apis
{
    using Models;

    /// <summary>
    /// プレゼント一覧取得
    /// 取得開始位置、一度に取得する件数
    /// </summary>
    [EntryPoint("/user-present/index")]
    public class PresentList : Api<List<PresentModel>>
    {
        [PostParam("offset")]
        protected int m_offset;
        [PostParam("limit")]
        protected int m_limit;

        /// <summary>
        /// Leaves offset and limit at zero until the properties set them.
        /// </summary>
        public PresentList() { }
        /// <summary>
        /// For example, offset 20 with limit 10 asks for presents 21 through 30.
        /// </summary>
        public PresentList(int offset, int limit)
        {
            m_offset = offset;
            m_limit = limit;
        }

        public int offset { get { return m_offset; } set { m_offset = value; } }
        public int limit { get { return m_limit; } set { m_limit = value; } }
    }
}
