/*
 * Runs the first-launch opening, showing a noise screen effect while login, definition loading and
 * asset downloads finish, then enters PrepareGridState. Proc drives the order. It starts the login
 * request and runs WaitForLoadDef beside it. It then waits for asset versions, records the opening
 * in player prefs, waits for Forward to set m_completed, and downloads the current area's assets.
 * The login request may be told to wait until definitions are loaded; WaitForLoadDef lifts that
 * wait on the last request made, and OnCompleteError restarts login from that request.
 */
namespace President.App.MainStates
{
	using Core;
	using President.Grid;
	using President.Models;
	using President.Networking;
	using System.Collections;
	using UnityEngine;

	public class PseudoOpeningState : LoginState
	{
		bool m_completed = false;
		bool m_setDefProgress = false;
		Api previousApi = null;

		int m_companyId;
		int m_recommendId;
		bool m_loadDefCompleted = false;

		public PseudoOpeningState()
		{
		}

		/// <summary>
		/// Must be called before the state is entered; Proc and OnCompleteError pass these ids to
		/// the login request.
		/// </summary>
		public void SetCompanyId(int companyId, int recommendId)
		{
			this.m_companyId = companyId;
			this.m_recommendId = recommendId;
		}

		protected override void EnterImpl()
		{
			var cam = SingletonBehaviour<GridCamera>.Instance;
			// Each part is checked for null; without a camera, effect or rendering plane the noise
			// is skipped and loading still starts.
			if (cam != null) {
				var screenEffect = SingletonBehaviour<GridCamera>.Instance.ScreenEffect;
				if (screenEffect != null) {
					screenEffect.camera.depth = 1;
					screenEffect.gameObject.SetActive(true);
					if (screenEffect.RenderingPlane != null) {
						var mat = screenEffect.RenderingPlane.renderer.material;
						mat.shader = Shader.Find("Custom/ScreenEffect/StartTVNoise");
						screenEffect.SetNoisePower(0.02f);
						mat.SetFloat("_NoiseWaveSize", 20);
						mat.SetFloat("_NoiseSpeed", -0.7f);
					}
				}
			}
			StartCoroutine(Proc());
		}

		IEnumerator WaitForLoadDef()
		{
			while (!DefManager.isInitialized) {
				TrySetProgress();
				yield return null;
			}
			m_loadDefCompleted = true;
			TryShowTips();

			if (previousApi != null) {
				previousApi.SetWaitSignal(false);
			}
		}

		private IEnumerator Proc()
		{
			TrySetProgress();
			TryShowTips();

			// The last argument asks the request to wait for definitions only when they aren't
			// loaded yet.
			previousApi = Singleton<HttpManager>.Current.HttpManagerStart(OnLogin, previousApi, true, m_companyId, m_recommendId, !m_loadDefCompleted);
			StartCoroutine(WaitForLoadDef());

			while (Singleton<AssetVersionManager>.Instance.isLoading) {
				yield return null;
			}

			ObjSerializer.Dump(); //初回起動用バイナリ
			var playerPrefsModel = SingletonBehaviour<Main>.Instance.playerPrefsModel;
			playerPrefsModel.opening = true;
			playerPrefsModel.Save();

			//ダウンロードが完了してから建物メッシュを取得しにいく
			while (!m_completed) {
				yield return 0;
			}

			bool downloadCompleted = false;
			// The area to download is the login model's current area, looked up by its hash; the
			// loop below polls until the callback reports true.
			SingletonBehaviour<AssetDownloader>.Instance.RequestDownload(
				manager.currentLoginModel.areas
					.GetByHash(manager.currentLoginModel.self.currentAreaHash).def.assetLocation,
				(x) => { downloadCompleted = x; });
			while (!downloadCompleted) {
				yield return 0;
			}

			manager.RegisterAssetIndexUpdateHandler();
			Application.backgroundLoadingPriority = ThreadPriority.Low;	//再度すごいスピードで最小化アセットをダウンロードしないように、アセットバックグラウンドロードのスレッド優先度を下げます。
			StateMachineExtensions.State<Main>(manager).Enter<PrepareGridState>();
		}

		override protected void OnCompleteError(bool flag, Error error)
		{
			// Retries login, handing back the previous request; the wait-for-definitions flag
			// again follows m_loadDefCompleted.
			previousApi = Singleton<HttpManager>.Current.HttpManagerStart(OnLogin, previousApi, true, m_companyId, m_recommendId, !m_loadDefCompleted);

		}

		public override void OnBack()
		{
		}

		override protected void Forward()
		{
			if (errorProcessing) {
				return;
			}
			m_completed = true;
		}

		private void TrySetProgress()
		{
			// Runs once: the loading text and progress are attached to Fade the first time a
			// definitions loading context exists.
			if (!m_setDefProgress && DefManager.loadingContext != null) {
				SingletonBehaviour<Fade>.Instance.SetString(GameString.GetString(Message.Common_msg.LOADING_DATALOADING));
				SingletonBehaviour<Fade>.Instance.SetProgress(DefManager.loadingContext);
				m_setDefProgress = true;
			}
		}

		private void TryShowTips()
		{
			// Tips show only when all four conditions hold, and this is tried only at the start of
			// Proc and once definitions load; Fade's camera is then drawn into the screen effect's
			// capture texture.
			if (!SingletonBehaviour<Fade>.Instance.IsActivatedTips
			&& SingletonBehaviour<GridCamera>.Instance
			&& !Singleton<AssetVersionManager>.Instance.isLoading
			&& DefManager.isInitialized) {
				SingletonBehaviour<Fade>.Instance.camera.targetTexture
					= SingletonBehaviour<GridCamera>.Instance.ScreenEffect.CaptureTexture;
				SingletonBehaviour<Fade>.Instance.OutImmediate(true);
			}
		}
	}
}
