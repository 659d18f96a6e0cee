using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Apis;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// A building that can go into a PvP deck: from the field or from storage. deckIndex is the
	/// deck it is in (-1 for none).
	/// </summary>
	public abstract class TargetBuildingViewModel : ViewModel
	{
		protected TargetBuildingViewModel(DeckViewModel parent, BuildingParameterDef model) : base(parent)
		{
			this.model = model;
			deckIndex = -1;
		}

		public BuildingParameterDef model { get; private set; }

		public int deckIndex { get; private set; }

		public bool inDeck { get { return deckIndex >= 0; } }

		public int cost { get { return model.building.stockCost; } }

		public SpriteRepresentation icon { get { return model.building.icon; } }

		public string name { get { return model.building.name; } }

		public void SetDeck(int index)
		{
			deckIndex = index;
			SetDirty();
		}

		/// <summary>
		/// A tap puts the building into the selected deck or takes it out.
		/// </summary>
		public void OnSelect()
		{
			((DeckViewModel)parent).Toggle(this);
		}
	}

	/// <summary>
	/// A building standing in a field: the player's, or one of another area.
	/// </summary>
	public class FieldTargetBuildingViewModel : TargetBuildingViewModel
	{
		public FieldTargetBuildingViewModel(DeckViewModel parent, BuildingModel building)
			: base(parent, building.buildingParam)
		{
			this.building = new CollectionManager<BuildingModel>.Ref(building);
		}

		public FieldTargetBuildingViewModel(DeckViewModel parent, string hash, BuildingParameterDef param)
			: base(parent, param)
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
		public StorageTargetBuildingViewModel(DeckViewModel parent, BuildingParameterDef building)
			: base(parent, building)
		{
		}
	}

	/// <summary>
	/// The PvP deck editor: three decks built from the buildings that can go in one, of which
	/// selectDeckIndex is edited; a deck's cost may not pass the cost limit.
	/// </summary>
	public class DeckViewModel : BasicViewModel
	{
		public const int DeckCount = 3;

		/// <summary>
		/// One deck: the targets in it.
		/// </summary>
		public class DeckEntry
		{
			private readonly DeckViewModel m_owner;
			private readonly int m_index;

			public DeckEntry(DeckViewModel owner, int index)
			{
				m_owner = owner;
				m_index = index;
			}

			public IEnumerable<TargetBuildingViewModel> deck
			{
				get { return m_owner.m_targets.Where(x => x.deckIndex == m_index); }
			}

			public int cost { get { return deck.Sum(x => x.cost); } }
		}

		private readonly UserModel m_user;
		private readonly List<TargetBuildingViewModel> m_targets;
		private readonly List<DeckEntry> m_deckList;
		private int m_selectDeckIndex;

		public event Action OnClose = () => { };
		public event Action OnAcceptEnd = () => { };

		public DeckViewModel(UserModel user, int deckCostLimit, StorageBuildings otherAreaBuildings, List<FieldBuildingModel> stockBuildings)
		{
			m_user = user;
			this.deckCostLimit = deckCostLimit;
			var decks = user.decks ?? new List<Deck>();
			m_targets = Deck.CreateViewModel(decks, this, user, otherAreaBuildings, stockBuildings ?? new List<FieldBuildingModel>());
			m_deckList = Enumerable.Range(0, DeckCount).Select(i => new DeckEntry(this, i)).ToList();
		}

		public int deckCostLimit { get; private set; }

		public List<DeckEntry> deckList { get { return m_deckList; } }

		public IEnumerable<TargetBuildingViewModel> targets { get { return m_targets; } }

		public int selectDeckIndex
		{
			get { return m_selectDeckIndex; }
			set { m_selectDeckIndex = Math.Max(0, Math.Min(DeckCount - 1, value)); SetDirty(); }
		}

		public DeckEntry selectedDeck { get { return m_deckList[m_selectDeckIndex]; } }

		public int selectedCost { get { return selectedDeck.cost; } }

		public void Toggle(TargetBuildingViewModel target)
		{
			if (target.deckIndex == m_selectDeckIndex)
			{
				target.SetDeck(-1);
			}
			else if (!target.inDeck && selectedCost + target.cost <= deckCostLimit)
			{
				target.SetDeck(m_selectDeckIndex);
			}
			SetDirty();
		}

		/// <summary>
		/// Fills the selected deck with the costliest buildings not in a deck that still fit the
		/// limit.
		/// </summary>
		public void OnRecommend()
		{
			foreach (var target in m_targets.Where(x => x.deckIndex == m_selectDeckIndex))
			{
				target.SetDeck(-1);
			}
			var cost = 0;
			foreach (var target in m_targets.Where(x => !x.inDeck).OrderByDescending(x => x.cost))
			{
				if (cost + target.cost <= deckCostLimit)
				{
					target.SetDeck(m_selectDeckIndex);
					cost += target.cost;
				}
			}
			SetDirty();
		}

		/// <summary>
		/// Gives the user the decks as edited.
		/// </summary>
		public void Accept()
		{
			m_user.SetDeck(Deck.CreateDeckList(this));
			m_user.selectDeckIndex = m_selectDeckIndex;
			OnAcceptEnd();
		}

		public void Close()
		{
			OnClose();
		}
	}
}
