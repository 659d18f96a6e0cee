/*
 * LayoutUpdate sends a list of building snapshots and a population figure, and LayoutBuildingModel
 * is that snapshot. Its model-taking constructor copies the hash reference, def reference, level,
 * position and rotation from a live BuildingModel at call time, so later changes to the building
 * are not reflected. The population is stored as an XorInt but read and written as an int through
 * implicit conversions.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models.Defs;
using President.Networking;
using President.Models.Apis.Responses;

namespace President.Models.Apis
{
	[EntryPoint("/user-layout/update")]
	public class LayoutUpdate : Api<LayoutUpdateModel>
	{
		/// <summary>
		/// Unlike most requests here, these fields are tagged SerializableField rather than
		/// PostParam.
		/// </summary>
		[SerializableField("buildingList")]
		private List<LayoutBuildingModel> m_buildingList;
		
		public List<LayoutBuildingModel> buildingList
		{
			get
			{
				return m_buildingList;
			}
			
			set
			{
				m_buildingList = value;
			}
		}
		
		[SerializableField("people")]
		private XorInt m_people;
			
		/// <summary>
		/// The getter and setter convert between int and XorInt implicitly, so callers only ever
		/// see plain ints.
		/// </summary>
		public int people
		{
			get
			{
				return m_people;
			}
			set
			{
				m_people = value;
			}
		}
	}
	
	public class LayoutBuildingModel
	{
		[SerializableField("hash")]
		private CollectionManager<BuildingModel>.Ref m_building;
		
		[SerializableField("buildingId")]
		private Def<BuildingDef>.Ref m_def;
			
		[SerializableField("level")]
		private int m_level;
		
		[SerializableField("x")]
		private int m_x;
		
		[SerializableField("y")]
		private int m_y;
		
		[SerializableField("rotation")]
		private bool m_rotation;

		public LayoutBuildingModel()
		{
		}
		
		public LayoutBuildingModel(BuildingModel model)
		{
			// Wraps the live model in a collection reference, which is written out under the hash
			// key.
			m_building = new CollectionManager<BuildingModel>.Ref(model);
			m_def = model.def.Reference;
			m_level = model.level;
			m_x = model.x;
			m_y = model.y;
			m_rotation = model.rotation;
		}
		
		public CollectionManager<BuildingModel>.Ref building
		{
			get
			{
				return m_building;
			}
			set
			{
				m_building = value;
			}
		}
		
		public Def<BuildingDef>.Ref def
		{
			get
			{
				return m_def;
			}
			set
			{
				m_def = value;
			}
		}
		
		public int level
		{
			get
			{
				return m_level;
			}
			set
			{
				m_level = value;
			}
		}
		
		public int x
		{
			get
			{
				return m_x;
			}
			set
			{
				m_x = value;
			}
		}
		
		public int y
		{
			get
			{
				return m_y;
			}
			set
			{
				m_y = value;
			}
		}
		
		public bool rotation
		{
			get
			{
				return m_rotation;
			}
			set
			{
				m_rotation = value;
			}
		}
		
		/// <summary>
		/// Formats as hash:id:name/level:xXy:rotation; for example hash h, id 12, name N, level 3,
		/// position (4, 7) and no rotation give "h:12:N/3:4x7:False", with def.Value resolved to
		/// read the name.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}:{1}:{2}/{3}:{4}x{5}:{6}",building.hash,def.id,def.Value.name,level,x,y,rotation);
		}
	}
}
