/*
 * Requests for the user's tournament participation status, plus the response shapes they use.
 * GetMultiPlayStatus returns a MultiPlayStatusModel, whose read-only properties expose the end
 * time, the status type and the optional event info. That event info is a MultiEventModel, which
 * also turns its file name into a button sprite. The older requests return MsgSettingModel and
 * TournamentStatus, and TournamentStatus converts itself to and from a bare TournamentStatusType
 * through its own serialize hooks and an implicit conversion.
 */
using System;
using UnityEngine;
using President.Networking;

namespace President.Models.Apis
{
	[Obsolete]
	[EntryPoint("/users/status", 
		"トーナメントへの参加状況を取得")]
	public class GetStatus : Api<MsgSettingModel>
	{
	}
	
	[EntryPoint("/multi-plays/show", 
		"トーナメントへの参加状況を取得2")]
	public class GetMultiPlayStatus : Api<MultiPlayStatusModel>
	{
	}

	public class MultiPlayStatusModel
	{
		[SerializableField("endAt", "Pvp終了時刻")]
		[Optional]
		protected DateTime m_endAt;

		[SerializableField("type", "ステータス")]
		protected TournamentStatusType m_type;

		[SerializableField("options", "イベント情報")]
		[Optional]
		protected MultiEventModel m_option;

		public DateTime endAt 
		{
			get 
			{
				return m_endAt;
			}
		}

		public TournamentStatusType type 
		{
			get 
			{
				return m_type;
			}
		}

		public MultiEventModel option
		{
			get 
			{
				return m_option;
			}
		}
	}

	public class MultiEventModel
	{
		[SerializableField("fileName", "イベント時のボタン画像名")]
		protected string m_fileName;
		
		[SerializableField("startAt", "イベント開始時刻")]
		protected DateTime m_startAt;

		[SerializableField("endAt", "イベント終了時刻")]
		protected DateTime m_endAt;

		public string fileName
		{
			get 
			{
				return m_fileName;
			}
		}

		/// <summary>
		/// Builds a new common sprite from fileName on every read, so nothing is cached here.
		/// </summary>
		public SpriteRepresentation buttonImage
		{
			get 
			{
				return SpriteRepresentation.Common(m_fileName);
			}
		}

		public DateTime startAt
		{
			get 
			{
				return m_startAt;
			}
		}

		public DateTime endAt
		{
			get 
			{
				return m_endAt;
			}
		}
	}

	[Obsolete]
	[EntryPoint("/multi-plays/status", 
		"トーナメントへの参加状況を取得")]
	public class GetTournamentStatus : Api<TournamentStatus>
	{
	}

	/// <summary>
	/// Wraps the status enum so it can be written as the bare enum value and read back from a
	/// string.
	/// </summary>
	public class TournamentStatus : IObjSerializable, IObjDeserializable
	{
		public TournamentStatusType type { get; private set; }

		object IObjSerializable.Serialize(SerializationContext ctx) 
		{
			return type;
		}
		
		void IObjDeserializable.Deserialize(SerializationContext ctx, object o) 
		{
			// The raw value must be a string naming a member (or holding a number); a non-string
			// throws InvalidCastException, and an unknown or mis-cased name makes Enum.Parse
			// throw.
			type = (TournamentStatusType)Enum.Parse(typeof(TournamentStatusType), (string)o);
		}
		
		/// <summary>
		/// Lets a TournamentStatus be used wherever a TournamentStatusType is expected, by
		/// returning its type.
		/// </summary>
		public static implicit operator TournamentStatusType(TournamentStatus status)
		{
			return status.type;
		}

	}

}
