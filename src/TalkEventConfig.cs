/*
 * Serializable data containers for scripted talk events. TalkEventConfig holds lists of animation
 * settings by kind, each sharing its timing and iTween ease fields through AnimationBase.
 * TalkEventParam holds a header of characters and an ordered list of events. Localized strings are
 * kept in five-slot arrays indexed by language, and getters read the slot for GameString's current
 * language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using President.Models;

public class TalkEventConfig : DataClassBase
{
	[SerializeField] private List< Move >		m_MoveList		= new List< Move >();
	[SerializeField] private List< Talk >		m_TalkList		= new List< Talk >();
	[SerializeField] private List< Scale >		m_ScaleList		= new List< Scale >();
	[SerializeField] private List< Vibrate >	m_VibrateList	= new List< Vibrate >();
	[SerializeField] private List< Fade >		m_FadeList		= new List< Fade >();

	public List< Move > MoveList
	{
		get{ return m_MoveList; }
		set{ m_MoveList = value; }
	}
	public List< Talk > TalkList
	{
		get{ return m_TalkList; }
		set{ m_TalkList = value; }
	}
	public List< Scale > ScaleList
	{
		get{ return m_ScaleList; }
		set{ m_ScaleList = value; }
	}
	public List< Vibrate > VibrateList
	{
		get{ return m_VibrateList; }
		set{ m_VibrateList = value; }
	}
	public List< Fade > FadeList
	{
		get{ return m_FadeList; }
		set{ m_FadeList = value; }
	}

	
	/// <summary>
	/// Shared tween settings: id, scalar start and end, delay, duration and iTween ease type.
	/// Subclasses add only what their kind needs, such as Move's 2D start and end points.
	/// </summary>
	public class AnimationBase
	{
		[SerializeField] private int m_Id;
		[SerializeField] private float m_Start;
		[SerializeField] private float m_End;
		[SerializeField] private float m_Delay;
		[SerializeField] private float m_Time;
		[SerializeField] private iTween.EaseType m_EaseType;

		public int Id
		{
			get{ return m_Id; }
			set{ m_Id = value; }
		}
		public float Start
		{
			get{ return m_Start; }
			set{ m_Start = value; }
		}
		public float End
		{
			get{ return m_End; }
			set{ m_End = value; }
		}
		public float Delay
		{
			get{ return m_Delay; }
			set{ m_Delay = value; }
		}
		public float Time
		{
			get{ return m_Time; }
			set{ m_Time = value; }
		}
		public iTween.EaseType EaseType
		{
			get{ return m_EaseType; }
			set{ m_EaseType = value; }
		}
	}
	
	[System.Serializable]
	public class Move : AnimationBase
	{
		[SerializeField] private float m_StartX;
		[SerializeField] private float m_StartY;
		[SerializeField] private float m_EndX;
		[SerializeField] private float m_EndY;

		public float StartX
		{
			get{ return m_StartX; }
			set{ m_StartX = value; }
		}
		public float StartY
		{
			get{ return m_StartY; }
			set{ m_StartY = value; }
		}
		public float EndX
		{
			get{ return m_EndX; }
			set{ m_EndX = value; }
		}
		public float EndY
		{
			get{ return m_EndY; }
			set{ m_EndY = value; }
		}
	}
	
	[System.Serializable]
	public class Talk : AnimationBase
	{
		[SerializeField] private float m_Speed;

		public float Speed
		{
			get{ return m_Speed; }
			set{ m_Speed = value; }
		}
	}
	
	/// <summary>
	/// Scale and Fade add no fields and rely on the base start and end values.
	/// </summary>
	[System.Serializable]
	public class Scale : AnimationBase
	{
	}
	
	[System.Serializable]
	public class Vibrate : AnimationBase
	{
		/// <summary>
		/// Stored as an int rather than a bool.
		/// </summary>
		[SerializeField] private int m_IsVertical;
		[SerializeField] private float m_Range;
		
		public int IsVertical
		{
			get{ return m_IsVertical; }
			set{ m_IsVertical = value; }
		}
		public float Range
		{
			get{ return m_Range; }
			set{ m_Range = value; }
		}
	}
	
	[System.Serializable]
	public class Fade : AnimationBase
	{
		
	}
}

/// <summary>
/// Talk script data: a header describing the characters, and the event list in order.
/// </summary>
public class TalkEventParam : DataClassBase
{
	[SerializeField] private TalkHeader m_Header = new TalkHeader();
	[SerializeField] private List< TalkEvent > m_EventArray = new List< TalkEvent >();
	
	public TalkHeader Header
	{
		get{ return m_Header; }
		set{ m_Header = value; }
	}
	public List< TalkEvent > EventArray
	{
		get{ return m_EventArray; }
		set{ m_EventArray = value; }
	}
	
	[System.Serializable]
	public class TalkHeader
	{
		[SerializeField] private List< CharacterInfo > m_Characters	  = new List< CharacterInfo >();
		
		public List< CharacterInfo > Characters
		{
			get{ return m_Characters; }
			set{ m_Characters = value; }
		}
		

		[System.Serializable]
		public class CharacterInfo
		{
			[SerializeField] private string m_TexturePath;
			/// <summary>
			/// Holds one slot per language value. SetString writes the slot for lang, and a
			/// language value of 5 or more throws IndexOutOfRangeException.
			/// </summary>
			[SerializeField] private string[] m_Name				 = new string[ 5 ];

			public void SetString( MessageData.LANGUAGE lang, string name )
			{
				m_Name[ (int)lang ] = name;
			}

			public string Name
			{
				// Returns the slot for the current language, which is null if that language was
				// never set.
				get{ return m_Name[ (int)Singleton< GameString >.GetInstance().GetLanguage() ]; }
			}

			public string TexturePath
			{
				get{ return m_TexturePath; }
				set{ m_TexturePath = value; }
			}
		}
	}
	
	/// <summary>
	/// A single step of the script: its action type, an int parameter, an int wait flag, a position
	/// and its talk data.
	/// </summary>
	[System.Serializable]
	public class TalkEvent
	{
		[SerializeField] private int m_Param;
		[SerializeField] private int m_IsWait;
		[SerializeField] private POSITION m_Position;
		[SerializeField] private ACTION m_ActionType    = ACTION.TALK;
		[SerializeField] private TalkParam m_TalkParam  = new TalkParam();
		
		public ACTION ActionType
		{
			get{ return m_ActionType; }
			set{ m_ActionType = value; }
		}
		public int Param
		{
			get{ return m_Param; }
			set{ m_Param = value; }
		}
		public int IsWait
		{
			get{ return m_IsWait; }
			set{ m_IsWait = value; }
		}
		public POSITION Position
		{
			get{ return m_Position; }
			set{ m_Position = value; }
		}	

		public TalkParam Talk
		{
			get{ return m_TalkParam; }
			set{ m_TalkParam = value; }
		}
		
		/// <summary>
		/// Distinct from TalkHeader.CharacterInfo: this one holds only a character id, with -1
		/// meaning none assigned.
		/// </summary>
		[System.Serializable]
		public class CharacterInfo
		{
			private const int ERROR_CHARCTER_ID = -1;
			[SerializeField] private int m_Character_Id = ERROR_CHARCTER_ID;
			
			public int CharacterId
			{
				get{ return m_Character_Id; }
				set{ m_Character_Id = value; }
			}
		}
		
		[System.Serializable]
		public class TalkParam
		{
			public const int ERROR_ID = -1;
			
			[SerializeField] private CharacterInfo m_Character		 = new CharacterInfo();
			/// <summary>
			/// Starts at ERROR_ID (-1) until a talking character is assigned.
			/// </summary>
			[SerializeField] private int m_TalkingCharacterId		 = ERROR_ID;
			[SerializeField] private string[] m_Mesasge				 = new string[ 5 ];
			
			/// <summary>
			/// Has no setter. Callers change the returned object in place.
			/// </summary>
			public CharacterInfo Character
			{
				get{ return m_Character; }
			}
			public int TalkingCharacterId
			{
				get{ return m_TalkingCharacterId; }
				set{ m_TalkingCharacterId = value; }
			}
			public void SetMessage( MessageData.LANGUAGE lang, string message )
			{
				m_Mesasge[ (int)lang ] = message;
			}

			public string Message
			{
				// Replaces literal "<BR>" markers with newlines, so "Hi<BR>there" shows on two
				// lines. If the current language's slot was never set, Replace is called on null
				// and throws.
				get{ return m_Mesasge[ (int)Singleton< GameString >.GetInstance().GetLanguage() ].Replace( "<BR>", "\n" ); }
			}
		}
	}
}
