/*
 * Presents one stored building as a storage-panel cell, reading name, icon, star count and level
 * from the wrapped StorageBuildingModel, while selection, sale count and the owning panel come
 * from ContentViewModel.
 */
using President.App;
using President.Models;
using System.Collections.Generic;
using System.Linq;

namespace President.ViewModels.PanelStorage
{
	public class BuildingViewModel : ContentViewModel
	{
		StorageBuildingModel m_model;
		public BuildingViewModel(PanelStorageViewModel parent, StorageBuildingModel model) : base(parent)
		{
			m_model = model;
		}

		public StorageBuildingModel model
		{
			get { return m_model; }
		}

		public override string name
		{
			get { return m_model.building.building.name; }
		}

		public IEnumerable<ViewModel> stars
		{
			// Repeats one shared ViewModel instance once per star, so a view can bind only to how
			// many entries there are.
			get { return Enumerable.Repeat(new ViewModel(), m_model.building.building.stars); }
		}

		public override string description
		{
			get { return string.Empty; }
		}

		public override SpriteRepresentation image
		{
			get { return m_model.building.building.icon; }
		}

		public override int num
		{
			get { return m_model.count; }
		}

		public override bool hasInfo
		{
			get { return true; }
		}

		public override int sellPrice
		{
			// The per-unit coin comes from GetCoin, so selling 3 at 40 coins each gives 120.
			get { return sellCount * m_model.building.GetCoin(); }
		}

		public override bool hasDesc
		{
			get { return true; }
		}

		public ViewModel desc
		{
			get { return new BuildingDescriptionViewModel(this, m_model); }
		}

		public override bool takeable
		{
			get { return true; }
		}

        public override string level
        {
            get { return "Lv." + m_model.def.level; }
        }

		public override bool isNew
		{
			// Stays new only while this cell is unselected and the building is still marked new in
			// the saved player preferences.
			get { return base.isNew && Main.Instance.playerPrefsModel.newStorageItems.isNew(m_model.building); }
		}
	}
}
