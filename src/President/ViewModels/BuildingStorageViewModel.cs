/*
 * Holds the store category group picked in a building's storage view. A tab command parses the
 * category id, stores it, marks the view dirty and passes the resolved def to the storage buttons.
 */
using UnityEngine;
using President.Models.Defs;
using President.Game;

namespace President.ViewModels
{
    public class BuildingStorageViewModel : ViewModel
    {
        private StoreCategoryGroupDef m_category;
        private StorageButtons m_buttons;

        public BuildingStorageViewModel(StorageButtons buttons)
        {
            m_buttons = buttons;
        }

        public int category
        {
            get
            {
                return m_category != null ? m_category.id : 0;
            }
            set
            {
                // Zero clears the selection, so the getter reads back 0; any other id is resolved
                // through Def<StoreCategoryGroupDef>.Get.
                m_category = value != 0 ? Def<StoreCategoryGroupDef>.Get(value) : null;
            }
        }    

        protected void Tab(string param)
        {
            // int.Parse throws on a non-numeric param before any state changes.
            int category_id = int.Parse(param);
            this.category = category_id;
            SetDirty();

            m_buttons.SetCategory(m_category);
        }
    }
}
