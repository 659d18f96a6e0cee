/*
 * A deserialized mini mission: id, name, description, image file name, rewards, and lists of start
 * and complete conditions, all read-only. The optional before, success and failure values arrive
 * as strings in public fields and are parsed to ints only when read. Each of them has a has*
 * property that callers should check before reading the int. MiniMissionResultModel is a separate
 * record naming the user who achieved a mini mission.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models.Apis.MultiPlay
{
	[Obsolete]
	public class MiniMissionModel
	{
		[SerializableField("id")]
		private XorInt m_id;

		[SerializableField("name")]
		private string m_name;

		[SerializableField("description")]
		private string m_description;

		[SerializableField("fileName")]
		private string m_image;

		[SerializableField("rewards")]
		private List<Reward> m_rewards;

		[SerializableField("triggerStarts")]
		private List<TargetUserCondtion> m_startConditions;

		[SerializableField("triggerCompletes")]
		private List<TargetUserCondtion> m_completeConditions;

		[SerializableField("before")]
		[Optional]
		public string Before;
		
		[SerializableField("success")]
		[Optional]
		public string Success;
		
		[SerializableField("failure")]
		[Optional]
		public string Failure;

		/// <summary>
		/// Converts the stored XorInt to int implicitly on each read.
		/// </summary>
		public int id 
		{
			get
			{
				return m_id;
			}
		}
		
		public string name 
		{
			get
			{
				return m_name;
			}
		}
		
		public string description 
		{
			get
			{
				return m_description;
			}
		}
		
		public string image 
		{
			get
			{
				return m_image;
			}
		}

		public List<Reward> rewards 
		{
			get
			{
				return m_rewards;
			}
		}

		public List<TargetUserCondtion> startConditions
		{
			get
			{
				return m_startConditions;
			}
		}

		public List<TargetUserCondtion> completeConditions
		{
			get
			{
				return m_completeConditions;
			}
		}

		public bool hasBefore
		{
			get
			{
				return !string.IsNullOrEmpty(this.Before);
			}
		}
		
		/// <summary>
		/// int.Parse throws on null, empty or non-numeric text, so check hasBefore first; "12"
		/// gives 12, and the string is parsed again on every read.
		/// </summary>
		public int before
		{
			get
			{
				return int.Parse(this.Before);
			}
		}
		
		public bool hasSuccess
		{
			get
			{
				return !string.IsNullOrEmpty(this.Success);
			}
		}
		
		/// <summary>
		/// Same parsing rule as before: check hasSuccess first, or a missing value throws.
		/// </summary>
		public int success
		{
			get
			{
				return int.Parse(this.Success);
			}
		}
		
		public bool hasFailure
		{
			get
			{
				return !string.IsNullOrEmpty(this.Failure);
			}
		}
		
		/// <summary>
		/// Same parsing rule: check hasFailure first, or a missing value throws.
		/// </summary>
		public int failure
		{
			get
			{
				return int.Parse(this.Failure);
			}
		}
		
		/// <summary>
		/// Builds a UI sprite from the fileName value on each call.
		/// </summary>
		public SpriteRepresentation GetIcon()
		{
			return SpriteRepresentation.UI(image);
		}
	}

	[Obsolete]
	public class MiniMissionResultModel
	{
		[SerializableField("userId", "達成したユーザのid")]
		public XorInt userId;
		
		[SerializableField("userName", "達成したユーザの名前")]
		public string userName;
		
		[SerializableField("name", "ミニミッションの名前")]
		public string name;
	}
}
