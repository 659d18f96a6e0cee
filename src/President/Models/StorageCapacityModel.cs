/*
 * Holds three groups of four serialized integers (capacity, cost, extend, max): one group for
 * buildings, one for items and a third group, all read back as plain ints. Values change all at
 * once, either through Set with twelve arguments or through UpdateStorage copying from another
 * instance, or one capacity at a time. StorageCapacityResponseModel wraps one instance read from
 * the "capacity" key, ready to pass to UpdateStorage.
 */
using UnityEngine;

namespace President.Models
{
	public class StorageCapacityModel
	{
		[SerializableField("building")]
		protected XorInt m_buildingCapacity;
		
		[SerializableField("buildingCost")]
		protected XorInt m_buildingCost;
		
		[SerializableField("buildingExtend")]
		protected XorInt m_buildingExtend;
		
		[SerializableField("buildingMax")]
		protected XorInt m_buildingMax;

		[SerializableField("item")]
		protected XorInt m_itemCapacity;
		
		[SerializableField("itemCost")]
		protected XorInt m_itemCost;
		
		[SerializableField("itemExtend")]
		protected XorInt m_itemExtend;
		
		[SerializableField("itemMax")]
		protected XorInt m_itemMax;
		
		/// <summary>
		/// Unlike the other two groups, these four fields start at 999 from their initializers
		/// rather than at zero.
		/// </summary>
		[SerializableField("attacker"), TemporaryOptional]
		protected XorInt m_attackerCapacity = 999;
		
		[SerializableField("attackerCost"), TemporaryOptional]
		protected XorInt m_attackerCost = 999;
		
		[SerializableField("attackerExtend"), TemporaryOptional]
		protected XorInt m_attackerExtend = 999;
		
		[SerializableField("attackerMax"), TemporaryOptional]
		protected XorInt m_attackerMax = 999;
		
		/// <summary>
		/// Building values are read-only from outside; their capacity changes only through Set,
		/// UpdateStorage or UpdateStorageBuildingCapacity.
		/// </summary>
		public int buildingCapacity { get { return m_buildingCapacity;} }
		public int buildingCost { get { return m_buildingCost;} }
		public int buildingExtend { get { return m_buildingExtend;} }
		public int buildingMax { get { return m_buildingMax;} }
		
		/// <summary>
		/// Of all twelve values, only this capacity and the third group's capacity have public
		/// setters.
		/// </summary>
		public int itemCapacity { get { return m_itemCapacity;} set { m_itemCapacity = value;} }
		public int itemCost { get { return m_itemCost;} }
		public int itemExtend { get { return m_itemExtend;} }
		public int itemMax { get { return m_itemMax;} }
		
		public int attackerCapacity { get { return m_attackerCapacity;} set { m_attackerCapacity = value;} }
		public int attackerCost { get { return m_attackerCost;} }
		public int attackerExtend { get { return m_attackerExtend;} }
		public int attackerMax { get { return m_attackerMax;} }

		/// <summary>
		/// Overwrites every field in one call; the arguments follow the groups in order, each given
		/// as capacity, cost, extend, max.
		/// </summary>
		public void Set(int buildingCapacity, int buildingCost, int buildingExtend, int buildingMax, 
						int itemCapacity, int itemCost, int itemExtend, int itemMax, 
						int attackerCapacity, int attackerCost, int attackerExtend, int attackerMax)
		{
			m_buildingCapacity = buildingCapacity;
			m_buildingCost = buildingCost;
			m_buildingExtend = buildingExtend;
			m_buildingMax = buildingMax;
			
			m_itemCapacity = itemCapacity;
			m_itemCost = itemCost;
			m_itemExtend = itemExtend;
			m_itemMax = itemMax;
			
			m_attackerCapacity = attackerCapacity;
			m_attackerCost = attackerCost;
			m_attackerExtend = attackerExtend;
			m_attackerMax = attackerMax;
		}
		
		/// <summary>
		/// Copies all twelve values through the source's int properties; a null source throws a
		/// NullReferenceException on the first read, before this instance is changed.
		/// </summary>
		public void UpdateStorage(StorageCapacityModel updateModel)
		{
			m_buildingCapacity = updateModel.buildingCapacity;
			m_buildingCost = updateModel.buildingCost;
			m_buildingExtend = updateModel.buildingExtend;
			m_buildingMax = updateModel.buildingMax;
			
			m_itemCapacity = updateModel.itemCapacity;
			m_itemCost = updateModel.itemCost;
			m_itemExtend = updateModel.itemExtend;
			m_itemMax = updateModel.itemMax;
			
			m_attackerCapacity = updateModel.attackerCapacity;
			m_attackerCost = updateModel.attackerCost;
			m_attackerExtend = updateModel.attackerExtend;
			m_attackerMax = updateModel.attackerMax;
		}
		
		/// <summary>
		/// Changes only the building capacity and leaves cost, extend and max as they were; the
		/// count is not checked against buildingMax.
		/// </summary>
		public void UpdateStorageBuildingCapacity(int count)
		{
			m_buildingCapacity = count;
		}
		
		public void UpdateStorageItemCapacity(int count)
		{
			m_itemCapacity = count;
		}
	}
	
	/// <summary>
	/// Response wrapper whose only content is the model read from the "capacity" key.
	/// </summary>
	public class StorageCapacityResponseModel
	{
		[SerializableField("capacity")]
		protected StorageCapacityModel m_capacity;
		
		public StorageCapacityModel capacity { get { return m_capacity; } }
	}
}
