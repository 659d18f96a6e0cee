/*
 * Drives a player ranking screen with tabs for all players, my company, enemy company, friends and
 * Facebook friends. The caller loads ranking pages and pushes them in through AppendPlayers, which
 * advances the page counter; ChangeState resets paging and clears both player lists before a new
 * tab's data arrives. Facebook friend rows are built from the Facebook controller's friend list
 * and get their profile material once a picture is available. One player row at a time shows its
 * visit balloon, tracked by the parent, and tapping that row again raises OnVisit. The constructor
 * subscribes to Facebook login, and Dispose unsubscribes and clears the controller's cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	public class PlayerRankingViewModel : ViewModel
	{
		public enum State
		{
			All,
			MyCompany,
			EnemyCompany,
			Friends,
			FBFriends,
		};

		private PlayerViewModel m_visitBalloonShown = null; // 足跡を表示してるモデル
		private State m_state = State.All;
		private bool m_showLastWeek = false;
		private SpriteRepresentation m_bannerImage;
		/// <summary>
		/// The command fields default to empty lambdas, so invoking one before the view assigns it
		/// does nothing.
		/// </summary>
		public CommandWithArg OnTab = (s) => {};
		public Command OnChangeRanking = () => {};
		public Command OnScrollEnd = () => {};
		public Action<UserRankModel> OnVisit = (m) => {};
		public Command OnBanner = () => {};
		private DateTime m_endAt;
		/// <summary>
		/// Next page to request; starts at 1 and is reset to 1 by ChangeState.
		/// </summary>
		private int m_page = 1;
		private bool m_isEos = false;
		private List<PlayerViewModel> m_players = new List<PlayerViewModel>();
		private List<FBPlayerViewModel> m_fbPlayers = new List<FBPlayerViewModel>();
		
		public PlayerRankingViewModel() : base()
		{
			FacebookController.Instance.OnFacebookLogin += OnFBLogin;

			// The ranking-open flag and the ShowRankingCondition mission check run only when the
			// session has missions loaded.
			if(President.Models.Session.current.missions != null)
			{
				President.Models.Session.current.SetFlgRankingOpen();
				President.Models.Session.current.missions.CheckCondition<ShowRankingCondition>(null);
			}
		}

		public State state
		{
			get{ return m_state; }
		}
		
		private bool showAll { get{ return m_state == State.All; } }
		private bool showMyCompany { get{ return m_state == State.MyCompany; } }
		private bool showEnemyCompany { get{ return m_state == State.EnemyCompany; } }
		private bool showFriends { get{ return m_state == State.Friends; } }
		private bool showFBFriends { get{ return m_state == State.FBFriends; } }
		/// <summary>
		/// True only when the Facebook controller is logged in and friends ranking is not disabled
		/// for the session.
		/// </summary>
		public bool isLoggedIn{ get{ return FacebookController.Instance.isLoggedIn && !Session.current.disableFb.friendsRank; } }
		public bool isMyCompanyZach { get{ return Session.current.user.company.id == CompanyDef.Zach.id; } }

		public int page { get{ return m_page; } }
		private List<PlayerViewModel> players { get { return m_players; } }
		private List<FBPlayerViewModel> fbPlayers { get { return m_fbPlayers; } }
		public int playerCount
		{
			get{ return m_players.Count; }
		}

		public bool showLastWeek
		{
			get{ return m_showLastWeek; }
		}

		public SpriteRepresentation bannerImage
		{
			get{ return m_bannerImage; }
		}

		public string endsInTime
		{
			get
			{
				// Time left until m_endAt; with the end two hours away the formatted span is
				// returned, and once it has passed the text is a dash.
				var left = m_endAt - TimeProvider.time;
				if( left >= TimeSpan.Zero )
				{
					return Views.TimeFormatter.FormatTimeSpanForRanking( left );
				}
				return "-";
			}
		}
		
		public bool isEos
		{
			get{ return m_isEos; }
		}

		public override void Dispose ()
		{
			FacebookController.Instance.OnFacebookLogin -= OnFBLogin;
			FacebookController.Instance.ClearCache();
		}

		public void SetEndAt( DateTime endAt ) { m_endAt = endAt; }
		public void SetLastRanking( bool showLastWeek ) { m_showLastWeek = showLastWeek; }
		public void SetBanner( SpriteRepresentation image ) { m_bannerImage = image; }
		/// <summary>
		/// isEos comes from the caller and replaces the previous value; the page counter advances
		/// once per call, so after the first batch page is 2.
		/// </summary>
		public void AppendPlayers( IEnumerable<UserRankModel> players , bool isEos)
		{
			List<PlayerViewModel> appendPlayer = players.Select( p => new PlayerViewModel( this , p ) ).ToList();
			m_players.AddRange(appendPlayer);
			m_isEos = isEos;
			m_page++;
			SetDirty();
		}

		public void PopulateFBFriends()
		{
			List<FBPlayerViewModel> fbPlayers = FacebookController.Instance.friends.Select( x => new FBPlayerViewModel( x ) ).ToList();
			m_fbPlayers.AddRange(fbPlayers);
			// Pictures already present on friends are turned into materials right away;
			// RefreshFBPictures can be called again later for pictures that arrive afterwards.
			RefreshFBPictures();
			SetDirty();
		}

		public void RefreshFBPictures()
		{
			foreach( var player in m_fbPlayers ){
				player.LoadProfilePicture();
			}
		}

		protected void OnFBLogin( string error )
		{
			// 取り敢えずFB画像まわりだけ更新しておく
			SetDirty();
		}

		/// <summary>
		/// Resetting page, both lists and isEos makes the next load start from the first page of
		/// the new tab.
		/// </summary>
		public void ChangeState( State state )
		{
			m_page = 1;
			m_state = state;
			m_players.Clear();
			m_fbPlayers.Clear();
			m_isEos = false;
		}

		/// <summary>
		/// Trace: tap A shows A's balloon; tap A again raises OnVisit for A, and A's balloon is
		/// hidden then shown again; tap B hides A's and shows B's. Passing null hides whichever
		/// balloon is open.
		/// </summary>
		public void ChangeVisitBalloonState( PlayerViewModel model )
		{
			// 足跡のアクティブ切り替え
			if( ( m_visitBalloonShown == model ) && ( model != null ) )
			{
				OnVisit( model.model );
			}

			if( m_visitBalloonShown != null )
			{
				m_visitBalloonShown.SetVisitBalloonState( false );
			}

			if( model != null )
			{
				model.SetVisitBalloonState( true );
			}

			m_visitBalloonShown = model;
		}

		public void OnScrollStart()
		{
			ChangeVisitBalloonState( null );
		}
	}

	public class PlayerViewModel : ViewModel
	{
		private PlayerRankingViewModel m_parent;
		private readonly UserRankModel m_model;
		private bool m_showVisitBalloon;
		
		public PlayerViewModel( PlayerRankingViewModel parent , UserRankModel model )
		{
			m_parent = parent;
			m_model = model;
		}

		public UserRankModel model { get { return m_model; } }
		
		public bool isFollowExchange
		{
			get{ return m_model.user.follow && m_model.user.follower; }
		}
		
		public string order
		{
			// Ranking position with its language suffix; the rank property below returns the
			// user's level, not this position.
			get{ return model.rank.ToString() + LanguageHelper.GetNumberSuffix( model.rank ); }
		}
		
		public string name
		{
			get{ return m_model.user.name; }
		}
		
		public bool isZachCompany
		{
			get{ return m_model.user.company.id == CompanyDef.Zach.id; }
		}
		
		public bool isRival
		{
			get{ return m_model.user.company.id != Session.current.user.company.id; }
		}
		
		public int rank
		{
			get{ return m_model.user.level; }
		}
		
		public int point
		{
			get{ return m_model.point; }
		}
		
		public SpriteRepresentation rateIcon
		{
			get{ return SpriteRepresentation.Rate( m_model.user.rating.def.fileName ); }
		}
			
		public bool is1st
		{
			get{ return model.rank == 1; }
		}
		
		public bool is2nd
		{
			get{ return model.rank == 2; }
		}

		public bool is3rd
		{
			get{ return model.rank == 3; }
		}

		public bool showVisitBalloon
		{
			get{ return m_showVisitBalloon; }
		}

		public void OnVisit()
		{
			// Rows of another company and the current user's own row never open a balloon.
			if( isRival || ( Session.current.user.id == model.user.id ) ){ return; }
			m_parent.ChangeVisitBalloonState( this );
		}

		public void SetVisitBalloonState( bool show )
		{
			m_showVisitBalloon = show;
			SetDirty();
		}
	}

	public class FBPlayerViewModel : ViewModel
	{
		private FacebookController.FBFriend m_friend;
		private Material m_profileMat = null;
		private readonly string SHADER_NAME = "Unlit/Transparent";

		public FBPlayerViewModel( FacebookController.FBFriend friend )
		{
			m_friend = friend;
		}

		public void LoadProfilePicture()
		{
			// The material is created at most once; while the friend has no picture nothing
			// happens, and a later call can retry.
			if( m_profileMat != null ){
				return;
			}
			if( ( m_profileMat == null ) && ( m_friend.profilePicture != null ) ){
				m_profileMat = new Material( Shader.Find( SHADER_NAME ) );
				m_profileMat.mainTexture = m_friend.profilePicture;
				SetDirty();
			}
		}

		public string order
		{
			get{
				if( m_friend.rank == 1 ){ return "1st"; }
				if( m_friend.rank == 2 ){ return "2nd"; }
				if( m_friend.rank == 3 ){ return "3rd"; }
				// Suffixes are fixed English text; any rank past 3 gets th, e.g. 4 gives 4th.
				return string.Format( "{0}th" , m_friend.rank );
			}
		}
		
		public string name
		{
			get{ return m_friend.name; }
		}
		
		public string point
		{
			get{ return m_friend.score.ToString(); }
		}
		
		public bool showPicture
		{
			get{ return m_profileMat != null; }
		}

		public Material pictureMaterial
		{
			get{ return m_profileMat; }
		}

		public bool is1st
		{
			get{ return m_friend.rank == 1; }
		}
		
		public bool is2nd
		{
			get{ return m_friend.rank == 2; }
		}
		
		public bool is3rd
		{
			get{ return m_friend.rank == 3; }
		}
	}
}
