using System;
using System.Collections.Generic;
using President.Models;

namespace President.Networking
{
	/// <summary>
	/// Kinds of the messages of the multiplay socket, sent as the field "c".
	/// </summary>
	public enum MsgType
	{
		NONE = 0,
		CONNECTION = 1,
		ACTION = 4,
		REFRESH = 5,
		COMPLETE_MATCHING = 6,
		SOCIAL_ROOM = 7,
		MULTI_ROOM = 8,
		SOCIAL_LEAVE = 9,
		MULTI_LEAVE = 10,
		REQUEST_MESSAGES = 11,
		LOG_MESSAGES = 12,
		MESSAGE_JOIN_SOCIAL = 13,
		MESSAGE_JOIN_MULTI = 14,
		USER = 15,
		MESSAGE_JOIN_ATTACK = 16,
	}

	/// <summary>
	/// A message of the multiplay socket (MsgStream); its kind picks the subclass.
	/// </summary>
	[SuperClass(typeof(MsgType), "c", SuperClassAttribute.Type.INT)]
	public class Msg
	{
		/// <summary>
		/// Calls handler when this message is of kind T.
		/// </summary>
		public void Dispatch<T>(Action<T> handler) where T : Msg
		{
			var msg = this as T;
			if (msg != null)
			{
				handler(msg);
			}
		}
	}

	[SubClass(MsgType.NONE)]
	public class NoneMsg : Msg
	{
	}

	/// <summary>
	/// The server's greeting once the socket is open.
	/// </summary>
	[SubClass(MsgType.CONNECTION)]
	public class ConnectionMsg : Msg
	{
	}

	/// <summary>
	/// Actions of the other players of the room.
	/// </summary>
	[SubClass(MsgType.ACTION)]
	public class ActionMsg : Msg
	{
		[SerializableField("am")]
		public List<PresidentAction> am = new List<PresidentAction>();
	}

	/// <summary>
	/// The matching room changed: its members are to be fetched again.
	/// </summary>
	[SubClass(MsgType.REFRESH)]
	public class MatchingRefreshMsg : Msg
	{
	}

	/// <summary>
	/// The matching is complete: the room of the battle.
	/// </summary>
	[SubClass(MsgType.COMPLETE_MATCHING)]
	public class MatchingCompleteMsg : Msg
	{
		[SerializableField("room")]
		public MultiAreaModel room;
	}

	/// <summary>
	/// The visitors now in the visited city.
	/// </summary>
	[SubClass(MsgType.SOCIAL_ROOM)]
	public class SocialRoomMsg : Msg
	{
		[SerializableField("visitors")]
		public List<VisitorModel> visitors = new List<VisitorModel>();
	}

	/// <summary>
	/// The players of the multiplay room, with the time of their area's last happening.
	/// </summary>
	[SubClass(MsgType.MULTI_ROOM)]
	public class MultiRoomMsg : Msg
	{
		public class User
		{
			[SerializableField("userId")]
			public int userId;

			[SerializableField("happenedAt")]
			public DateTime happenedAt;
		}

		[SerializableField("users")]
		public List<User> users = new List<User>();
	}

	/// <summary>
	/// A visitor left the visited city.
	/// </summary>
	[SubClass(MsgType.SOCIAL_LEAVE)]
	public class SocialLeaveRoomMsg : Msg
	{
		[SerializableField("leftUserId")]
		public int leftUserId;
	}

	/// <summary>
	/// A player left the multiplay room.
	/// </summary>
	[SubClass(MsgType.MULTI_LEAVE)]
	public class MultiLeaveRoomMsg : Msg
	{
	}

	[SubClass(MsgType.REQUEST_MESSAGES)]
	public class RequestMessagesMsg : Msg
	{
	}

	/// <summary>
	/// Entries of the multiplay log.
	/// </summary>
	[SubClass(MsgType.LOG_MESSAGES)]
	public class LogMessagesMsg : Msg
	{
		[SerializableField("logs")]
		public List<LogModel> logs = new List<LogModel>();
	}

	/// <summary>
	/// The server's answer once the player has joined a room (the Join APIs wait for it).
	/// </summary>
	public class JoinMsg : Msg
	{
	}

	[SubClass(MsgType.MESSAGE_JOIN_SOCIAL)]
	public class JoinSocialMsg : JoinMsg
	{
	}

	[SubClass(MsgType.MESSAGE_JOIN_MULTI)]
	public class JoinMultiMsg : JoinMsg
	{
	}

	[SubClass(MsgType.MESSAGE_JOIN_ATTACK)]
	public class JoinAttackMsg : JoinMsg
	{
	}

	/// <summary>
	/// A message from one player to the others of the room; a weak action travels serialized in
	/// data under the tag TAG_WEAK_ACTION.
	/// </summary>
	[SubClass(MsgType.USER)]
	public class UserMsg : Msg
	{
		public const string TAG_WEAK_ACTION = "weakAction";

		[SerializableField("tag")]
		public string tag;

		[SerializableField("data")]
		public byte[] data;

		public UserMsg()
		{
		}

		public UserMsg(PresidentWeakAction action)
		{
			tag = TAG_WEAK_ACTION;
			data = Serializer.Serialize(action);
		}
	}

	/// <summary>
	/// What the multiplay connection offers to the rest of the game (MultiPlayManager.I).
	/// </summary>
	public interface IMultiPlayManager
	{
	}
}
