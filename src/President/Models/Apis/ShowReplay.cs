/*
 * Describes the replay request. The id given to the constructor is posted under the userAttackId
 * key, and GetDummyResponse builds a canned response from a local JSON file.
 */
using System.IO;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/attack/replay")]
	public class ShowReplay : Api<ReplayLoginModel>
	{
		[PostParam("userAttackId")]
		int m_multiAreaId;

		// ===========================================================

		public ShowReplay(int multiAreaId)
		{
			m_multiAreaId = multiAreaId;
		}

		public object GetDummyResponse ()
		{
			// The relative path resolves against the process working directory, and a missing file
			// makes ReadAllText throw.
			var text = File.ReadAllText("../LoginModels/replay.json");
			var res = Serializer.jsonSerializer.Deserialize<ApiResponse<ReplayLoginModel>>(text, null);
			return res.response;
		}
	}
}
