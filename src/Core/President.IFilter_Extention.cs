/*
 * Extension methods that forward filter calls on an IFilterable to its filter object. Try variants
 * and the Filterable sequence method skip any type marked with DontFilterAttribute.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using President;

namespace Core{
    static class FilterExtensions{
    	static Logger logger = new Logger( "president.iFilter_Extention" );
		
		public static President.Filter SetFilter( this President.IFilterable filterable, President.FilterLevel filter, string label = "default" )
		{
			return filterable.filter.SetFilter( filter );
		}
		
		public static President.Filter RemoveFilter( this President.IFilterable filterable, President.FilterLevel filter, string label = "default" )
		{
			return filterable.filter.RemoveFilter( filter );
		}
		
		public static void ClearFilter( this President.IFilterable filterable,  string label = "default" )
		{
			filterable.filter.Clear();
		}
		
		
		
		/// <summary>
		/// Returns false without touching the filter when the object's runtime type carries
		/// DontFilterAttribute. The lookup uses the actual type, not the interface.
		/// </summary>
		public static bool TrySetFilter( this President.IFilterable filterable, President.FilterLevel filter, string label = "defalut" )
		{
			if( filterable.GetType().GetAttribute<President.DontFilterAttribute>() == null )
			{
				SetFilter( filterable, filter, label );
				return true;
			}
			return false;
		}
		
		public static bool TryRemoveFilter( this President.IFilterable filterable, President.FilterLevel filter, string label = "defalut" )
		{
			if( filterable.GetType().GetAttribute<President.DontFilterAttribute>() == null )
			{
				RemoveFilter( filterable, filter, label );
				return true;
			}
			return false;
		}
		
		public static President.FilterLevel GetFilterLevel( this President.IFilterable filterable )
		{
			return filterable.filter.isLevel;
		}
		
		/// <summary>
		/// A filter counts as active whenever its level differs from FilterLevel.FREE.
		/// </summary>
		public static bool isFiltering( this President.IFilterable filterable )
		{
			return filterable.filter.isLevel != President.FilterLevel.FREE;
		}
		
		/// <summary>
		/// Delegates to the filter's PermissionLevel. Called with no argument, it checks against
		/// FREE.
		/// </summary>
		public static bool IsPermission( this President.IFilterable filterable, President.FilterLevel checkLevel = President.FilterLevel.FREE )
		{
			return filterable.filter.PermissionLevel(checkLevel);
		}
		
		public static IEnumerable< T > Filterable<T>( this IEnumerable<T> filterables )
		  where T : President.IFilterable
		{
			// Lazy: the attribute lookup runs for each element every time the result is
			// enumerated.
			return filterables.Where( x => x.GetType().GetAttribute<President.DontFilterAttribute>() == null );
		}
    }
}
