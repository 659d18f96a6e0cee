/*
 * Thin wrapper over an AttackerSelectorViewModel bound to this object's BindingContext.
 * InitializeAttackerList must run first; until then every getter returns null, otherwise each
 * passes straight to the view model.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Binders;
using President.ViewModels;
using President.Models.Defs;

namespace President.Game
{
    [RequireComponent(typeof(UIObject))]
    public class AttackerSelector : MonoBehaviour
    {
        [SerializeField]
        private BindingContext m_context;

        private AttackerSelectorViewModel m_viewModel;
        
        public void InitializeAttackerList()
        {
            // Calling it again disposes the previous view model before replacing it.
            if (m_viewModel != null)
            {
                m_viewModel.Dispose();
            }
            m_viewModel = new AttackerSelectorViewModel();
            // Binds the new view model so the bound UI shows the fresh list.
            m_context.SetViewModel(m_viewModel);
        }

        public Def<ItemDef>.Ref<SpecialistItemDef> GetSelectedAttacker()
        {
            if (m_viewModel == null)
                return null;
            return m_viewModel.GetSelectedAttacker();
        }

        public Def<ItemDef>.Ref<SpecialistItemDef> GetLastSelectedAttacker()
        {
            if (m_viewModel == null)
                return null;
            return m_viewModel.GetLastSelectedAttacker();
        }
        
        public Def<ItemDef>.Ref<SpecialistItemDef> GetAttacker(Def<ItemDef>.Ref<SpecialistItemDef> item)
        {
            if (m_viewModel == null)
                return null;
            return m_viewModel.GetAttacker(item);
        }

        public List<Def<ItemDef>.Ref<SpecialistItemDef>> GetAllAttackers()
        {
            if (m_viewModel == null)
                return null;
            return m_viewModel.GetAllAttackers();
        }
    }
}
