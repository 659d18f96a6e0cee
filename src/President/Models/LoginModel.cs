/*
 * Abstract base for login payloads, holding the serialized state that every kind of login shares
 * (areas, buildings, happenings, events, attackers, chat, mining and fishing) behind read-only
 * properties. Subclasses must supply self and compatibleVersion; most other game-state properties
 * are virtual with defaults that a subclass overrides when its payload carries that data.
 * DeriveSession turns a finished model into an initialized Session, and Duplicate gives subclasses
 * a separate UserModel built from a given one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;
using President.Tutorial;
using Events = System.Collections.Generic.List<President.Models.EventModel>;

namespace President.Models
{
	public abstract class LoginModel : IHasCompatibleVersion
	{
		[SerializableField ( "areas" )]
		protected Areas m_areas;

		[SerializableField ( "buildings" )]
		protected Buildings m_buildings;

		[SerializableField ( "reservedHappenings" )]
		protected List< HappeningReservedModel > m_reservedHappening;

		[SerializableField ( "happenings" )]
		protected Happenings m_happenings;

		[Optional]
		[SerializableField ( "surprise" )]
		protected SurpriseModel m_surprise = null;

		[SerializableField ( "version", "シーケンス" )]
		protected XorInt m_version;

		[SerializableField ( "happeningMaxNum", "ハプニング同時発生数" )]
		[TemporaryOptional]
		protected XorInt m_happeningMaxNum;
		
		[TemporaryOptional]
		[SerializableField ( "happeningCoefficient", "設置面積からのハプニング上限" )]
		protected XorFloat m_happeningCoefficient;

		[SerializableField ( "hunt" )]
		[Optional]
		protected HuntingModel m_hunt = null;

		[Optional]
		[SerializableField ( "update" )]
		protected string m_updateMessage;

		[Optional]
		[SerializableField ( "events" )]
		protected Events m_events;

		[SerializableField ( "finishedCaptures" )]
		[TemporaryOptional]
		protected List< int > m_finishedCaptures;

		/// <summary>
		/// These optional members start as empty instances, so their getters return a non-null
		/// object on a newly constructed model, unlike m_events.
		/// </summary>
		[SerializableField ( "attackers" )]
		[Optional]
		protected Attackers m_attackers = new Attackers();

		[Optional]
		[SerializableField ( "timeScale" )]
		protected XorFloat m_timeScale = 1;

		[Optional]
		[SerializableField ( "chatMessages" )]
		protected List< ChatMessage > m_chatMessages = new List< ChatMessage >();

		[Optional]
		[SerializableField ( "minings" )]
		protected Minings m_mining = new Minings();
    
		[SerializableField ( "fishings" )]
		[Optional]
		protected Fishings m_fishings = new Fishings();

		[SerializableField ( "disableFb" )]
		[Optional]
		protected DisableFb m_disableFb = new DisableFb();

		/// <summary>
		/// Defaults to self; FriendLoginModel and OfficialCityLoginModel override it to return the
		/// copy stored through SetLoginUser.
		/// </summary>
		public virtual UserModel user { get { return self; } }
		public abstract UserModel self { get; }

		/// <summary>
		/// Each of these defaults builds a new empty object on every read, so changes made to a
		/// returned value are not kept and two reads give different instances; a subclass must
		/// override the property to expose stored data.
		/// </summary>
		public virtual AreaAbilities areaAbilities { get { return new AreaAbilities(); } }
		public virtual List< InviolableArea > inviolableAreas { get { return new List< InviolableArea >(); } }
		public virtual List< UserModel > otherUsers { get { return new List< UserModel >(); } }
		public virtual Buyouts buyouts { get { return new Buyouts(); } }
		public virtual EventPanelDataModel eventPanel { get { return new EventPanelDataModel(); } }
		public virtual List< ChanceEvent > chanceEvents { get { return new List< ChanceEvent >(); } }
		/// <summary>
		/// Defaults to null instead of an empty object, as areaGrowings does, so callers must
		/// handle null unless a subclass overrides it.
		/// </summary>
		public virtual Instructions instructions { get { return null; } }
		public virtual AreaSettingModel areaSetting { get { return new AreaSettingModel(); } }
		public virtual Missions missions { get { return new Missions( true ); } }
		public virtual List< Def< SceneDef >.Ref > scenes { get { return new List< Def< SceneDef >.Ref >(); } }
		public virtual List< GameUIElement.Behaviour > lockUIs { get { return new List< GameUIElement.Behaviour >(); } }
		public virtual bool isMulti { get { return false; } }
		public virtual bool isPseudo { get { return false; } }
		public virtual int notice { get { return 0; } }
		public virtual int newsId { get { return 0; } }
		public virtual MiniMissions miniMissions { get { return new MiniMissions(); } }
		public virtual InsufficientResources insufficients { get { return new InsufficientResources(); } }
		public virtual Teams teams { get { return new Teams(); } }

		public virtual DateTime lastProgressAt { get { return DateTimeUtil.Never; } }

		public Areas areas
		{
			get { return m_areas; }
			// The only serialized member with a setter, letting callers replace the whole Areas
			// object after deserialization.
			set
			{
				m_areas = value;
			}
		}

		public Buildings buildings { get { return m_buildings; } }

		public Attackers attackers { get { return m_attackers; } }

		public List< HappeningReservedModel > reservedHappening { get { return m_reservedHappening; } }

		public Happenings happenings { get { return m_happenings; } }

		public float timeScale { get { return m_timeScale; } }

		public SurpriseModel surprise { get { return m_surprise; } }

		public int version { get { return m_version; } }

		public int happeningMaxNum { get { return m_happeningMaxNum; } }

		public float happeningCoefficient { get { return m_happeningCoefficient; } }

		public HuntingModel hunt { get { return m_hunt; } }

		public string updateMessage { get { return m_updateMessage; } }

		public Events events { get { return m_events; } }

		public List< int > finishedCaptures { get { return m_finishedCaptures; } }

		public virtual List< AreaGrowing > areaGrowings { get { return null; } }

		public List<ChatMessage> chatMessages { get { return m_chatMessages; } }

		public Minings minings { get { return m_mining; } }

		public Fishings fishings { get { return m_fishings; } }

		public DisableFb disableFb { get { return m_disableFb; } }

		public virtual bool finished { get { return false; } }

		public virtual List< Reservation > reservations { get { return new List< Reservation >(); } }

		public abstract int compatibleVersion { get; }
		/// <summary>
		/// Passes this model to the Session constructor and then calls Initialize before returning,
		/// so callers receive a session that has already been through Initialize.
		/// </summary>
		public Session DeriveSession()
		{
			var result = new Session( this );
			result.Initialize();
			return result;
		}


		/// <summary>
		/// Serializes the user with no context and deserializes the result as a new UserModel, so
		/// the returned object is rebuilt from serialized data rather than being the argument
		/// itself.
		/// </summary>
		protected UserModel Duplicate( UserModel user )
		{
			var serial = ObjSerializer.Serialize( user, null );
			return ObjSerializer.Deserialize< UserModel >( serial, ( SerializationContext )null );
		}
	}
}
