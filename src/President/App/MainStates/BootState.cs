using System.Collections;
using UnityEngine;

namespace President.App.MainStates
{
	/// <summary>
	/// First state of Main. It asks the server for the API regions and the asset versions, brings
	/// the asset indexes up to date, starts loading the master data and then shows the title, or,
	/// when this device already has an account, logs straight in. A failed step shows the error
	/// alert and then reboots.
	/// </summary>
	public class BootState : Base
	{
		protected override void EnterImpl()
		{
			StartCoroutine(Process());
		}

		public override void OnBack()
		{
		}

		IEnumerator Process()
		{
			var done = false;
			Error regionError = null;
			SingletonBehaviour<ApiRegionManager>.Instance.RequestApiRegions(e => {
				regionError = e;
				done = true;
			});
			while (!done) yield return null;

			if (regionError != null && regionError.hasError)
			{
				ProcessError(regionError, e => manager.Reboot());
				yield break;
			}

			var versions = Singleton<AssetVersionManager>.Instance;
			versions.PrefetchDefIndex();

			bool? indexUpdated = null;
			versions.RequestUpdateIndex(succeeded => indexUpdated = succeeded);
			while (!indexUpdated.HasValue) yield return null;

			if (!indexUpdated.Value)
			{
				manager.HandleDefDownloadError();
				yield break;
			}

			DefManager.OnCatchException += manager.HandleDefLoadingError;
			DefManager.InitialLoad(() => { });

			if (string.IsNullOrEmpty(manager.playerPrefsModel.token))
			{
				Enter<TitleState>();
			}
			else
			{
				Enter<PseudoOpeningState>();
			}
		}
	}
}
