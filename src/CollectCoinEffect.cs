/*
 * Floating reward popups. Every Shot overload ends in one path: convert a grid-world position into
 * the UI camera's space, parent the popup under this singleton, float it upward, shrink it away
 * and destroy it. Resource amounts are wrapped in a PriceModel and rendered through a bound view
 * model, while the catch bonus prefab is used as it is.
 */
using UnityEngine;
using President.Models;
using President.ViewModels;
using President.Grid;
using President.Binders;

public class CollectCoinEffect : Singleton<CollectCoinEffect>
{
	[SerializeField]
	GameObject m_coinTextPrefab;

	[SerializeField]
	GameObject m_catchBonusPrefab;
	
	public void ShotCoin(Vector3 pos, int value, bool playSE = false)
	{
		Shot(pos, new PriceModel(value, 0, 0));
		if (playSE) {
			SoundManager.Instance.PlaySE("022_tap_coin_get");
		}
	}

	public void ShotDevelopPoint(Vector3 pos, int value)
	{
		var price = new PriceModel();
		price.developPoint = value;
		Shot(pos, price);
	}

	public void ShotBattlePoint(Vector3 pos, int value, bool playSE = false)
	{
		var price = new PriceModel();
		price.point = value;
		Shot(pos, price);
		if (playSE) {
			SoundManager.Instance.PlaySE("027_tap_bcoin_get");
		}
	}

	public void ShotItem(Vector3 p,ItemModel item)
	{
		var price = new PriceModel ();
		price.items.Add (item);
		Shot (p, price);
	}

	public void ShotCatchBonus(Vector3 p)
	{
		var go = UnityUtils.Instantiate<GameObject>(m_catchBonusPrefab);
		Shot(p, go);
	}

	public void Shot(Vector3 pos, PriceModel price)
	{
		// The coin text prefab must carry a BindingContext, and its view model decides how the
		// price is displayed.
		var cont = UnityUtils.Instantiate<BindingContext>(m_coinTextPrefab);
		var go = cont.gameObject;

		var vm = new ShootingResourceViewModel(price);
		cont.SetViewModel(vm);

		Shot(pos, go);
	}

	public void Shot(Vector3 pos, GameObject go)
	{
		// Projects through the grid camera to screen pixels, then back out through the UI camera,
		// so the popup appears over the tapped spot.
		var pos2d = GridCamera.Instance.WorldToScreen(pos);

		var v = DisplayManager.Instance.UICamera.ScreenToWorldPoint(pos2d);
		v.z = 0;
		go.transform.position = v;

		go.transform.parent = this.transform;
		// Keeps the on-screen x and y but fixes the local depth at -500 after reparenting.
		go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -500);

		this.Shot(go);
	}

	public void Shot(GameObject go)
	{
		// iTween calls OnCompleteAppear and then OnCompleteRemove on this object by name, passing
		// the popup along, so both private methods must keep their names.
		iTween.MoveTo(go,
		              iTween.Hash(
						"y", go.transform.position.y + 100,
						"time", 1.0f,
						"easetype", iTween.EaseType.easeOutCubic,
						"oncomplete", "OnCompleteAppear",
						"oncompletetarget", this.gameObject,
						"oncompleteparams", go
					)
		);
	}

	void OnCompleteAppear(GameObject go)
	{
		iTween.ScaleTo(go,
		               iTween.Hash(
						"scale", new Vector3(0,0,1),
						"time", 0.25f,
						"easetype", iTween.EaseType.easeInQuad,
						"oncomplete", "OnCompleteRemove",
						"oncompletetarget", this.gameObject,
						"oncompleteparams", go
					)
		);
	}

	void OnCompleteRemove(GameObject go)
	{
		Destroy(go);
	}
}
