/*
 * Spawns a cluster of 30 random balloons and flies it across the grid at a height chosen by the
 * surprise's position index, bobbing as it goes. Create loads the prefab, parents it to the grid,
 * runs Setup and then hands the object to onComplete. Setup sets the route, places the cluster at
 * its start, builds the balloons, spawns one explosion effect and then assigns depth values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using President.Models;

namespace President.Grid {
	
	public class SurpriseBalloon : SurpriseBase
	{
		/// <summary>
		/// Indexed by surprise.position, so only 0 to 4 are valid; any other value throws.
		/// </summary>
		static readonly float[] heights = {1000, 500, 0, -500, 1000 };
		
		const float top = 1520;
		const float left = -140;
		const float right = 5140;
		const float bottom = -1520;
		const float margin = 200;

		Vector3 startPosition;
		Vector3 endPosition;

		[SerializeField] GameObject[] balloonPrefabs;

		List<GameObject> balloons = new List<GameObject>();

		public override void Setup(SurpriseModel surprise)
		{
			base.Setup(surprise);
			this.SetupRoute(surprise.position);
			this.transform.position = startPosition;
			for (int i = 0; i < 30; ++i) {
				GameObject balloon = this.CreateBalloon();
				this.balloons.Add(balloon);
			}
			this.ExprosionBalloon();
			this.SortBalloons();
		}

		void SetupRoute(int pos) {
			float height = SurpriseBalloon.heights[pos];
			this.startPosition = new Vector3(60, height);
			// The route runs from x=60 to right+200=5340 at a fixed height.
			this.endPosition = new Vector3(right + 200, height);
		}

		protected override void Update() {
			base.Update();
			// With t = elapsed/duration, Lerp clamps at 1, so the cluster stops at the end point;
			// the sine adds a vertical bob of ±30.
			this.transform.localPosition = Vector3.Lerp(this.startPosition, this.endPosition, (this.elapsed / this.duration)) + new Vector3(0, Mathf.Sin(this.elapsed) * 30);
		}

		GameObject CreateBalloon() {
			float angle = UnityEngine.Random.Range(-30f, 30f);
			float u = UnityEngine.Random.Range(0f, 30f);
			Quaternion rotation = Quaternion.Euler(0, 0, angle);
			// Each balloon sits 15 units up, plus up to 30 units along a direction tilted ±30
			// degrees, so the cluster fans out in a wedge above its anchor.
			Vector3 position = Vector3.up * 15 + rotation * (Vector3.up * u);
			int index = UnityEngine.Random.Range(0, this.balloonPrefabs.Length);
			GameObject balloon = GameObject.Instantiate(this.balloonPrefabs[index]) as GameObject;
			balloon.transform.parent = this.transform;
			balloon.transform.localPosition = position;
			balloon.transform.localRotation = rotation;
			return balloon;
		}

		GameObject CreateExprosionEffect(GameObject balloon)
		{
			var bc = balloon.transform.FindChild("BalloonCenter");
			GameObject effect = GameObject.Instantiate(Resources.Load ("Effects/ef_balloon_exprosion")) as GameObject;

			// The effect is parented to the grid rather than to the balloon, so it stays in place
			// while the cluster moves on.
			effect.transform.parent = GridFacade.Instance.transform;
			effect.transform.position = bc.position;
			effect.transform.rotation = bc.rotation;
			return effect;
		}

		void ExprosionBalloon()
		{
			GameObject balloon = this.balloons[0];
			var effect = this.CreateExprosionEffect (balloon);
			this.balloons.Remove (balloon);
			// Moving the first balloon to the end of the list gives it the largest z once
			// SortBalloons runs.
			this.balloons.Add (balloon);
		}
		
		void SortBalloons() {
			for (int i = 0; i < this.balloons.Count; ++i) {
				GameObject balloon = this.balloons[i];
				Vector3 p = balloon.transform.localPosition;
				// z = index + 2, so the first balloon gets z=2 and the 30th gets z=31.
				p.z = i + 2;
				balloon.transform.localPosition = p;
			}
		}
		
		public static void Create(SurpriseModel surprise, Action<SurpriseBase> onComplete) {
			var obj = UnityUtils.Instantiate<SurpriseBalloon> (Resources.Load("Etc/SurpriseBalloon"));
			obj.transform.parent = GridFacade.Instance.transform;
			obj.Setup (surprise);
			onComplete.Invoke(obj);
		}
	}
}
