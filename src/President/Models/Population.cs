using UnityEngine;

namespace President.Models
{
    using System.Linq;

    /// <summary>
    /// Population totals from the user's population buildings and other owned areas, held in XorInt
    /// fields.
    /// </summary>
    public class Population
    {
        private XorInt m_currentPeople = new XorInt();   ///< 現在の人口
        private XorInt m_currentAreaPeople = new XorInt(); ///< 現在の人口With同一エリア
        private XorInt m_peopleCapacity = new XorInt();  ///< 人口容量
        private XorInt m_peopleBias = new XorInt();   ///< 人口補正

        /// <summary>
        /// Logger.
        /// </summary>
        private static Logger logger = new Logger("population");

        /// <summary>
        /// [Get]現在の人口
        /// </summary>
        /// <value>The current people.</value>
        public int currentPeople
        {
            get { return m_currentPeople; }
            private set { m_currentPeople = value; }
        }

        /// <summary>
        /// [Get]現在の人口
        /// 同一エリア
        /// </summary>
        /// <value>The current area people.</value>
        public int currentAreaPeople
        {
            get { return m_currentAreaPeople; }
            private set { m_currentAreaPeople = value; }
        }

        /// <summary>
        /// [Get]人口容量
        /// </summary>
        /// <value>The people capacity.</value>
        public int peopleCapacity
        {
            get { return m_peopleCapacity; }
            private set { m_peopleCapacity = value; }
        }
		
		/// <summary>
		/// 人口充足率
		/// </summary>
		public float peopleRate { get { return (peopleCapacity != 0) ? (float)currentPeople / peopleCapacity : 0; } }
		

        /// <summary>
        /// Gets or sets the tutorial bias.
        /// チュートリアル補正
        /// </summary>
        /// <value>The tutorial bias.</value>
        public float tutorialBias { get; set; }

        /// <summary>
        /// Gets or sets the support bias.
        /// 支援補正
        /// </summary>
        /// <value>The support bias.</value>
        public int supportBias { get; set; }

        /// <summary>
        /// [Get][Set]人口補正
        /// </summary>
        /// <value>The people bias.</value>
        public int peopleBias
        {
            get { return m_peopleBias; }
            set { m_peopleBias = value; }
        }

        /// <summary>
        /// 国力支援の収支の詳細
        /// </summary>
        /// <value>The balance.</value>
        public BalanceValue balance { get; set; }

        /// <summary>
        /// [Get]表示用の人口充足率
        /// </summary>
        /// <value>The support rate for display.</value>
        public float supportRateForDisplay
        {
            get
            {
                if (peopleCapacity == 0)
                {
                    return 0f;
                }
                // The ratio is clamped to 0 to 1 for display, while peopleRate above can go past 1
                // when people exceed capacity.
                return Mathf.Clamp((float)currentPeople / peopleCapacity, 0f, 1f);
            }
        }

        /// <summary>
        /// Initialize the specified user and area.
        /// 初期化
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="area">Area.</param>
        public void Initialize(UserModel user, AreaModel area)
        {

        }

        /// <summary>
        /// Apply this instance.
        /// 適用
        /// </summary>
        public void Apply()
        {

        }

        /// <summary>
        /// Calcurate the specified user and buildings.
        /// 計算
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="buildings">Buildings.</param>
        public void Calculate(UserModel user, Buildings buildings)
        {
            CalculateImpl(user, buildings);
        }

        /// <summary>
        /// Locals shadow the properties on purpose, and the properties are written only at the end,
        /// so readers never see a half-summed total.
        /// </summary>
        private void CalculateImpl(UserModel user, Buildings buildings)
        {
            // The people bias is the starting value, so it is counted once before any building
            // adds to it.
            int currentPeople = peopleBias; // 現在の人口
            int peopleCapacity = 0;
            foreach (var building in buildings.populationBuildings[user])
            {
                currentPeople += building.GetCurrentPeople();
                peopleCapacity += building.GetPeopleCapacity();
            }
            // 新しくゲット予定のエリアを換算（本線ではエリアゲット前ユーザの城で人口計算されているのでエリアゲット直後は同エリアの人口が変化してないのでエリアゲット後の人口を取る）
            currentPeople += user.area.addPeople;
            //人口計算までのエリア用
            currentAreaPeople = currentPeople;
            // Adds people from the user's other areas, leaving out the current area, which the
            // buildings and addPeople already cover.
            currentPeople += Session.current.areas.Where(area => (area.userId == user.id && area.def.id != user.areaId)).Select(area => area.people).Sum();
            this.currentPeople = currentPeople;
            this.peopleCapacity = peopleCapacity;
            // Each calculation resets the balance to zeros.
            balance = new BalanceValue(0, 0, 0);
        }
        
        /// <summary>
        /// Sets the totals directly with no calculation, and leaves bias and balance as they are.
        /// </summary>
        public void Set(int currentPeople, int currentAreaPeople, int peopleCapacity) {
            this.currentPeople = currentPeople;
            this.currentAreaPeople = currentAreaPeople;
            this.peopleCapacity = peopleCapacity;
        }
    }
}
