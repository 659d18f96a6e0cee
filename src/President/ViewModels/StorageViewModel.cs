/*
 * Lists the user's items by building an ItemListViewModel with this view as its parent and
 * exposing that list's items directly.
 */
using System.Collections.Generic;
using President.Models;

namespace President.ViewModels
{
    /// <summary>
    /// 道具一覧
    /// </summary>
    public class StorageViewModel : BasicViewModel
    {
        ItemListViewModel m_itemView;

        public StorageViewModel(UserModel user)
        {
            m_itemView = new ItemListViewModel(this, user);
        }

        public IEnumerable<ItemViewModel> items
        {
            get { return m_itemView.m_items; }
        }
    }
}
