/*
 * Top-level view model for the battle screen. One state value controls which panel is shown: list,
 * preview, select, input or room. The room state is further split by the selected tournament's
 * team format. It also exposes the rating badge, the rating name and progress within the current
 * rating band. The badge and name come from the user passed in, while the progress numbers come
 * from Session.current.self.
 */
using President.Models;

namespace President.ViewModels
{
    public class BattleViewModel : BasicViewModel
    {
        public enum BattleViewState
        {
            List,
            Preview,
            Select,
            Input,
            Room,
        }

        public Command OnForwardWithFriends = () => { };

        UserModel m_user;

        public BattleViewState state;

        public BattleViewModel(UserModel user) : base(null)
        {
            m_user = user;
        }

        /// <summary>
        /// 選択された大会
        /// </summary>
        public TournamentModel selectedTournament { get; set; }

        /// <summary>
        /// Each isEnable flag is true for exactly one state value, so setting state switches
        /// panels.
        /// </summary>
        public bool isEnableList { get { return state == BattleViewState.List; } }
        public bool isEnablePreview { get { return state == BattleViewState.Preview; } }
        public bool isEnableSelect { get { return state == BattleViewState.Select; } }
        public bool isEnableInput { get { return state == BattleViewState.Input; } }
        /// <summary>
        /// The generic room is shown only when the selected tournament is not 1on1, 2on2 or 3on3.
        /// In the Room state, these checks call methods on selectedTournament.
        /// </summary>
        public bool isEnableRoom { get { return state == BattleViewState.Room && !isEnableRoomFor1on1 && !isEnableRoomFor2on2 && !isEnableRoomFor3on3; } }
        public bool isEnableRoomFor1on1 { get { return (state == BattleViewState.Room && selectedTournament.Is1on1()); } }
        public bool isEnableRoomFor2on2 { get { return (state == BattleViewState.Room && selectedTournament.Is2on2()); } }
        public bool isEnableRoomFor3on3 { get { return (state == BattleViewState.Room && selectedTournament.Is3on3()); } }

        bool m_isEnableClose = true;
        public bool isEnableClose { get { return m_isEnableClose; } set { m_isEnableClose = value; } }
        public bool isBlockerActive { get; set; }

        public SpriteRepresentation rateImage { get { return SpriteRepresentation.Rate(m_user.rating.def.fileNameBig); } }
        public string rateName { get { return m_user.rating.def.name + m_user.rating.def.className; } }
        /// <summary>
        /// Gives the fraction of the way from the band's downPoint to its upPoint. For example,
        /// downPoint 100, upPoint 300 and point 250 give 150 / 200 = 0.75. It returns 0 when there
        /// is no rating.
        /// </summary>
        public float rateCurProd
        {
            get
            {
                if (Session.current.self.rating == null) return 0;

                var max = Session.current.self.rating.def.upPoint - Session.current.self.rating.def.downPoint;
                var cur = Session.current.self.rating.point - Session.current.self.rating.def.downPoint;

                return (float)cur / (float)max;
            }
        }
        /// <summary>
        /// The progress bar's maximum is fixed at 1, to match the fraction from rateCurProd.
        /// </summary>
        public float rateMaxProd { get { return 1f; } }
        public string rateCurrentPoint { get { return (Session.current.self.rating != null) ? Session.current.self.rating.point.ToString() : "0"; } }
        public string rateNextPoint { get { return (Session.current.self.rating != null) ? Session.current.self.rating.def.upPoint.ToString() : "0"; } }
    }
}
