using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
    /// <summary>
    /// A building that can join a PvP deck: its kind (model) and the deck it is in (-1 for none).
    /// </summary>
    public abstract class TargetBuildingViewModel : ViewModel
    {
        private int m_deckIndex = -1;

        protected TargetBuildingViewModel(ViewModel parent, BuildingParameterDef model) : base(parent)
        {
            this.model = model;
        }

        public BuildingParameterDef model { get; private set; }

        public int deckIndex { get { return m_deckIndex; } }

        public bool isInDeck { get { return m_deckIndex >= 0; } }

        public void SetDeck(int index)
        {
            m_deckIndex = index;
            SetDirty();
        }
    }

    /// <summary>
    /// A building standing on a field (of this city or another area of the player).
    /// </summary>
    public class FieldTargetBuildingViewModel : TargetBuildingViewModel
    {
        public FieldTargetBuildingViewModel(ViewModel parent, BuildingModel building)
            : this(parent, building.hash, building.buildingParam)
        {
        }

        public FieldTargetBuildingViewModel(ViewModel parent, string hash, BuildingParameterDef param) : base(parent, param)
        {
            building = new CollectionManager<BuildingModel>.Ref(hash);
        }

        public CollectionManager<BuildingModel>.Ref building { get; private set; }
    }

    /// <summary>
    /// One unit of a building kept in storage.
    /// </summary>
    public class StorageTargetBuildingViewModel : TargetBuildingViewModel
    {
        public StorageTargetBuildingViewModel(ViewModel parent, BuildingParameterDef building) : base(parent, building)
        {
        }
    }
}
