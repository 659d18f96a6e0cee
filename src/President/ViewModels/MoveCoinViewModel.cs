/*
 * Holds the state for choosing how many coins to send. It keeps the player's coin count and a send
 * limit, and steps the selected amount up or down by 1000 on each button press. The constructor
 * wires both buttons. Each step clamps the selection between zero and the smaller of the two
 * counts, then calls SetDirty so bound views refresh.
 */
namespace President.ViewModels
{
    public class MoveCoinViewModel : BasicViewModel
    {
        // 送金額単位
        private const int ACTION_COIN = 1000;

        /// <summary>
        /// 自分のコイン数
        /// </summary>
        private int m_userCoin = 0;

        /// <summary>
        /// 送金上限額
        /// </summary>
        private int m_upperCoin = 0;

        /// <summary>
        /// 選択したコイン数
        /// </summary>
        private int m_selectCoin = 0;

        /// <summary>
        /// 送金額選択の上ボタン
        /// </summary>
        public Command OnUp = () => {};

        /// <summary>
        /// 送金額選択の下ボタン
        /// </summary>
        public Command OnDown = () => {};

        /// <summary>
        /// OnUp and OnDown start as empty delegates, so adding the handlers here makes each press
        /// run the empty body first and then the step method.
        /// </summary>
        public MoveCoinViewModel(int userCoin, int upperCoin)
        {
            m_userCoin = userCoin;
            m_upperCoin = upperCoin;

            OnUp += UpSelectCoin;
            OnDown += DownSelectCoin;
        }

        /// <summary>
        /// 自分のコイン数
        /// </summary>
        public int userCoin
        {
            get { return m_userCoin; }
        }

        /// <summary>
        /// 送金上限額
        /// </summary>
        public int upperCoin
        {
            // The ceiling is the smaller of owned coins and the limit. For example, 2500 owned
            // with a 5000 limit gives 2500.
            get { return m_userCoin >= m_upperCoin ? m_upperCoin : m_userCoin; }
        }

        /// <summary>
        /// 選択したコイン数
        /// </summary>
        public int selectCoin
        {
            get { return m_selectCoin; }
        }

        /// <summary>
        /// 自分のコイン数（表示用）
        /// </summary>
        public string userCoinText
        {
            get { return m_userCoin.ToString(); }
        }

        /// <summary>
        /// 送金上限額（表示用）
        /// </summary>
        public string upperCoinText
        {
            get { return m_upperCoin.ToString(); }
        }

        /// <summary>
        /// 選択したコイン数（表示用）
        /// </summary>
        public string selectCoinText
        {
            get { return m_selectCoin.ToString(); }
        }

        /// <summary>
        /// 送金選択数を増やす
        /// </summary>
        private void UpSelectCoin()
        {
            m_selectCoin += ACTION_COIN;
            // Clamp to the ceiling. From 2000 with a ceiling of 2500, the step reaches 3000 and is
            // cut back to 2500, so the next down press gives 1500, not 1000.
            if (m_selectCoin > upperCoin)
            {
                m_selectCoin = upperCoin;
            }
            SetDirty();
        }

        /// <summary>
        /// 送金選択数を減らす
        /// </summary>
        private void DownSelectCoin()
        {
            m_selectCoin -= ACTION_COIN;
            // From 500 the step gives -500, which is raised to 0.
            if (m_selectCoin < 0)
            {
                m_selectCoin = 0;
            }
            SetDirty();
        }
    }
}
