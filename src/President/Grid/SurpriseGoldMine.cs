/*
 * Places a gold-mine surprise just outside the player's buildable area and drives its visuals
 * until it completes. Setup picks one mine variant from the surprise position. It then searches
 * for a free grid spot: it starts at the middle of one side of the area's widened bounding box and
 * steps outward until the gold-mine footprint fits. It acquires a virtual building at that spot
 * and links that building's GoldMineController back here. Taps and remote actions switch idle
 * visitors into the hit state. LateUpdate mirrors the count on the progress bar and tints the
 * building once half the duration has passed, and the completion coroutine releases the virtual
 * building.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Scripting;
using President.Models;
using President.Models.Defs;
using President.Networking;

namespace President.Grid
{
	public class SurpriseGoldMine : SurpriseBase
	{
		/// <summary>
		/// Def key of the gold-mine building; it gives the footprint tested in GetPosition and the
		/// def acquired in SetupMine.
		/// </summary>
		private const int GOLDMINE_ID = 378;

		[SerializeField] private ProgressBar progressBar;
		/// <summary>
		/// Mine variants; SetupMine leaves only the chosen one active, and an odd index also flips
		/// the building.
		/// </summary>
		[SerializeField] private GoldMine[] mines;

		private Building building;
		private GoldMine currentMine;

		private float blinkTimer;

		public override void Setup(SurpriseModel surprise)
		{
			base.Setup(surprise);
			SetupMine(surprise.position);

			blinkTimer = 0;
		}

		public Vector3 GetPosition(int pos)
		{
			// A new list is built on every call because GetPosition removes the sides it rules
			// out.
			return GetPosition(pos, new List<int> { 0, 1, 2, 3 });
		}

		/// <summary>
		/// pos % 4 picks the side: 0 is the left edge, 1 the right, 2 the top (smallest y) and 3
		/// the bottom. checkPos holds the sides still allowed.
		/// </summary>
		public Vector3 GetPosition(int pos, List<int> checkPos)
		{
			float top, bottom, left, right;
			GetEdges(out top, out bottom, out left, out right);

			Vector3 position = Vector3.zero;
			switch (pos % 4)
			{
				case 0:
					position.x = left;
					position.y = (top + bottom) / 2;
					break;
				case 1:
					position.x = right;
					position.y = (top + bottom) / 2;
					break;
				case 2:
					position.x = (left + right) / 2;
					position.y = top;
					break;
				case 3:
					position.x = (left + right) / 2;
					position.y = bottom;
					break;
			}

			var goldmineDef = Def<BuildingDef>.Get(GOLDMINE_ID);

			bool available = false;

			// Each pass tests the footprint at the current spot and moves one cell outward if
			// ground or a non-object building blocks it.
			while (!available)
			{
				available = true;
				RectArea rect = new RectArea((int)position.x, (int)position.y, (int)goldmineDef.shape.x, (int)goldmineDef.shape.y);

				// Once the footprint leaves the area's max size, that side is dropped and the next
				// remaining side is searched from scratch; e.g. side 0 fails, the list becomes
				// {1,2,3} and side 1 is tried. With no side left, the top-middle point is returned
				// unchecked.
				if (!Session.current.self.area.def.maxSize.Contains(rect))
				{
					checkPos.Remove(pos % 4);
					if (checkPos.Any())
						return GetPosition(checkPos[0], checkPos);
					else
						return new Vector2((left + right) / 2, top);
				}

				// The ground-type test is skipped when the area setting says not to use ground
				// info.
				if (!Session.current.areaSetting.dontUseGroundInfo && !AreaFieldTypeDef.GetArea(Session.current.self.area.def).PlacableBuilding(rect, goldmineDef))
					available = false;

				if (available)
				{
					foreach (Vector2 item in rect)
					{
						BuildingModel otherBuilding;
						// Cells held by object-type buildings do not block the mine.
						if (Session.current.buildings.collisionMap.TryGetValue(item, out otherBuilding) && !otherBuilding.def.type.isObject)
						{
							available = false;
							break;
						}
					}
				}

				if (!available)
				{
					// Steps away from the area: left decreases x, right increases x, top decreases
					// y, bottom increases y; the cast first truncates a midpoint such as 7.5 to 7.
					switch (pos % 4)
					{
						case 0:
							position.x = (int)position.x - 1;
							break;
						case 1:
							position.x = (int)position.x + 1;
							break;
						case 2:
							position.y = (int)position.y - 1;
							break;
						case 3:
							position.y = (int)position.y + 1;
							break;
					}
				}
			}

			return position;
		}

		private void SetupMine(int pos)
		{
			// mineIndex = side % mines.Length; e.g. with 3 mines, side 3 picks mine 0.
			pos %= 4;

			int mineIndex = pos % mines.Length;

			for (int i = 0; i < mines.Length; i++)
			{
				var mine = mines[i];

				if (i == mineIndex)
				{
					mine.gameObject.SetActive(true);
					currentMine = mine;
				}
				else
				{
					mine.gameObject.SetActive(false);
				}
			}

			Vector3 position = GetPosition(pos);
			// The grid point becomes the world position, shifted by the building layer offset.
			transform.position = GridFacade.GridToWorld(position) + GridLayer.BUILDING.ToVector();

			Vector2 point = new Vector2(position.x, position.y);

			bool flip = mineIndex % 2 != 0;

			building = SingletonBehaviour<GridFacade>.Instance.virtualBuildings.Acquire(Def<BuildingDef>.Get(GOLDMINE_ID), point, flip, true, true, BuildingConfig.Special);

			UnityEngine.Object.Destroy(building.gameObject.GetComponent<BuildingAnimationPlayer>());

			GoldMineController goldmine = building.gameObject.GetComponent<GoldMineController>();
			// Gives the controller a reference back to this surprise.
			goldmine.host = this;
		}

		/// <summary>
		/// Finds the bounding box of the buildable area's edge vertices, with top as the smallest y
		/// and bottom as the largest. It then widens the box by 4 on the left and top and by 1 on
		/// the right and bottom. An empty edge gives left -4, right 1, top -4, bottom 1.
		/// </summary>
		private void GetEdges(out float top, out float bottom, out float left, out float right)
		{
			left = 0;
			right = 0;
			top = 0;
			bottom = 0;

			IEnumerable<Vector2> edge = President.Models.IAreaExtensions.GetEdge(Session.current.self.buildings.buildableArea);

			bool calculateFirstTime = true;

			foreach (Vector2 vertex in edge)
			{
				if (calculateFirstTime)
				{
					left = vertex.x;
					right = vertex.x;
					top = vertex.y;
					bottom = vertex.y;

					calculateFirstTime = false;
				}
				else
				{
					left = (vertex.x < left) ? vertex.x : left;
					right = (vertex.x > right) ? vertex.x : right;
					top = (vertex.y < top) ? vertex.y : top;
					bottom = (vertex.y > bottom) ? vertex.y : bottom;
				}
			}

			left -= 4f;
			right += 1f;
			top -= 4f;
			bottom += 1f;
		}

		public override void OnTapped()
		{
			// 내 방문자에 대한 처리.
			if (Session.current.myVisitor != null)
			{
				DigVisitor(Session.current.myVisitor);
			}
		}

		/// <summary>
		/// Handles actions reported for other users; only visitors the social manager returns are
		/// moved.
		/// </summary>
		public override void OnAction(int userId, int count)
		{
			base.OnAction(userId, count);

			// 현재 방에 참가한 방문자만 처리.
			var visitor = SingletonBehaviour<FriendSocialManager>.Instance.GetVisitor(userId);
			if (visitor != null)
			{
				DigVisitor(visitor);
			}
		}

		/// <summary>
		/// Visitors in any state other than idle are left as they are.
		/// </summary>
		private void DigVisitor(Visitor visitor)
		{
			var state = visitor.currentState;

			if (state is VisitorIdle)
				visitor.stateManager.Enter<VisitorHit>();
		}

		/// <summary>
		/// Runs the completion in order: sound, effect at the center, hide the mine, release the
		/// virtual building, wait 0.5 s, show the treasure box, wait 1.5 s, then the callback.
		/// </summary>
		protected override IEnumerator _OnCompleteAnimation(Action callback)
		{
			Singleton<SoundManager>.I.PlaySE("016_e_goldmine_clear", -1f, 0f, false);
			
			CreateCompleteEffect();

			currentMine.gameObject.SetActive(false);

			SingletonBehaviour<GridFacade>.Instance.virtualBuildings.Release(building);

			yield return new WaitForSeconds(0.5f);

			ShowTreasureBox();

			yield return new WaitForSeconds(1.5f);

			callback();
		}

		private void LateUpdate()
		{
			progressBar.Current = GetTotalCount();
			progressBar.Total = surprise.maxCount;
			progressBar.UpdateProgress();

			// elapsed and duration come from the base class; blinking starts past the halfway
			// point.
			float progress = elapsed / duration;

			if (progress > 0.5f)
			{
				// Speed rises from 0 at halfway to 5π at the end; e.g. progress 0.75 gives about
				// 7.85 rad/s. The red channel t swings between 0.5 and 1.
				float speed = ((progress - 0.5f) * Mathf.PI) * 10;
				float t = (Mathf.Sin(blinkTimer) + 1) / 4 + 0.5f;

				// need null check.
				if (building != null)
					building.sprite.color = new Color(t, 0.5f, 0.5f);

				blinkTimer += Time.deltaTime * speed;
				// Keeps the timer within one sine period.
				blinkTimer %= Mathf.PI * 2;
			}
		}

		void OnDestroy()
		{
			if (building != null)
				SingletonBehaviour<GridFacade>.Instance.virtualBuildings.Release(building);
		}

		/// <summary>
		/// A tap counts only while the player's own visitor is in the hit state.
		/// </summary>
		protected override bool CanTap()
		{
			var v = Session.current.myVisitor;
			if (v != null)
			{
				var s = v.currentState;
				if (s is VisitorHit) 
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Passes the request to the active mine variant, which fills in the slot position.
		/// </summary>
		public void SetSlot(Visitor visitor, out Vector3 slotPos)
		{
			currentMine.SetSlot(visitor, out slotPos);
		}

		public Vector3 GetCenterPosition()
		{
			return center.transform.position;
		}

		/// <summary>
		/// The effect is parented under the grid facade at the center, with no rotation.
		/// </summary>
		private GameObject CreateCompleteEffect()
		{
			GameObject go = GameObject.Instantiate(Resources.Load("Effects/ef_goldmine_complete")) as GameObject;
			go.transform.parent = SingletonBehaviour<GridFacade>.Instance.transform;
			go.transform.position = center.transform.position;
			go.transform.rotation = Quaternion.identity;

			return go;
		}

		// static
		public static void Create(SurpriseModel surprise, Action<SurpriseBase> onComplete)
		{
			// Loads the prefab, parents it under the grid facade and runs Setup before handing it
			// to onComplete.
			SurpriseGoldMine newObject = UnityUtils.Instantiate<SurpriseGoldMine>(Resources.Load("Etc/SurpriseGoldMine"));
			newObject.transform.parent = SingletonBehaviour<GridFacade>.Instance.transform;
			newObject.Setup(surprise);
			onComplete(newObject);
		}
	}
}
