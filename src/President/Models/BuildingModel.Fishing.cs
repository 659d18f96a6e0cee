/*
 * Drives fishing at a building. It lists the fishing definitions that match the building's
 * parameter id and sends start, boost, ticket-boost and collect requests through HttpManager. The
 * FishingModel is fetched from the session on first read and cached in m_fish. CollectFishing
 * drops the cache, so the next read looks it up again. Starting and ticket boosts update the
 * session and emit only inside the server callback. BoostFishing moves the local end time and
 * emits before sending its request.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	using Defs;
	using Grid;

	public partial class BuildingModel
	{
		private FishingModel m_fish;

		public bool isFishing {
			get {
				return fishingDefs.Any();
			}
		}

		public bool isFishingBoostable {
			get{
				// Needs a cached fish model with time still left; unlike fish, this does not load
				// the model from the session.
				return m_fish != null &&　m_fish.remainingFishing.TotalSeconds > 0.0;
			}
		}

		public FishingModel fish {
			get {
				return m_fish ?? (m_fish = Session.current.fishings.Get(this));
			}
		}

		public List<FishingDef> fishingDefs {
			get {
				return Def<FishingDef>.GetAll().Where(f => f.buildingParam.id == this.buildingParam.id).ToList();
			}
		}
		
		// 釣り開始
		public void StartFishing(FishingDef fishing) {
			var startedAt = TimeProvider.time;
			var model = new FishingModel(this, fishing, startedAt);
			global::Singleton<HttpManager>.Current.FishingStart(model, (res) => {
				Session.current.fishings.Add(res.fishing);
				Emit(EventType.FISHING_START);
			});
		}

		// ブースト
		public void BoostFishing() {
			// The gold price is taken from the remaining time before the end time is moved to now.
			var price = PriceModel.TimeBoostGold(this.fish.remainingFishing);
			this.fish.endFishingAt = TimeProvider.time;
			Emit(EventType.FISHING_BOOST);
			global::Singleton<HttpManager>.Current.FishingBoost(this.fish, (int)price.gold, (res) => { });
		}

		//　引換券でブースト
		public void FasterFishing(List<ItemModel> tickets) {
			var price = new PriceModel (0, 0, 0, tickets);
			global::Singleton<HttpManager>.Current.FishingFaster(this.fish, tickets, (res) => {
				// The tickets are paid and the refreshed fishing stored only after the server
				// answers.
				IHasMoneyExtension.Pay(Session.current.user, price);
				Session.current.fishings.Add(res.fishing);
				Emit(EventType.FISHING_BOOST);
			});
		}

		// 回収
		public void CollectFishing() {
			var fishing = this.fish;
			// The model is removed and the cache cleared before the request, so the callback's
			// event is the only thing that waits for the server.
			Session.current.fishings.Remove(fishing);
			this.m_fish = null;
			global::Singleton<HttpManager>.Current.FishingCollect(fishing, (res) => {
				Emit(EventType.FISHING_COLLECT, res);
			});
		}
	}
}
