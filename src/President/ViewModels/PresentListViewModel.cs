/*
 * Collects present models page by page into one lazily chained sequence and exposes them as row
 * view models, each wired to the OnAccept event for its own present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	public class PresentListViewModel : BasicViewModel
	{
		private System.Collections.Generic.IEnumerable<PresentModel> m_presents;
		public PresentListViewModel(){}
		public event Command OnScrollEnd;
		public event Command OnAcceptAll;
		public event CommandWithArg OnAccept;
		public int count{ get{
			if(m_presents == null){ return 0; }
			// Count enumerates the whole chained sequence on every read.
			return m_presents.Count(); 
		}}
		
		public void AppendPresent( IEnumerable<PresentModel> presents )
		{
			if( m_presents == null )
			{
				m_presents = presents;
			}else{
				m_presents = m_presents.Concat( presents );
			}
			SetDirty();
		}
		
		public void RemovePresent( int id )
		{
			// Every present with the given id is filtered out; the filter is lazy and applies on
			// the next enumeration.
			m_presents = m_presents.Where( x => ( x.id != id ) );
			SetDirty();
		}
		
		public IEnumerable<ViewModel> elements{ get{ 
				// 仕様書の通りならボタンは間に入らない模様
				if( m_presents == null )
				{
					yield break;
				}
				foreach( var p in m_presents )
				{
					yield return new PresentViewModel( p , CreateOnAccept( p ) );
				}
			}}
		
		private Command CreateOnAccept( PresentModel present )
		{
			return () => OnAccept( present );
		}
	}
}
