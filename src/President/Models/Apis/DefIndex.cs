/*
 * Requests the definition index and turns the reply's entries map into an AssetIndex that maps
 * each key to an integer version.
 */
using System.Collections.Generic;
using President.Assets;

namespace President.Models.Apis
{
	[Networking.EntryPoint("/defs/index")]
	public class DefIndex : Networking.Api<DefIndex.Response>
	{
		/// <summary>
		/// Stored from the constructor; it carries no post parameter attribute.
		/// </summary>
		private int m_version;

		public DefIndex(int version)
		{
			m_version = version;
		}

		public class Response : IObjDeserializable
		{
			public AssetIndex assetIndex;

			void IObjDeserializable.Deserialize(SerializationContext ctx, object o)
			{
				// Expects a dictionary with an entries key whose value is a dictionary. A missing
				// key makes the indexer throw, and a value of another type leaves entries null.
				var entries = (o as Dictionary<string, object>)["entries"] as Dictionary<string, object>;

				assetIndex = new AssetIndex();

				foreach (var item in entries)
				{
					// Each key gets its entry through CreateOrGet, and then the entry's version is
					// set from the value deserialized as int.
					var entry = assetIndex.CreateOrGet(item.Key);
					entry.version = ObjSerializer.Deserialize<int>(item.Value, ctx);
				}
			}
		}
	}
}
