/*
 * A reward naming an image file, with an evolved flag and a level-scaled amount computed like the
 * other rewards. Its icon is an item sprite built from the file name.
 */
using System;
using System.Collections.Generic;
using Message;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(RewardType.PICTURE)]
	public class PictureReward : Reward, IStaticSerializable
	{
		[SerializableField("value")]
		public XorInt value;

		[SerializableField("imageFileName")]
		public string fileName;

		[TemporaryOptional]
		[SerializableField("evolved")]
		public bool evolved;

		public PictureReward()
		{
		}

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			Dictionary<string, object> dictionary = o as Dictionary<string, object>;
			object obj = null;
			obj = dictionary["value"];
			this.value = new XorInt(Convert.ToInt32(obj), ctx);
			obj = dictionary["imageFileName"];
			// A raw string is used as is; any other value goes through the general deserializer as
			// a string.
			this.fileName = ((!(obj is string)) ? ((string)ObjSerializer.DeserializeImpl(ctx, typeof(string), obj)) : (obj as string));
			// Optional key: evolved stays false when it is absent.
			if (dictionary.TryGetValue("evolved", out obj))
			{
				this.evolved = Convert.ToBoolean(obj);
			}
			if (dictionary.TryGetValue("coefficient", out obj))
			{
				this.m_coefficient = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			}
		}

		public override string GetRewardName()
		{
			return GameString.GetString(Common_msg.COIN);
		}

		/// <summary>
		/// Value plus coefficient times (level id - 1), cut to int: value 4, coefficient 0.3 and
		/// level id 4 give 4 + 0, since 0.9 truncates.
		/// </summary>
		public override int GetAmount(UserModel user)
		{
			return (int)this.value + (int)((float)this.m_coefficient * (float)(user.level.id - 1));
		}

		public override SpriteRepresentation GetIcon()
		{
			return SpriteRepresentation.Item(this.fileName);
		}

		public override void Apply(UserModel user)
		{
		}

		public override void RequestStar(UnityEngine.Transform trans, UnityEngine.Vector3 offset)
		{
		}
	}
}
