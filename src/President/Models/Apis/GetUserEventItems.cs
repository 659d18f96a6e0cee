/*
 * A parameterless request whose response wraps a list of ItemModel under the eventItems key,
 * exposed read-only through a property.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Networking;

namespace President.Models.Apis 
{
	[EntryPoint("/users/event-items")]
	public class GetUserEventItems : Api<EventItemResponseModel>
	{

	}
	
    public class EventItemResponseModel 
    {
        [SerializableField("eventItems")]
        protected List<ItemModel> m_eventItems;
        public List<ItemModel> eventItems { get { return m_eventItems; } }
    } 
} 
