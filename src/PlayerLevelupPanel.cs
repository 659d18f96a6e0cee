/*
 * Plays a level-up presentation as one coroutine. Setup stores the view model and its level
 * definition, caches the character's Animator, hides the reward widgets and then starts
 * Update_Impl. Update_Impl shows each mission reward in turn, waiting on the isNext flag that the
 * appear and remove callbacks set. It then plays the member messages and spawns item objects laid
 * out by SetupNewItemPosition. When logged into Facebook, it may swap in a share button and wait
 * until the feed callback sets m_proceed. PushButton runs its added delegates after the base
 * click.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.President.ViewModels;
using President;
using President.Models;
using President.TalkChara;
using President.Models.Defs;

public class PlayerLevelupPanel : BasicPanel
{
//=============================================================================
#region Construct
//=============================================================================

	[SerializeField]
	private TextSpeechBox textSpeechBox;

	/// <summary>
	/// Template that every reward view is cloned from; Update_Impl also polls this template's
	/// IsWaiting and IsRemove flags between clones.
	/// </summary>
	[SerializeField]
	private LevelUpReword reword;

	[SerializeField]
	private GameObject rewordRoot;

	[SerializeField]
	private GameObject rewordCaption;

	[SerializeField]
	private GameObject titleRoot;
	
	[SerializeField]
	private Animator titleAnimator;
	
	[SerializeField]
	private GameObject messageRoot;
	
	[SerializeField]
	private Animator messageBaloonAnimator;

	public TextSpeechBox TextSpeechBox { get { return textSpeechBox; } }

	public Animator TitleAnimator { get { return titleAnimator; } }

	public Animator MessageBaloonAnimator { get { return messageBaloonAnimator; } }
	
	//! キャラアニメーター
	private Animator characterAnimator;

	// 帯 ( 報酬結果用 )
	private List<LevelUpReword> rewords = new List<LevelUpReword>();

	[SerializeField]
	private GameObject ItemRoot;

	[SerializeField]
	private GameObject UIRoot;

	/// <summary>
	/// People counts for which a share button is offered; Update_Impl compares each entry with
	/// def.people.
	/// </summary>
	[SerializeField]
	private List<int> facebookSharePeople = new List<int>();

	/// <summary>
	/// Setup scales these to zero; Update_Impl later replaces the list with the items it spawns.
	/// </summary>
	[SerializeField]
	private List<GameObject> newItems = new List<GameObject>();

	// 定義 
	private President.Models.Defs.LevelDef def;

	// 経過時間
	private float timeCounter;
	/// <summary>
	/// Cleared before the share wait and set by OnFacebookFeed, which releases that wait.
	/// </summary>
	private bool m_proceed = false;
	private bool m_fbDialogShown = false;

	/// <summary>
	/// 任務報酬画面用視聴モデル
	/// </summary>
	private PlayerLevelupViewModel viewModel;

	private Character character;

//=============================================================================
#endregion
	private void Awake()
	{
		// Subscribed here and removed in OnDestroy, so the controller does not keep calling a
		// destroyed panel.
		FacebookController.Instance.OnFacebookSendFeed += OnFacebookFeed;
	}

	private void OnDestroy()
	{
		FacebookController.Instance.OnFacebookSendFeed -= OnFacebookFeed;
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void Setup( PlayerLevelupViewModel vm, Character chara )
	{
		viewModel = vm;

		def = viewModel.def;

		SetCharacter(chara);

		// Collapsing X and Y to zero keeps these objects invisible until the sequence rescales
		// them.
		foreach(GameObject di in newItems)
			di.transform.localScale = new Vector3(0, 0, 1.0f);

		// ティーパーティー用メッセージを非表示にしておく
		messageBaloonAnimator.gameObject.SetActive( false );

		reword.gameObject.SetActive(false);

		rewordRoot.SetActive ( false ) ;

		// The whole sequence runs as a coroutine on this component, so it advances once per frame
		// alongside Update.
		StartCoroutine(Update_Impl());
	}

	//! Sequence実行
	IEnumerator Update_Impl()
	{
		//-----------------------------------
		// 報酬一覧生成
		//-----------------------------------
		// 任務報酬でループ
		foreach( MissionDef mission in viewModel.missionDefs )
		{
			foreach( Reward reward in mission.rewards )
			{
				// 報酬生成
				LevelUpReword rewardView = Util.CreateGameObject( "Reward", reword.gameObject ).GetComponent<LevelUpReword>();
				rewardView.Setup(reward);
				rewords.Add( rewardView ) ;
			}
		}

		// データがなければ抜ける
		if( ! rewords.Any() )
		{
			// With no mission rewards the coroutine ends here, so the member, item and share steps
			// do not run either.
			yield break;
		}

		//-----------------------------------
		// タイトルだけ表示して待機
		//-----------------------------------

		float waitTime = 2.0f ;

		// The title is shown alone for two seconds before the reward band appears.
		yield return new WaitForSeconds( waitTime );

		rewordRoot.SetActive ( true ) ;
		
		foreach( LevelUpReword di in rewords )
		{
			while( reword.IsWaiting  == false )
			{
				// Each check of the flag waits two frames rather than one.
				yield return 0; // ラグが発生しないように１フレーム余分に回す
				yield return 0;
			}
			
			// 報酬Appear
			di.Appear ( 0.5f, OnCompleteRewordAppear ) ;

			// 次へ進むまで待つ
			while(isNext == false)
				yield return 0;
			isNext = false;
			
			while(reword.IsRemove == false)
				yield return 0;
			
			// 報酬Remove
			di.Remove ( 0.5f, OnCompleteRewordRemove ) ;
			
			// 次へ進むまで待つ
			while(isNext == false)
				yield return 0;
			isNext = false;
		}
		
		rewordRoot.SetActive ( false ) ;
		
		//-----------------------------------
		// ティーパーティーメンバーが獲得できる場合
		//-----------------------------------
		if(viewModel.def.members.Count > 0)
		{
			Speak(0.75f);
			messageBaloonAnimator.gameObject.SetActive( true );
			foreach( int memberId in viewModel.def.members )
			{
				// The state name is the member id followed by "1", e.g. member 12 plays "121".
				// Members are staggered 0.3 seconds apart.
				messageBaloonAnimator.Play( memberId + "1" );
				yield return new WaitForSeconds(0.3f);
			}

			textSpeechBox.Setup( viewModel.def.message_member );
			titleAnimator.Play("TEA_SET2");
			while(textSpeechBox.isSpeech)
				yield return 0;
			if(characterAnimator != null)
				characterAnimator.SetBool("Idoling", true);
			yield return new WaitForSeconds( 0.5f );
		}

		//-----------------------------------
		// アイテム呼び出し
		//-----------------------------------
		newItems = new List<GameObject>();
		if(viewModel.def.items.Count > 0)
		{
			Speak(0.75f);
			foreach( Reward reward in viewModel.def.items )
			{
				// 報酬生成
				string path = string.Format("Item_{0}0{1}", reward.category.ToLower(), reward.id);
				GameObject item = Util.CreateGameObject(path, ItemRoot);
				// The layer is copied to the item and its direct children only; deeper descendants
				// keep their own layer.
				item.layer = ItemRoot.layer;
				foreach(Transform di in item.transform)
					di.gameObject.layer = ItemRoot.layer;
				newItems.Add(item);
			}
			// Positions exist only for one to six items; other counts keep the positions the
			// objects were created with.
			SetupNewItemPosition(newItems.Count);
			float scale = 1.0f;
			// One item is shown at full size, several at half size.
			if(1 < newItems.Count)
				scale = 0.5f;
			foreach(GameObject di in newItems)
				di.transform.localScale = Vector3.one * scale;
			messageBaloonAnimator.gameObject.SetActive( true );
			messageBaloonAnimator.Play("ITEM");
			titleAnimator.Play("ITEM");
			textSpeechBox.Setup( viewModel.def.message_item );
			yield return new WaitForSeconds( 0.5f );
			Singleton<SoundManager>.Instance.PlaySE("109_c_gift_open");

			while(textSpeechBox.isSpeech)
				yield return 0;
			if(characterAnimator != null)
				characterAnimator.SetBool("Idoling", true);
			yield return new WaitForSeconds( 0.5f );
			textSpeechBox.Clear();
			messageBaloonAnimator.gameObject.SetActive( false );
		}
		// This sound plays whether or not any items were shown.
		Singleton<SoundManager>.Instance.PlaySE("109_e_icon_display");

		//-----------------------------------
		// シェア画面だす
		//-----------------------------------

		if(FacebookController.Instance.isLoggedIn)
		{
			textSpeechBox.Setup( viewModel.def.message_thanks );

			titleAnimator.Play( "THANKS" ) ;

			Speak(0.75f);

			// Only the first matching entry is handled, because the break leaves the loop after
			// the wait.
			foreach( int fb in facebookSharePeople )
			{
				if( viewModel.def.people == fb )
				{
					// The new FBShare button takes the place of the existing button found by name,
					// and the existing button is destroyed.
					PushButton button = Util.FindGameObjectOnChild( this.gameObject, "FriendSearch_button1").GetComponent<PushButton>();
					GameObject fbShare = Util.CreateGameObject("FBShare", UIRoot);
					fbShare.GetComponent<PushButton>().onClick.Add(new EventDelegate(() => OnPressFBShare()));
					fbShare.transform.localPosition = button.transform.localPosition;
					button.transform.localPosition += new Vector3(0, 110, 0);
					// Reset just before waiting, so that only a feed result arriving after this
					// point ends the wait.
					m_proceed = false;
					GameObject.Destroy(button.gameObject);
					while(m_proceed == false)
						yield return 0;
					break;
				}
			}
			
			while( textSpeechBox.isSpeech )
				yield return 0 ;
		}
	}

	protected void OnPressFBShare()
	{
		// The level's people count is inserted into the localized feed title.
		FacebookController.Instance.SendFeed(string.Format(GameString.GetString(Message.Common_msg.FACEBOOK_FEED_TITLE), viewModel.def.people.ToString()));
	}

	protected void OnFacebookFeed(FBResult result)
	{
		// Any result releases the wait; the outcome is not inspected.
		m_proceed = true;
	}

	private void OnStartNewItemPop()
	{
		Singleton<SoundManager>.Instance.PlaySE("109_e_icon_display");
	}

	public void SetCharacter(Character chara)
	{
		character = chara;
		// The character is activated briefly so GetComponentInChildren can find an Animator on an
		// active hierarchy, then it is hidden again.
		if(character != null)
		{
			character.gameObject.SetActive(true);
			characterAnimator = character.GetComponentInChildren<Animator>();
			character.gameObject.SetActive(false);
		}

	}
	private void SetupNewItemPosition(int num)
	{
		// Every multi-item layout places items at z -100, while a single item sits at the origin.
		float z = -100.0f;
		switch(num)
		{
			case 1:
				newItems[0].transform.localPosition = Vector3.zero;
				break;
			case 2:
				newItems[0].transform.localPosition = new Vector3(-100, 0, z);
				newItems[1].transform.localPosition = new Vector3(150, 0, z);
				break;
			case 3:
				newItems[0].transform.localPosition = new Vector3(-150, 0, z);
				newItems[1].transform.localPosition = new Vector3(0, 0, z);
				newItems[2].transform.localPosition = new Vector3(150, 0, z);
				break;
			case 4:
				// Four items form a two-by-two grid with rows at y 50 and y -80.
				newItems[0].transform.localPosition = new Vector3(-75, 50, z);
				newItems[1].transform.localPosition = new Vector3(75, 50, z);
				newItems[2].transform.localPosition = new Vector3(-75, -80, z);
				newItems[3].transform.localPosition = new Vector3(75, -80, z);
				break;
			case 5:
				newItems[0].transform.localPosition = new Vector3(-150, 50, z);
				newItems[1].transform.localPosition = new Vector3(0, 50, z);
				newItems[2].transform.localPosition = new Vector3(150, 50, z);
				newItems[3].transform.localPosition = new Vector3(-75, -80, z);
				newItems[4].transform.localPosition = new Vector3(75, -80, z);
				break;
			case 6:
				newItems[0].transform.localPosition = new Vector3(-150, 50, z);
				newItems[1].transform.localPosition = new Vector3(0, 50, z);
				newItems[2].transform.localPosition = new Vector3(150, 50, z);
				newItems[3].transform.localPosition = new Vector3(-150, -80, z);
				newItems[4].transform.localPosition = new Vector3(0, -80, z);
				newItems[5].transform.localPosition = new Vector3(150, -80, z);
				break;
		}
	}
	//=============================================================================
	#region Callback
	//=============================================================================
	private void OnCompleteRewordAppear()
	{
		// Shares isNext with OnCompleteRewordRemove; Update_Impl clears the flag after each wait.
		isNext = true ;	
	}

	private void OnCompleteRewordRemove()
	{
		isNext = true ;
	}

	//=============================================================================
	#endregion
	protected override void Update()
	{
		base.Update();
		// Accumulates from the first Update and is never reset.
		timeCounter += Time.deltaTime;
	}

	public bool IsPlayingTitleAnime()
	{
		// Reports true only during the first two seconds counted by timeCounter.
		return timeCounter < 2.0f ? true : false;
	}

	private void Speak(float weight)
	{
		if(textSpeechBox == null)
			return;

		if(characterAnimator == null)
			return;

		int layerId = -1;
		// Looks up the layer named "Speak" by name; without it no speaking animation is played.
		for(int i = 0; i < characterAnimator.layerCount; i++)
		{
			if(characterAnimator.GetLayerName(i) == "Speak")
			{
				layerId = i;
				break;
			}
		}
		if(layerId == -1)
			return;

		characterAnimator.SetBool("Idoling", false);
		characterAnimator.SetLayerWeight(layerId, weight);
		// Random.Range with integer bounds excludes the upper bound, so the state is "EX_Speak001"
		// or "EX_Speak002".
		characterAnimator.CrossFade("EX_Speak00" + Random.Range(1, 3).ToString(), 0.2f);
		
		// Each call starts its own watcher, which restores idling once the speech box stops
		// speaking.
		StartCoroutine(SetEndSpeak());
	}

	private IEnumerator SetEndSpeak()
	{
		if(textSpeechBox == null)
			yield break;

		// Polls once per frame until the speech box reports that it has finished.
		while(textSpeechBox.isSpeech)
			yield return null;

		characterAnimator.SetBool("Idoling", true);
	}
	/// <summary>
	/// Set by the appear and remove callbacks and cleared by Update_Impl after each wait.
	/// </summary>
	private bool isNext = false;
}

/// <summary>
/// A Button that, when clicked, also runs the EventDelegates added to onClick, in order.
/// </summary>
public class PushButton : Button
{
	/// <summary>
	/// Delegates run in list order on every click; Update_Impl adds one for the share button.
	/// </summary>
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public override void OnClick(GameObject sender)
	{
		// The base click handling runs before any added delegate.
		base.OnClick(sender);
		foreach (var d in onClick)
		{
			d.Execute();
		}
	}
}
