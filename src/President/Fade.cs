/*
 * Drives a full-screen loading overlay rendered by this object's own camera: a black sprite, a
 * tips panel, a loading label and one of two progress bars, whose shared alpha is ramped over half
 * a second. Out darkens the screen. OutOnPlane instead flies a plane sprite in from one side,
 * locks UI and grid input and shows the large progress bar. In fades back to transparent and, when
 * a plane is active, flies it out and unlocks input once it leaves. The flags isPlaneValid and
 * isPlaneComplete link these paths. Every frame, Update feeds the queued progress sources into
 * whichever bar is active.
 */
namespace President
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using Core;

	/// <summary>
	/// 画面遷移時に黒いフェードインアウトを処理する.
	/// </summary>
	public class Fade: SingletonBehaviour<Fade>
	{
		/// <summary>
		/// The black full-screen sprite; SetAlpha changes only its alpha, and the fade methods
		/// toggle whether it is active.
		/// </summary>
		[SerializeField] tk2dBaseSprite m_sprite;
		const float Duration = 0.5f; // フェードの時間(秒).
		[SerializeField] LoadingRoot m_loading;
		[SerializeField] Views.TipsRoot m_tips;

		public void SetColor( Color c )
		{
			m_sprite.color = c;
		}

		public LoadingRoot LoadingRoot
		{
			get
			{
				return m_loading;
			}
		}

		/// <summary>
		/// True while the overlay camera renders, which every showing path (Out, OutImmediate,
		/// OutOnPlane, visible connecting) turns on.
		/// </summary>
		public bool isEnabled
		{
			get
			{
				return
					this.camera.enabled;
			}
		}

		static Logger logger = new Logger( "fade" );

		/// <summary>
		/// The Locker callback passes the lock's current isLocked state to SetVisibleConnecting.
		/// The plane's authored position is stored so OutOnPlane keeps its y and z. The bar root's
		/// x scale is stored as the 16:9 base that Update rescales from.
		/// </summary>
		void Awake()
		{
			this.VisibleConnectingLock =
				new Locker( () => this.SetVisibleConnecting( this.VisibleConnectingLock.isLocked ) );

			m_airPlaneDefaultPos = m_airPlane.transform.localPosition;
			this.baseProgressX = this.progressBarRoot.transform.localScale.x;
		}

		public Locker VisibleConnectingLock
		{
			get;
			private set;
		}

		/// <summary>
		/// フェードを即座に In にする.
		/// </summary>
		public void InImmediate()
		{
			this.camera.enabled = false;
			m_sprite.gameObject.SetActive( false );
			m_loading.Label.gameObject.SetActive( false );
			this.SetAlpha( 0 );

			HideProgressBar();

			SetString( GameString.GetString( Message.Common_msg.LOADING_CONNECTING ) );
		}

		/// <summary>
		/// フェードを In する.
		/// </summary>
		public YieldInstruction In()
		{
			this.camera.enabled = true;
		
			if( this.isPlaneValid )
			{
				// 通信に使用する飛行機が有効な場合で, 通信開始後のスプライト表示を制御する.
				m_sprite.gameObject.SetActive( false );
				m_tips.gameObject.SetActive( false );
			
				this.isPlaneComplete = false;
				this.RemoveAirPlane();
			}
			else
			{
				// 飛行機が無い場合は黒い画面のままにする.
				m_sprite.gameObject.SetActive( true );
				m_tips.gameObject.SetActive( true );
				this.isPlaneComplete = true;

				this.HideProgressBar();
			}

			// コルーチンを開始.
			return this.StartCoroutine( this._In() );
		}

		/// <summary>
		/// 画面遷移の後半を処理するコルーチン.
		/// </summary>
		IEnumerator _In()
		{
			bool fadeInResult = false;
			this.In( () => fadeInResult = true );

			// Polls once per frame until both the alpha ramp and any plane exit tween have
			// finished, so the camera is not switched off while the plane is still on screen.
			while( !fadeInResult || !this.isPlaneComplete )
				yield return new WaitForEndOfFrame();

			this.SetString( GameString.GetString( Message.Common_msg.LOADING_CONNECTING ) );
			this.OnCompleteFadeIn();
		}

		/// <summary>フェードを In する.</summary>
		/// <remarks>内部的に呼ぶ用.</remarks>
		public void In( Action callback )
		{
			this.camera.enabled = true;

			// 透明にする.
			this.ValueFromTo( 1.0f, 0.0f, callback );
		}

		/// <summary>フェードを In した時に呼ぶ.</summary>
		void OnCompleteFadeIn()
		{
			this.camera.enabled = false;
		
			m_sprite.gameObject.SetActive( false );
		
			m_loading.Label.gameObject.SetActive( false );
			this.HideTips();

			SingletonBehaviour<Grid.GridCamera>.Instance.ScreenEffect.SetDepthDefault();
		}

		/// <summary>
		/// isPlaneValid is set true only by OutOnPlane and cleared by Out and OutImmediate, so it
		/// decides whether the next In flies the plane out. isPlaneComplete is false while a plane
		/// tween is running.
		/// </summary>
		bool isPlaneValid;
		bool isPlaneComplete;

		public bool IsPlaneValid
		{
			get
			{
				return isPlaneValid;
			}
		}
		
		public bool IsPlaneComplete
		{
			get
			{
				return isPlaneComplete;
			}
		}

		public bool IsActivatedTips
		{
			get
			{
				return m_tips.gameObject.activeInHierarchy;
			}
		}

		/// <summary>
		/// Shows the overlay without a ramp. Alpha is forced to 1 only when tips are shown;
		/// otherwise it keeps its previous value.
		/// </summary>
		public void OutImmediate( bool withTips = true )
		{
			this.camera.enabled = true;
			this.isPlaneValid = false;
			
			m_sprite.gameObject.SetActive( true );
			m_loading.Label.gameObject.SetActive( true );
			if( withTips )
			{
				m_tips.gameObject.SetActive( true );
				m_tips.Viewer.transform.localPosition = new Vector3(0, 50, 100);
				SetAlpha( 1.0f );
				ShowTips();
			}
			else
			{
				HideTips();
			}
		}

		/// <summary>フェードを Out する.</summary>
		void Out( Action callback )
		{
			this.camera.enabled = true;

			// 黒くする
			this.ValueFromTo( 0.0f, 1.0f, callback );
		}

		/// <summary>
		/// Clears the plane flags so a following In skips the plane exit, and hides the plane and
		/// the large progress bar before darkening.
		/// </summary>
		public YieldInstruction Out()
		{
			this.camera.enabled = true;
			this.isPlaneValid = false;
			this.isPlaneComplete = true;
	
			m_airPlane.gameObject.SetActive( false );
			progressRoot.SetActive( false );
			m_tips.gameObject.SetActive( true );
			m_tips.Viewer.transform.localPosition = new Vector3(0, 50, 100);
			m_sprite.gameObject.SetActive( true );
			ShowTips();

			SingletonBehaviour<Grid.GridCamera>.Instance.ScreenEffect.SetDepthDefault();

			return this.StartCoroutine( this._Out() );
		}

		IEnumerator _Out()
		{
			bool fadeOutResult = false;
			this.Out( () => fadeOutResult = true );

			while( !fadeOutResult )
				yield return new WaitForEndOfFrame();
		}

		/// <summary>
		/// Loads the named transport sprite, waits for the asset holder, runs the plane version,
		/// and requests its release once that coroutine has finished.
		/// </summary>
		public IEnumerator OutOnPlane( bool isRight, IProgressable progress, string transportationName )
		{
			SpriteRepresentation transportation = SpriteRepresentation.Common( transportationName );
			AssetHolder done = null;
			transportation.Load( (x) => done = x );

			yield return this.WaitUntil( () => done != null );
			yield return this.OutOnPlane( isRight, progress, transportation );

			done.RequestRelease( "default" );
		}

		/// <summary>
		/// Replaces any queued progress with this single source. The plane starts at local x -12
		/// facing right, or at x 12 rotated 180 degrees about Y. It then tweens over one second
		/// toward x 0. The UI and grid-input locks taken here are released only in
		/// OnCompleteAirPlaneRemove, so an In must follow.
		/// </summary>
		public YieldInstruction OutOnPlane( bool isRight, IProgressable progress, SpriteRepresentation transportation )
		{
			this.progresses.Clear();
			this.progresses.Enqueue( progress );

			this.camera.enabled = true;
			this.isPlaneValid = true;
			m_airPlane.gameObject.SetActive( true );

			if( transportation != null ){
				tk2dSpriteExtensions.SetSprite( m_airPlane, transportation );
			}

			this.isPlaneComplete = false;
			this.isRightMovePlane = isRight;

			m_sprite.gameObject.SetActive( false );
			m_loading.gameObject.SetActive( false );

			this.ActiveProgressBar();

			SingletonBehaviour<Views.PanelManager>.Instance.IsForcedBlur = true;
			SingletonBehaviour<Grid.GridCamera>.Instance.ScreenEffect.SetDepthFront();

			GameUI.Instance.Lock();
			LockExtensions.Lock( SingletonBehaviour<Grid.GridInput>.Instance );
			if( isRightMovePlane )
			{
				m_airPlane.transform.localRotation = Quaternion.Euler(0, 0, 0);
				m_airPlane.transform.localPosition = new Vector3(-12, m_airPlaneDefaultPos.y, m_airPlaneDefaultPos.z);
			}
			else
			{
				m_airPlane.transform.localRotation = Quaternion.Euler(0, 180, 0);
				m_airPlane.transform.localPosition = new Vector3(12, m_airPlaneDefaultPos.y, m_airPlaneDefaultPos.z);
			}
			m_tips.gameObject.SetActive( false );

			iTween.ValueTo(this.gameObject,iTween.Hash("from",0f,"to",1f,"time",1.0f,"easetype",iTween.EaseType.easeOutQuad,"onupdate","OnUpdateAirPlaneEnter","oncomplete","OnCompleteAirPlaneEnter"));

			return this.StartCoroutine( this._Out());
		}

		public void SetString( string text )
		{
			this.loadingLabel.text = text;
		}

		#region Progress bar

		/// <summary>
		/// Two bar sets: the large bar has no percent or count labels, while the mini bar has both.
		/// The active* fields below point at whichever set was activated last, and Update and
		/// UpdateProgressBar draw only through them.
		/// </summary>
		[SerializeField] GameObject progressRoot;
		[SerializeField] GameObject progressBarRoot;
		[SerializeField] GameObject progressBar;
		[SerializeField] Renderer progressRenderer;
	
		[SerializeField] GameObject miniProgressRoot;
		[SerializeField] GameObject miniProgressBar;
		[SerializeField] Renderer miniProgressRenderer;
		[SerializeField] tk2dTextMesh miniProgressPercent;
		[SerializeField] tk2dTextMesh miniProgressCount;

		[SerializeField] TextMesh loadingLabel;

		GameObject activeProgressRoot;
		GameObject activeProgressBar;
		Material activeProgressMaterial;
		tk2dTextMesh activeProgressPercent;
		tk2dTextMesh activeProgressCount;

		/// <summary>
		/// currentProgressCount is the 1-based index of the source being shown, and
		/// allProgressCount is the total; they are drawn as "current/all" only when the total is
		/// above zero.
		/// </summary>
		private int currentProgressCount = 0;
		private int allProgressCount = 0;

		/// <summary>
		/// Sources are consumed from the front: Update drops each one once its value reaches 1.
		/// </summary>
		Queue<IProgressable> progresses = new Queue<IProgressable>();
		bool progressesReplaced = false;

		float baseProgressX = 1.0f;
		Vector3 m_airPlaneDefaultPos = Vector3.zero;
		/// <summary>
		/// Texture scroll offset of the bar; only x changes, wrapping back into the range 0 to 1.
		/// </summary>
		Vector2 progressOffset = new Vector2( 0, 0 );


		/// <summary> 進捗表示を有効 </summary>
		public void SetProgress( IProgressable progress )
		{
			if( activeProgressRoot != null && activeProgressRoot == miniProgressRoot && progresses.Count > 0 ){
				// 新規ロード要求で、かつまだ処理していないプログレスがあれば置き換えフラグを立てる
				progressesReplaced = true;
			}
			
			progresses.Clear();
			progresses.Enqueue( progress );
			allProgressCount = 0;
			
			this.ActiveMiniProgressBar();

			if( activeProgressCount ){
				activeProgressCount.gameObject.SetActive( false );
			}

			Update();
		}

		/// <summary>
		/// For example, three sources first show "1/3", then "2/3" once the first reaches 1. The
		/// count label appears only for more than one source. An empty array leaves the queue empty
		/// and does not activate the bar.
		/// </summary>
		public void SetProgress( IProgressable[] progresses )
		{
			if( activeProgressRoot != null && activeProgressRoot == miniProgressRoot && this.progresses.Count > 0 ){
				// 新規ロード要求で、かつまだ処理していないプログレスがあれば置き換えフラグを立てる
				progressesReplaced = true;
			}
			
			currentProgressCount = 1;
			allProgressCount = progresses.Length;
			this.progresses = new Queue<IProgressable>( progresses );
			
			if( progresses.Length > 0 ){
				this.ActiveMiniProgressBar();
				
				if( activeProgressCount ){
					activeProgressCount.gameObject.SetActive( allProgressCount > 1 );
				}

				Update();
			}
		}

		/// <summary>
		/// Renderer.material gives this renderer's own material instance, so scrolling and tiling
		/// changes affect only this bar. The labels are nulled so UpdateProgressBar skips the text.
		/// </summary>
		void ActiveProgressBar()
		{
			miniProgressRoot.SetActive( false );

			this.activeProgressRoot = this.progressRoot;
			this.activeProgressBar = this.progressBar;
			this.activeProgressMaterial = progressRenderer.material;
			this.activeProgressPercent = null;
			this.activeProgressCount = null;
			this.activeProgressRoot.SetActive( true );
		}

		void ActiveMiniProgressBar()
		{
			progressRoot.SetActive( false );

			this.activeProgressRoot = this.miniProgressRoot;
			this.activeProgressBar = this.miniProgressBar;
			this.activeProgressMaterial = miniProgressRenderer.material;
			this.activeProgressPercent = miniProgressPercent;
			this.activeProgressCount = miniProgressCount;
			this.activeProgressRoot.SetActive( true );
		}

		/// <summary>
		/// Clearing activeProgressBar stops Update from drawing. activeProgressRoot is kept so that
		/// SetProgress can still tell that the mini bar was the last one used.
		/// </summary>
		void HideProgressBar()
		{
			if( this.activeProgressRoot != null ){
				this.activeProgressRoot.SetActive( false );
			}
			this.activeProgressBar = null;
		}

		#endregion


		/// <summary>
		/// チップスを破棄する
		/// </summary>
		public void HideTips()
		{
			m_tips.gameObject.SetActive( false );
		}

		#region Airplane

		[SerializeField] tk2dSprite m_airPlane;

		bool isRightMovePlane = false;

		/// <summary>
		/// x = (1 - value) * ∓12; rightward, value 0 gives -12, 0.5 gives -6 and 1 gives 0. The
		/// plane therefore ends at local x 0, not at its authored x.
		/// </summary>
		void OnUpdateAirPlaneEnter( float value )
		{
			if( isRightMovePlane )
			{
				m_airPlane.transform.localPosition = new Vector3( (1.0f -value) * -12, m_airPlane.transform.localPosition.y, m_airPlane.transform.localPosition.z);
			}else{
				m_airPlane.transform.localPosition = new Vector3( (1.0f -value) * 12, m_airPlane.transform.localPosition.y, m_airPlane.transform.localPosition.z);
			}
		}

		/// <summary>
		/// Stops any earlier bobbing before starting a new one, so tweens do not stack. It then
		/// bobs the plane 0.2 up and back every 0.8 s until RemoveAirPlane stops it.
		/// </summary>
		void OnCompleteAirPlaneEnter()
		{
			this.isPlaneComplete = true;
			iTween.StopByName(m_airPlane.gameObject,"AirPlaneFloating");
			iTween.MoveAdd(m_airPlane.gameObject,iTween.Hash("name","AirPlaneFloating","y",0.2f,"islocal",true,"time",0.8f,"easetype",iTween.EaseType.easeInOutQuad,"looptype",iTween.LoopType.pingPong));
		}

		void RemoveAirPlane()
		{
			iTween.StopByName(m_airPlane.gameObject,"AirPlaneFloating");
			iTween.ValueTo(this.gameObject,iTween.Hash("name","AirPlaneFloating","from",0f,"to",1f,"time",1.0f,"easetype",iTween.EaseType.easeInQuad,"onupdate","OnUpdateAirPlaneRemove","oncomplete","OnCompleteAirPlaneRemove"));
		}

		/// <summary>
		/// Continues in the entry direction: a plane that came from -12 leaves toward +12, and one
		/// that came from +12 leaves toward -12.
		/// </summary>
		void OnUpdateAirPlaneRemove( float value )
		{
			if( isRightMovePlane )
			{
				m_airPlane.transform.localPosition = new Vector3( value * 12, m_airPlane.transform.localPosition.y, m_airPlane.transform.localPosition.z);
			}else{
				m_airPlane.transform.localPosition = new Vector3( value * -12, m_airPlane.transform.localPosition.y, m_airPlane.transform.localPosition.z);
			}
		}

		/// <summary>
		/// Releases the blur and the input locks taken in OutOnPlane.
		/// </summary>
		void OnCompleteAirPlaneRemove()
		{
			this.isPlaneComplete = true;
			m_airPlane.gameObject.SetActive(false);
			this.HideProgressBar();

			SingletonBehaviour<Views.PanelManager>.Instance.IsForcedBlur = false;

			LockExtensions.Unlock( SingletonBehaviour<Grid.GridInput>.Instance );
			GameUI.Instance.Unlock();
		}

		#endregion

		/// <summary>
		/// フェードを処理する.
		/// </summary>
		void ValueFromTo( float from, float to, Action callback )
		{
			this.StartCoroutine( this._ValueFromTo( from, to, callback ) );
		}

		/// <summary>
		/// フェードを処理するコルーチン.
		/// </summary>
		IEnumerator _ValueFromTo( float from, float to, Action callback )
		{
			m_loading.Label.gameObject.SetActive( true );
			if( m_tips != null )
			{
				m_tips.gameObject.SetActive( false );
			}
			float time = Time.time;
			this.SetAlpha( from );
			while( Time.time - time < Fade.Duration ){
				this.SetAlpha( Mathf.Lerp( from, to, ( Time.time - time ) / Fade.Duration ) );
				yield return 0;
			}
			this.SetAlpha( to );
		
			callback();
		}

		void ShowTips()
		{
			m_tips.Viewer.Set();
		}

		/// <summary>
		/// Keeps the sprite's RGB and applies the same alpha to the tips panel and the loading
		/// view.
		/// </summary>
		void SetAlpha( float alpha )
		{
			var c = m_sprite.color;
			m_sprite.color = new Color( c.r, c.g, c.b, alpha );
			m_tips.SetAlpha( alpha );
			m_loading.SetAlpha( alpha );
		}

		/// <summary>
		/// Visible shows the loading view at full alpha over a hidden black sprite. Hidden turns
		/// the camera off and leaves the black sprite active for the next fade.
		/// </summary>
		public void SetVisibleConnecting( bool isVisible )
		{
			if( isVisible )
			{
				this.camera.enabled = true;
				m_sprite.gameObject.SetActive( false );
				m_loading.gameObject.SetActive( true );
				m_loading.Label.gameObject.SetActive( true );
				ConnectingView.Instance.Apply( 0 );
				this.HideTips();
				this.SetAlpha( 1.0f );
			}
			else
			{
				this.camera.enabled = false;
				m_loading.gameObject.SetActive( false );
				m_loading.Label.gameObject.SetActive( false );
				m_sprite.gameObject.SetActive(true);
				ConnectingView.Instance.Apply( 1 );
			}
		}

		/// <summary>
		/// Also called directly from SetProgress. After a replacement, the bar is filled to 100%
		/// for one frame and returns; the new queue is used from the following frame.
		/// </summary>
		void Update()
		{
			if( this.progressesReplaced ){
				// 350msの間に進捗表示なしでロード完了された時はプログレスバーを残してしまうので、リクエストを置き換えた時は進捗を100%にする
				this.progressesReplaced = false;
				if( this.activeProgressBar != null ){
					UpdateProgressBar( 1.0f );
					return;
				}
			}

			// Only the front source is drawn. When it reaches 1 it is dequeued and the counter
			// advances; once the queue is empty, the bar is hidden.
			if( progresses.Count > 0 && this.activeProgressBar != null )
			{
				IProgressable progress = progresses.Peek();
				UpdateProgressBar( progress.value );
				if( progress.value >= 1.0f ){
					this.currentProgressCount++;
					progresses.Dequeue();
				}
			}
			else if( this.activeProgressBar != null )
			{
				this.HideProgressBar();
			}
			
			// Scales the bar width by the aspect ratio relative to 16:9. On a 4:3 screen, 1.333 /
			// 1.778 gives 0.75 × base.
			if( progressBarRoot != null ){
				const float maxAspect = ( 16.0f / 9.0f );
				float currentAspect = (float)Screen.width / (float)Screen.height;
				progressBarRoot.transform.localScale = new Vector3( this.baseProgressX * ( currentAspect / maxAspect ), progressBarRoot.transform.localScale.y, progressBarRoot.transform.localScale.z );
			}
		}

		void UpdateProgressBar( float progress )
		{
			// The bar's x scale equals the progress; the percent label is rounded, so 0.456 shows
			// as "46%".
			this.activeProgressBar.transform.localScale = new Vector3( progress, 1.0f, 1.0f );
			if( this.activeProgressPercent != null ){
				this.activeProgressPercent.text = Mathf.RoundToInt( progress * 100.0f ) + "%";
			}

			// Scrolls 2.5 texture widths per second and keeps only the fraction, so 1.04 wraps to
			// 0.04.
			this.progressOffset.x += Time.deltaTime * 2.5f;
			if( progressOffset.x > 1.0f ){
				this.progressOffset.x -= Mathf.Floor( progressOffset.x );
			}

			// Tiling grows with the bar, so the pattern keeps a constant width: progress 0.5 gives
			// 10 repeats.
			float tilingX = 20.0f * progress;
			this.activeProgressMaterial.mainTextureScale = new Vector2( tilingX, 1 );
			this.activeProgressMaterial.mainTextureOffset = this.progressOffset;
			
			if( allProgressCount > 0 && activeProgressCount )
			{
				this.activeProgressCount.text = this.currentProgressCount + "/" + this.allProgressCount;
			}
		}

	}
}
