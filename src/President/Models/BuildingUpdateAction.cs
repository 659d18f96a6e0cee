/*
 * Moves or rotates a batch of buildings as one action. Each Entry holds a building reference, the
 * building's version before the edit, and the new integer position and rotation. Building an Entry
 * advances the building's version at once. Prepare deducts the coin cost when IsManageable holds.
 * Execute binds entries to live buildings, stores their state, applies all updates together and
 * reports moved buildings to missions. Finish restores versions on failure or advances them for
 * remote actions, and Visualize shows virtual buildings at the new spots until execution ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Grid;
using President.Models.Defs;
using Core;

namespace President.Models
{
	/// <summary>
	/// 建物編集系のアクションの抽象化
	/// </summary>
	[PresidentAction(ActionType.Building_update)]
	[MultiPlayAction(true)]
	public class BuildingUpdateAction : PresidentAction
	{
		[SerializableField("coin", "消費したコイン")]
		protected int coin;

		[SerializableField("updates", "更新する建物")]
		protected List<Entry> m_updates;

		public BuildingUpdateAction() { }

		public BuildingUpdateAction(IEnumerable<Entry> updates, PriceModel price)
		{
			this.m_updates = updates.ToList();
			this.coin = (int)price.coin;
		}

		public override bool PrepareImpl(UserModel context)
		{
			if (this.IsManageable(context))
			{
				context.coin -= this.coin;
			}
			return base.PrepareImpl(context);
		}

		public override bool ExecuteImpl(UserModel user)
		{
			this.m_updates.ForEach(x => x.Bind(user.buildings));
			// Store runs before Modify, and the loop below compares last.area with the current
			// area to find which buildings moved.
			this.m_updates.ForEach(x => { x.boundBuilding.Store(); });

			user.buildings.Modify(this.m_updates);

			foreach (var entry in this.m_updates)
			{
				if (!entry.boundBuilding.last.area.Equals(entry.boundBuilding.GetArea()))
				{
					// 建物の位置が移動していたらミッションを更新
					if (user.missions != null)
					{
						user.missions.MoveBuilding(entry.boundBuilding.def);
					}
				}
			}

			this.currentSession.SetDirty();

			return true;
		}

		public override bool FinishImpl(UserModel context)
		{
			if (this.failed)
			{
				// A failed action calls RestoreVersion on each building. A successful remote
				// action calls UpdateVersion instead, the same call the Entry constructor makes
				// when an entry is built.
				this.m_updates.ForEach(x => x.building.GetValue(context.buildings).RestoreVersion());
			}
			else if (this.isRemoteAction)
			{
				this.m_updates.ForEach(x => x.building.GetValue(context.buildings).UpdateVersion());
			}
			return true;
		}

		public override IEnumerable<Event> Visualize(UserModel user)
		{
			List<global::President.Grid.Building> buildings = new List<global::President.Grid.Building>();
			foreach (var update in this.m_updates)
			{
				var building = update.building.GetValue(user.buildings);
				var virtualBuilding
					= GridFacade.Instance.virtualBuildings.Acquire(
						building.def, new Vector2(update.x, update.y), update.rotation);

				// Holds the real building's visibility lock while its virtual copy sits at the new
				// position. Each Lock here is paired with the Unlock after execution completes.
				building.visibilityLock.Lock();

				buildings.Add(virtualBuilding);
			}

			yield return Event.WaitForCompletePrepare;	// 仮想建物に触れているのは ExecuteImpl 以前なので Execute で解放しても OK
			yield return Event.WaitForCompleteExecute;

			foreach (var building in buildings)
			{
				GridFacade.Instance.virtualBuildings.Release(building);
			}

			foreach (var update in this.m_updates)
			{
				var building = update.building.GetValue(user.buildings);
				building.visibilityLock.Unlock();
			}
		}

		public class Entry
		{
			public BuildingModel boundBuilding;

			[SerializableField("hash")]
			public CollectionManager<BuildingModel>.Ref building;

			[SerializableField("version")]
			public XorInt version;

			[SerializableField("x")]
			public XorInt x;

			[SerializableField("y")]
			public XorInt y;

			[SerializableField("rotation")]
			public bool rotation;

			public Entry() { }

			/// <summary>
			/// The version is saved before UpdateVersion, so the serialized version is the one from
			/// before this edit. The position is truncated to int; for example, (3.7, 2.2) becomes
			/// (3, 2).
			/// </summary>
			public Entry(BuildingModel building, Vector2 pos, bool rotation)
			{
				this.version = building.version;
				building.UpdateVersion();
				this.building = building.Reference();
				this.x = (int)pos.x;
				this.y = (int)pos.y;
				this.rotation = rotation;
			}

			public Vector2 pos
			{
				get
				{
					return new Vector2((int)this.x, (int)this.y);
				}
			}

			/// <summary>
			/// Must run before boundBuilding is used; ExecuteImpl calls it for every entry first.
			/// </summary>
			public void Bind(Buildings buildings)
			{
				this.boundBuilding = this.building.GetValue(buildings);
			}
		}
	}
}
