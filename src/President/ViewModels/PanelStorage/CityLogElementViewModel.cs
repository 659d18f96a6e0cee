/*
 * Presents one city log entry in a list, turning the LogModel's time, message, category and icon
 * into display strings. Times are wrapped in a color tag taken from the model's timeColorTag.
 * Category and icon enums map to sprite names, and OnVisit hands the entry back to the parent
 * CityLogViewModel.
 */
using UnityEngine;

using President.Models;
using Message;


namespace President.ViewModels.PanelStorage
{
	public class CityLogElementViewModel : ViewModel
	{
		public	CityLogViewModel	m_parent;
		public	LogModel			m_model;

		public	CityLogElementViewModel( LogModel model, CityLogViewModel parent )
		{
			this.m_parent = parent;
			this.m_model  = model;
		}

		public	string		time
		{
			get
			{
				System.DateTime		localTime	= m_model.time.ToLocalTime();
				// Builds local time as year.MM.dd HH:mm, with month, day, hour and minute
				// zero-padded to two digits.
				string				t			= localTime.Year.ToString() + "." +
					localTime.Month.ToString("D2") + "." +
					localTime.Day.ToString("D2") + " " +
					localTime.Hour.ToString("D2") + ":" +
					localTime.Minute.ToString("D2");
				return	string.Format( "<color={0}>{1}</color>", m_model.timeColorTag, t );
			}
		}

		public	string		timeBefore
		{
			get
			{
				// Picks the largest unit the age has reached and shows only that component. For
				// example, 90 seconds gives the minutes text with 1, 3 h 20 min gives hours with
				// 3, and 49 h gives days with 2. Ages under a minute show a fixed seconds text
				// with no number.
				System.TimeSpan	ts = TimeProvider.time - m_model.time;
				if ( ts < System.TimeSpan.FromMinutes(1) )
					return	ColoredTime( GameString.GetString( Common_msg.PLAYLOG_SECONDS ) );
				if ( ts < System.TimeSpan.FromHours(1) )
					return	ColoredTime( string.Format( GameString.GetString( Common_msg.PLAYLOG_MINUTES ), ts.Minutes ) );
				if ( ts < System.TimeSpan.FromDays(1) )
					return	ColoredTime( string.Format( GameString.GetString( Common_msg.PLAYLOG_HOURS ), ts.Hours ) );
				return	ColoredTime( string.Format( GameString.GetString( Common_msg.PLAYLOG_DAYS ), ts.Days ) );
			}
		}

		string		ColoredTime( string t )
		{
			return	string.Format( "<color={0}>{1}</color>", m_model.timeColorTag, t );
		}

		public	string		message
		{
			// Turns <br> tags from the stored message into line breaks.
			get{	return	m_model.message.Replace( "<br>", "\n" );	}
		}

		public	string		category
		{
			get
			{
				// Categories not listed map to null, so no category sprite name is given.
				switch ( m_model.category )
				{
				case LogCategory.FRIEND:		return	CreateCategoryIconName( "Friend" );
				case LogCategory.PANIC:			return	CreateCategoryIconName( "Panic" );
				case LogCategory.NEWS:			return	CreateCategoryIconName( "News" );
				case LogCategory.EVENT:			return	CreateCategoryIconName( "Event" );
				case LogCategory.MATCHING:		return	CreateCategoryIconName( "Maching" );
				}
				return	null;
			}
		}

		static string CreateCategoryIconName( string name )
		{
			return	"CB_UI_Text_Log" + name + "_A_001";
		}

		public	string		icon
		{
			get
			{
				// Unlisted icons, including NONE, map to null; hasIcon reports whether the model
				// has an icon.
				switch ( m_model.icon )
				{
				case LogIcon.CAT:			return	CreateIconName( "10" );
				case LogIcon.GOLDMINE:		return	CreateIconName( "11" );
				case LogIcon.CRIME:			return	CreateSignName( "Crime" );
				case LogIcon.FIRE:			return	CreateSignName( "Fire" );
				case LogIcon.PLAGUE:		return	CreateSignName( "Plague" );
				}
				return	null;
			}
		}

		static string CreateIconName( string name )
		{
			return	"CB_UI_Icon_gauge_" + name + "_A_001";
		}

		static string CreateSignName( string name )
		{
			return	"CB_UI_Sign_" + name + "01_A_001";
		}

		public	float		iconScale
		{
			get
			{
				// Gauge icons are drawn at half size and sign icons at 0.36; any other icon keeps
				// scale 1.
				switch ( m_model.icon )
				{
				case LogIcon.CAT:			return	0.5f;
				case LogIcon.GOLDMINE:		return	0.5f;
				case LogIcon.CRIME:			return	0.36f;
				case LogIcon.FIRE:			return	0.36f;
				case LogIcon.PLAGUE:		return	0.36f;
				}
				return	1f;
			}
		}

		public	bool		hasIcon{	get{	return	m_model.icon != LogIcon.NONE;	}}
		public	bool		isVisitor{	get{	return	m_model.user != null;	}}
		public	void		OnVisit()
		{
			// The parent receives the log model itself, not this view model.
			m_parent.OnVisit( m_model );
		}
	}
}
