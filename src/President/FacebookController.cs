/*
 * Wraps the Facebook SDK in a singleton that is created on first use and survives scene loads: it
 * initializes the SDK, logs in, sends app requests and feed posts, and passes results on through
 * events. The friend ranking comes from a coroutine that reads app scores, sorts them into the
 * friends list and ranks them, then starts a second coroutine that loads profile pictures one at a
 * time. The shared m_apiRequest flag is how SDK callbacks tell a waiting coroutine they are done,
 * so these requests run one at a time. Once init completes, a polling coroutine posts the session
 * user's development points as the Facebook score when they beat the stored score. Most public
 * calls do nothing or return a fixed value when facebookEnabled is false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President
{
	public class FacebookController : MonoBehaviour
	{
		//Ranking limit 15
		private const int RANKING_LIMIT = 15;
		//Ranking poll wait time 10
		private const int POLL_WAIT_TIME = 10;

		/// <summary>
		/// When false, most calls return early, isLoggedIn reports false and userId reports "0".
		/// </summary>
		public static bool facebookEnabled = true;
		
		public enum LoginState
		{
			SUCCESS,
			ALREADY_LOGIN,
		}

		public class FBFriend
		{
			//Facebook ID
			public string id = null;
			//Facebook name
			public string name = null;
			//Score shown in ranking
			public int score = 0;
			//Profile picture
			public Texture profilePicture = null;
			//Ranking result
			public int rank = 0;

			public FBFriend( string id, string name, int score, Texture profilePicture, int rank )
			{
				this.id = id;
				this.name = name;
				this.score = score;
				this.rank = rank;
				this.profilePicture = profilePicture;
			}
		}

		private static FacebookController instance = null;

		//Set when this controller has been destroyed
		private static bool destroyed = false;

		//Use callback
		public event System.Action<string> OnFacebookLogin;
		//Use callback
		public event System.Action<FBResult> OnFacebookAppRequest;
		//Use callback
		public event System.Action<FBResult> OnFacebookSendFeed;

		public List<FBFriend> friends = new List<FBFriend>();

		//For API request
		private bool m_apiRequest = false;
		/// <summary>
		/// Blocks FetchFriends from starting a second fetch while FetchFriendProcess is running.
		/// </summary>
		private bool m_fetchingFriends = false;
		private Texture m_fetchedTexture = null;
		/// <summary>
		/// Holds the text of the last successful CallAPI response; an error sets it to null, which
		/// FetchFriendProcess treats as failure.
		/// </summary>
		private string m_apiResult = null;

		//Fetching pictures
		private bool m_fetchingPictures = false;

		//Last sent score
		private int m_lastScoreSent = -1;

		//Use callback
		public event System.Action OnFetchComplete;
		//Use callback
		public event System.Action OnFetchProfilePictureComplete;
	
		public bool isLoggedIn
		{
			get
			{
				if( !facebookEnabled )
				{
					return false;
				}
				return FB.IsLoggedIn;
			}
		}
	
		public string userId
		{
			get
			{
				if( !facebookEnabled )
				{
					return "0";
				}
				return FB.UserId;
			}
		}

		public static bool hasInstance
		{
			get
			{
				return instance != null;
			}
		}
	
		public static FacebookController Instance
		{
			get
			{
				// After destruction no new controller is created, so callers must handle a null
				// Instance.
				if( destroyed ) return null;

				if( instance == null )
				{
					GameObject obj = new GameObject( "FacebookController" );
					instance = obj.AddComponent<FacebookController>();
					// Keeps the controller, its cache and its coroutines alive across scene loads.
					DontDestroyOnLoad( obj );
				}
				return FacebookController.instance;
			}
		}

		private void OnDestroy()
		{
			destroyed = true;
		}

		public void Initialize()
		{
			Debug.Log( "Initializing Facebook..." );
			if( !facebookEnabled )
			{
				return;
			}
			FB.Init( OnInitComplete, OnHideUnity );
		}
	
		private void OnInitComplete()
		{
			Debug.Log( "Facebook initialized." );
			FB.ActivateApp();

			StartCoroutine( PollScore() );
		}
	
		/// <summary>
		/// On resume (pauseStatus false), logs activation again if the SDK is ready, otherwise
		/// retries initialization.
		/// </summary>
		private void OnApplicationPause( bool pauseStatus )
		{
			//On app focus up
			if( !pauseStatus )
			{
				if( FB.IsInitialized )
				{
					FB.ActivateApp();
				}
				else
				{
					Initialize();
				}
			}
		}

		public LoginState Login()
		{
			if( !facebookEnabled )
			{
				return LoginState.ALREADY_LOGIN;
			}
			if( isLoggedIn )
			{
				Debug.Log( "Already logged in.");
				// Listeners get OnFacebookLogin before Login returns, carrying the Error of a
				// locally built result.
				OnLoginComplete( new FBResult( "already logged in" ) );
				return LoginState.ALREADY_LOGIN;
			}
			FB.Login( "public_profile,user_friends,email,publish_actions", OnLoginComplete );
			return LoginState.SUCCESS;
		}

		public void SendAppRequest( string title, string message )
		{
			if( !facebookEnabled )
			{
				return;
			}
			FB.AppRequest( message, null, null, null, null, string.Empty, title, OnAppRequest );
		}

		public void SendFeed( string caption )
		{
			if( !facebookEnabled )
			{
				return;
			}

			// When fbShareLinkToApp is set the link is the app's canvas URL built from the app id;
			// otherwise the configured share URL is used.
			string linkUrl = !ConstantsDef.Instance.fbShareLinkToApp ? ConstantsDef.Instance.fbShareLinkUrl : "http://apps.facebook.com/" + FB.AppId;

			string description = caption;

			Facebook.FacebookDelegate callback = OnSendFeed;

			FB.Feed
			(
				string.Empty,
				linkUrl,
				caption,
				description,
				string.Empty,
				ConstantsDef.Instance.fbSharePictureUrl,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				null,
				callback
			);
		}

		public void FetchFriends()
		{
			if( !facebookEnabled )
			{
				return;
			}
			if( m_fetchingFriends )
			{
				return;
			}

			//Use cache if already fetched
			if( friends.Count > 0 )
			{
				Debug.Log( "Already fetched, using cache." );
				// Any non-empty list counts as a cache, so listeners are notified at once with no
				// network call; ClearCache forces a refetch.
				OnFBFetchComplete();
				return;
			}

			Debug.Log( "Fetching facebook friends..." );

			if( !isLoggedIn )
			{
				Debug.Log( "Error: not logged in." );
				// Listeners still get OnFetchComplete, with an empty list, so nothing waits
				// forever.
				OnFBFetchComplete();
				return;
			}

			// Stops any running picture coroutine and frees old textures before the list is
			// rebuilt.
			ClearCache();
			m_fetchingFriends = true;
			StartCoroutine( FetchFriendProcess() );
		}
		
		IEnumerator FetchFriendProcess()
		{
			// With RANKING_LIMIT 15 the path becomes
			// "/v2.0/app/scores?fields=score,user.limit(15)".
			CallAPI( string.Format( "/v2.0/app/scores?fields=score,user.limit({0})",RANKING_LIMIT), Facebook.HttpMethod.GET );
			// Yields one frame at a time until the CallAPI callback clears m_apiRequest.
			while( m_apiRequest )
			{
				yield return null;
			}

			if( m_apiResult == null )
			{
				ClearCache();
				m_fetchingFriends = false;
				OnFBFetchComplete();

				yield break;
			}

			List<object> scores = FBUtil.DeserializeScores( m_apiResult );
			
			foreach( object score in scores )
			{
				Dictionary<string, object> entry = (Dictionary<string, object>)score;
				Dictionary<string, object> user = (Dictionary<string, object>)entry["user"];

				string userName = (string)user["name"];
				userName = userName.GetFirstWord();

				string userId = (string)user["id"];
				// Convert.ToInt32 accepts whatever numeric type the deserializer produced for the
				// score.
				friends.Add( new FBFriend( userId, userName, System.Convert.ToInt32( entry["score"] ), null, 0 ) );
				Debug.Log( userId + " " + userName + " " + entry["score"] );
			}

			//Sorting by scores
			friends = friends.OrderByDescending( x => x.score ).ToList();
				
			//Temporary set ranking
			for( int i=0; i<friends.Count; ++i )
			{
				// Ranks are 1-based positions after sorting, so ties get distinct ranks: scores
				// 90, 90, 50 give ranks 1, 2, 3.
				friends[i].rank = i+1;
			}
			
			m_fetchingFriends = false;
			// Listeners hear of completion before any picture exists; each picture is announced
			// later through OnFetchProfilePictureComplete.
			OnFBFetchComplete();
			
			// Started by name so that ClearCache's StopCoroutine("FetchPictures") can stop it.
			StartCoroutine( "FetchPictures" );
		}

		IEnumerator FetchPictures()
		{
			m_fetchingPictures = true;

			for( int i=0; i<friends.Count; ++i )
			{
				// Lets a cleared flag end the loop between downloads.
				if( !m_fetchingPictures ) break;

				Debug.Log( "Fetching profile picture..." );
			
				LoadPictureAPI( FBUtil.GetPictureURL( friends[i].id, 128, 128, null ) );

				//Wait until finish
				while( m_apiRequest )
				{
					yield return null;
				}

				// One failed picture drops the whole list, including pictures already loaded, and
				// fires OnFetchComplete again.
				if( m_fetchedTexture == null )
				{
					ClearCache();
					m_fetchingFriends = false;
					OnFBFetchComplete();
					break;
				}
		
				friends[i].profilePicture = m_fetchedTexture;
				// Reset so that the next friend's null check reflects only its own download.
				m_fetchedTexture = null;

				Debug.Log( "Fetched profile picture " + friends[i].id );
				OnFBFetchProfileComplete();
			}	
			m_fetchingPictures = false;
			yield break;
		}
		
		public void ClearCache()
		{
			if( !facebookEnabled )
			{
				return;
			}
			if( m_fetchingPictures )
			{
				StopCoroutine( "FetchPictures" );
				m_fetchingPictures = false;
			}

			//Destroying loaded pictures so that we can release memory
			foreach( Texture2D tex in friends.Select( x => x.profilePicture ).Where( x => x != null ) )
			{
				// Textures are destroyed explicitly, since clearing the list alone does not
				// release them.
				Destroy( tex );
			}
			friends.Clear();
		}
	
		private void CallAPI( string api, Facebook.HttpMethod method )
		{
			if( !facebookEnabled )
			{
				return;
			}
			m_apiRequest = true;
			// The callback runs later; until it fires, m_apiRequest stays true and the waiting
			// coroutine keeps yielding.
			FB.API( api, method, ( FBResult res ) =>
			                {
				if( !string.IsNullOrEmpty( res.Error ) )
				{	
					m_apiResult = null;
					GameUI.Instance.ShowAlertDialog(GameString.GetString (Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE), () => {});
	
					m_apiRequest = false;
					return;
				}

				Debug.Log( "Received: " + res.Text );
				m_apiResult = res.Text;
				m_apiRequest = false;
			} );
		}

		private void OnLoginComplete(FBResult result)
		{
			Debug.Log( "Login successful." );
			if( OnFacebookLogin != null )
			{
				OnFacebookLogin( result.Error );
			}
	
		}

		private void OnAppRequest( FBResult result )
		{
			if( OnFacebookAppRequest != null )
			{
				OnFacebookAppRequest( result );
			}
		}

		private void OnSendFeed( FBResult result )
		{
			if( OnFacebookSendFeed != null )
			{
				OnFacebookSendFeed( result );
			}
		}

		private void OnFBFetchComplete()
		{
			if( OnFetchComplete != null )
			{
				OnFetchComplete();
			}
		}

		private void OnFBFetchProfileComplete()
		{
			if( OnFetchProfilePictureComplete != null )
			{
				OnFetchProfilePictureComplete();
			}
		}

		public void Logout()
		{
			if( !facebookEnabled )
			{
				return;
			}
			FB.Logout();
		}
	
		private IEnumerator LoadPictureEnumerator( string url )
		{
			WWW www = new WWW( url );
			yield return www;
	
			// Finishes the second stage of LoadPictureAPI; clearing the flag here releases the
			// wait in FetchPictures.
			m_fetchedTexture = www.texture;
			m_apiRequest = false;
		}

		private void LoadPictureAPI( string url )
		{
			m_apiRequest = true;
			// Two stages: the Graph call returns JSON holding the picture URL, then
			// LoadPictureEnumerator downloads the image. m_apiRequest stays true across both
			// stages unless the first one fails.
			FB.API( url, Facebook.HttpMethod.GET, result => {
				if( result.Error != null ) {
					m_apiResult = null;
					m_fetchedTexture = null;
					GameUI.Instance.ShowAlertDialog( GameString.GetString( Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE ), () => {} );
					m_apiRequest = false;
					return;
				}
				
				string textureURL = FBUtil.DeserializePictureURLString( result.Text );

				StartCoroutine(LoadPictureEnumerator( textureURL ));

				
			} );
		}

		/// <summary>
		/// Runs every POLL_WAIT_TIME seconds and checks again only when the user's development
		/// points differ from m_lastScoreSent.
		/// </summary>
		private IEnumerator PollScore()
		{
			while( true )
			{
				if( destroyed )
				{
					break;
				}
				//Session
				if( President.Models.Session.current.user != null 
				    && isLoggedIn && m_lastScoreSent != President.Models.Session.current.user.developmentPoint )
				{
					//Fetch my facebook score
					bool request = true;
					// Local request and response flags are captured by the callback, so this wait
					// does not touch m_apiRequest, which the friend fetch uses.
					string response = null;
					//Fetch current score
					FB.API( "/v2.0/me/scores?fields=score,user", Facebook.HttpMethod.GET, result => {
						if( result.Error != null ) {
							response = null;
							request = false;				
							return;
						}

						request = false;
						response = result.Text;
						
					} );

					while( request )
					{
						yield return null;
					}

					// Example: stored 120 and points 150 post 150; stored 200 and points 150
					// record 150 as sent, so no further check until the points change. An error
					// response leaves both untouched and the check repeats next poll.
					bool isLarger = false;
					if( !string.IsNullOrEmpty( response ) )
					{
						List<object> scores = FBUtil.DeserializeScores( response );
						// An empty score list means no score has been posted yet, which counts as
						// larger below.
						object temp = scores.FirstOrDefault();
						if( temp != null )
						{
							Dictionary<string, object> entry = (Dictionary<string, object>)temp;
							//Record is higher than facebook score
							if( System.Convert.ToInt32( entry["score"] ) < President.Models.Session.current.user.developmentPoint )
							{
								isLarger = true;
							}
							else
							{
								m_lastScoreSent = President.Models.Session.current.user.developmentPoint;
								Debug.Log( "Facebook score is lower than record, discarding..." );
							}
						}
						else
						{
							//No score posted yet
							isLarger = true;
						}
					}

					if( isLarger )
					{
						//Sending score
						var parameter = new Dictionary<string, string>();
						parameter["score"] = President.Models.Session.current.user.developmentPoint.ToString();

						// Captured so that the value recorded on success is the one actually sent,
						// even if the points change before the callback.
						int sendingScore = President.Models.Session.current.user.developmentPoint;
						FB.API( "/me/scores", Facebook.HttpMethod.POST, r =>
						       {
							if( !string.IsNullOrEmpty( r.Error ) ) 
							{
								Debug.Log( "Failed to send facebook score: " + r.Error );
								return;
							}
							//Update sent value
							m_lastScoreSent = sendingScore;
							Debug.Log( "Sent facebook score: " + sendingScore.ToString() );
						}, parameter );
					}
				}
				// Waits between polls whether or not anything was sent.
				yield return new WaitForSeconds( POLL_WAIT_TIME );
			}
		}

		/// <summary>
		/// Passed to FB.Init as the hide-Unity callback and does nothing.
		/// </summary>
		private void OnHideUnity( bool isGameShown )
		{

		}
		
	}
}
