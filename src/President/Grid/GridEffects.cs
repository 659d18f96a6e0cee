/*
 * Pools grid effect instances per Type, using two queues for each type. The first queue holds
 * deactivated instances ready for reuse. The second holds instances whose discard was requested;
 * LateUpdate's CommitDiscard deactivates them and moves them into the first queue. Acquire checks
 * pending discards first, then the pool, and otherwise instantiates the prefab from Resources
 * under root.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Grid
{
	public class GridEffects : MonoBehaviour
	{
		/// <summary>
		/// Member names are used as resource names under "GridEffects/".
		/// </summary>
		public enum Type
		{
			AREA_EDGE,
			COVER_L1,
			COVER_L2,
			COVER_L3,
			COVER_L4,
			COVER_R1,
			COVER_R2,
			COVER_R3,
			COVER_R4,
			POLICE_LINE_SMALL_EDGE_L1,
			POLICE_LINE_SMALL_EDGE_L2,
			POLICE_LINE_SMALL_EDGE_R1,
			POLICE_LINE_SMALL_EDGE_R2,
			POLICE_LINE_MEDIUM_EDGE_L1,
			POLICE_LINE_MEDIUM_EDGE_L2,
			POLICE_LINE_MEDIUM_EDGE_R1,
			POLICE_LINE_MEDIUM_EDGE_R2,
			POLICE_LINE_LARGE_EDGE_L1,
			POLICE_LINE_LARGE_EDGE_L2,
			POLICE_LINE_LARGE_EDGE_R1,
			POLICE_LINE_LARGE_EDGE_R2,
			GROUND_EFFECT,
			LINE_EFFECT,
			DOTTED_LINE_EFFECT,
			ELECTRICITY_LINE_EFFECT,
			WATER_LINE_EFFECT,
			GROUND_EFFECT_FOR_EXTEND
		}

		[SerializeField]
		GameObject root;
		[SerializeField]
		Material areaEffectGoodMaterial;
		[SerializeField]
		Material areaEffectBadMaterial;
		[SerializeField]
		GameObject fieldRegionLine;

		/// <summary>
		/// For each type, first is the inactive pool and second is the queue of discards waiting
		/// for CommitDiscard.
		/// </summary>
		Dictionary<Type, STuple<Queue<GridEffect>, Queue<GridEffect>>> m_effects = new Dictionary<Type, STuple<Queue<GridEffect>, Queue<GridEffect>>>();

		public GameObject Root {
			get { return root; }
		}

		public Material AreaEffectGoodMaterial {
			get { return areaEffectGoodMaterial; }
		}

		public Material AreaEffectBadMaterial {
			get { return areaEffectBadMaterial; }
		}

		public GameObject FieldRegionLine {
			get { return fieldRegionLine; }
		}

		public T Acquire<T>(Type type) where T : GridEffect
		{
			CheckAndCreateQueue(type);
			STuple<Queue<GridEffect>, Queue<GridEffect>> queues = m_effects[type];
				GridEffect effect = null;
				// A pending instance is still active, so taking it cancels its discard and needs
				// no SetActive.
				if(queues.second.Count > 0)
				{
					effect = queues.second.Dequeue();
					// A null entry is consumed and the search moves on.
					if(effect != null)
					{
						return effect as T;
					}
				}
				if(queues.first.Count > 0)
				{
					effect = queues.first.Dequeue();
					if(effect != null)
					{
						effect.gameObject.SetActive(true);
						return effect as T;
					}
				}
			
			GridEffect prefab = GetEffectPrefab(type);
			GridEffect g = UnityUtils.Instantiate(prefab);
			// The type is recorded so Discard and RequestDiscard can route the instance back to
			// its own queues.
			g.type = type;
			g.transform.parent = root.transform;
			return g as T;
		}

		GridEffect GetEffectPrefab(Type type)
		{
			return Resources.Load("GridEffects/" + type.ToString(), typeof(GridEffect)) as GridEffect;
		}

		/// <summary>
		/// Discard immediatelly reusable. Must be called from other component's update,late update.
		/// Other case, the unity component system will be break down. CommitDiscard method in this class, called from LateUpdate
		/// improve Performance, Memory reusable
		/// </summary>
		/// <param name="effect">Effect.</param>
		public void Discard(GridEffect effect)
		{
			Type type = effect.type;
			CheckAndCreateQueue(type);
			Queue<GridEffect> queue = m_effects[type].first;
			effect.gameObject.SetActive(false);
			queue.Enqueue(effect);
		}

		/// <summary>
		/// From update or late update, call one!
		/// </summary>
		/// <param name="effect">Effect.</param>
		public void RequestDiscard(GridEffect effect)
		{
			Type type = effect.type;
			CheckAndCreateQueue(type);
			Queue<GridEffect> queue = m_effects[type].second;
			queue.Enqueue(effect);
		}

		void LateUpdate()
		{
			CommitDiscard();
		}

		public void CommitDiscard()
		{
			// Drains every pending queue into its pool through Discard.
			foreach(var i in m_effects.Values)
			{
				while(i.second.Count > 0)
					Discard(i.second.Dequeue());
			}
		}

		void CheckAndCreateQueue(Type type)
		{
			if (!m_effects.ContainsKey(type))
				m_effects [type] = STuple.Create(new Queue<GridEffect>(), new Queue<GridEffect>());
		}
	}
}
