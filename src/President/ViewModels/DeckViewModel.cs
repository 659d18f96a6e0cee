using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Apis;

namespace President.ViewModels
{
    /// <summary>
    /// The player's three PvP decks: the buildings that may join one (their own fields, their
    /// other areas' fields and storage), which deck each is in, the cost of each deck against the
    /// limit, and the deck chosen for the battle.
    /// </summary>
    public class DeckViewModel : BasicViewModel
    {
        public const int DECK_COUNT = 3;

        /// <summary>
        /// One deck: its buildings and their total cost.
        /// </summary>
        public class DeckListViewModel : ViewModel
        {
            public DeckListViewModel(ViewModel parent, IEnumerable<TargetBuildingViewModel> deck) : base(parent)
            {
                this.deck = deck.ToList();
            }

            public List<TargetBuildingViewModel> deck { get; private set; }

            public int cost
            {
                get
                {
                    var total = 0;
                    foreach (var target in deck)
                    {
                        total += target.model.building.stockCost;
                    }
                    return total;
                }
            }
        }

        public event Command OnClose = () => { };
        public event Command OnAcceptEnd = () => { };
        public event Command OnEdit = () => { };

        private UserModel m_user;
        private int m_selectDeckIndex;

        public DeckViewModel(UserModel user, int deckCostLimit, StorageBuildings otherAreaBuildings, List<FieldBuildingModel> stockBuildings)
        {
            m_user = user;
            this.deckCostLimit = deckCostLimit;
            targets = Deck.CreateViewModel(user.decks, this, user, otherAreaBuildings, stockBuildings);
            deckList = Enumerable.Range(0, DECK_COUNT)
                .Select(i => new DeckListViewModel(this, targets.Where(x => x.deckIndex == i)))
                .ToList();
            m_selectDeckIndex = user.selectDeckIndex;
        }

        public int deckCostLimit { get; private set; }

        public List<TargetBuildingViewModel> targets { get; private set; }

        public List<DeckListViewModel> deckList { get; private set; }

        public int selectDeckIndex
        {
            get { return m_selectDeckIndex; }
            set
            {
                m_selectDeckIndex = value;
                SetDirty();
            }
        }

        /// <summary>
        /// Keeps the decks as they stand now (on the user and in the player's preferences).
        /// </summary>
        public void Accept()
        {
            m_user.ApplyDeck(Deck.CreateDeckList(this));
            m_user.selectDeckIndex = m_selectDeckIndex;
            OnAcceptEnd();
        }

        /// <summary>
        /// Fills the chosen deck with the free buildings, dearest first, as far as the cost limit
        /// allows.
        /// </summary>
        public void OnRecommend()
        {
            var deck = deckList[m_selectDeckIndex];
            var cost = deck.cost;
            foreach (var target in targets)
            {
                if (target.isInDeck)
                {
                    continue;
                }
                var targetCost = target.model.building.stockCost;
                if (cost + targetCost > deckCostLimit)
                {
                    continue;
                }
                target.SetDeck(m_selectDeckIndex);
                deck.deck.Add(target);
                cost += targetCost;
            }
            SetDirty();
        }

        public void Close()
        {
            OnClose();
        }
    }
}
