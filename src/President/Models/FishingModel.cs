/*
 * Tracks timed fishing per building. FishingModel stores a building reference, a fishing
 * definition and an end time computed as start plus the definition's fishing time, and derives
 * remaining and elapsed time from TimeProvider.time. Fishings keeps these models in a list matched
 * by building id and serializes the list as a whole.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	public class FishingModel
	{
		[SerializableField("buildingId")]
		protected Def<BuildingDef>.Ref m_building;
		[SerializableField("fishingId")]
		protected Def<FishingDef>.Ref  m_fishingId;
		[SerializableField("completeAt")]
		protected DateTime m_endFishingAt;

		public FishingModel(){}

		public FishingModel(BuildingModel model, FishingDef def ,DateTime startAt)
		{
			m_building = new Def<BuildingDef>.Ref(model.buildingId);
			m_fishingId = def.Reference;
			// Only the end time is stored, and the start is recovered later as the end minus
			// fishingTime.
			m_endFishingAt = startAt + def.fishingTime;
		}

		public BuildingDef building
		{
			get
			{
				return m_building.Value;
			}
		}

		public FishingDef fishing
		{
			get
			{
				return m_fishingId.Value;
			}
		}

		public DateTime endFishingAt
		{
			get
			{
				return m_endFishingAt;
			}
			set
			{
				m_endFishingAt = value;
			}
		}

		public TimeSpan remainingFishing
		{
			get
			{
				// Becomes negative once the end time has passed.
				return m_endFishingAt - TimeProvider.time;
			}
		}

		public TimeSpan progressFishing
		{
			get
			{
				// Gives the time elapsed since start. For a start at T with a fishingTime of 30
				// min, the end is T+30, so at T+10 this returns 10 min and remaining returns 20
				// min.
				return TimeProvider.time - (endFishingAt - fishing.fishingTime);
			}
		}

		public void Copy(FishingModel model)
		{
			m_building = model.m_building;
			m_fishingId = model.m_fishingId;
			m_endFishingAt = model.m_endFishingAt;
		}
	}
	
	public class Fishings : IEnumerable<FishingModel>,IObjSerializable,IObjDeserializable
	{
		private List<FishingModel> m_elements = new List<FishingModel>();
		
		public Fishings(){}
		
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		
		public FishingModel Get(BuildingModel model)
		{
			return m_elements.FirstOrDefault(e=> e.building.id == model.buildingId);
		}
		
		public void Add(FishingModel model)
		{
			// A model for a building that is already present is copied into the existing entry,
			// which keeps one entry per building and keeps that entry's identity.
			var fishing = m_elements.FirstOrDefault(e=> e.building.id == model.building.id);
			if(fishing != null) {
				fishing.Copy(model);
			} else {
				m_elements.Add(model);
			}
		}
		
		public void Remove(FishingModel model)
		{
			m_elements.Remove(model);
		}
		
		public object Serialize (SerializationContext ctx)
		{
			return ObjSerializer.Serialize(m_elements,ctx);
		}
		
		public void Deserialize (SerializationContext ctx, object o)
		{
			m_elements = ObjSerializer.Deserialize<List<FishingModel>>(o,ctx);
		}
		
		public IEnumerator<FishingModel> GetEnumerator ()
		{
			return m_elements.GetEnumerator();
		}
	}
}
