/*
 * Request for capture-achievement progress; the event id is fixed at construction, sent as the
 * captureEventId post parameter and read-only afterwards.
 */
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/capture-achievement/progress")]
    public class PictureBookItemList : Api<PictureBookItemListModel>
    {

        [PostParam("captureEventId")]
        protected int m_captureEventId;

        public  PictureBookItemList(int captureEventId)
        {
            m_captureEventId = captureEventId;
        }

        public int captureEventId { get { return m_captureEventId; } }
    }

}
