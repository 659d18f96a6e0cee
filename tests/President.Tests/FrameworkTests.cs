/*
 * Checks that data survives the game's serialization routes end to end. Each fact builds an
 * object, pushes it through serialization and, for a request, through encryption with the default
 * key and IV. It then reads the object back and compares a result it can see. The facts rely on
 * static state, the Def table and the clock provider, which they fill or set before use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;
using President.App;
using President.Models;
using President.Models.Apis;
using President.Models.Defs;
using President.Networking;

namespace President.Tests
{
	// The game's own serialization path: objects to msgpack and back, encrypted as the requester
	// sends them, master data read as DefManager reads it, and polymorphic lists by their tags.
	public class FrameworkTests
	{
		[Fact]
		public void ApiSurvivesSerializeEncryptDecryptAndReadBack()
		{
			var api = new Login("device-1", false);
			var sent = Cipher.EncryptRJ128ByteToString(Cipher.DEFAULT_NETWORKHASH, Cipher.DEFAULT_IV_128, Serializer.Serialize(api));
			var back = Serializer.Deserialize<Login>(Cipher.DecryptRJ128Byte(Cipher.DEFAULT_NETWORKHASH, Cipher.DEFAULT_IV_128, sent));
			var expected = api.GetPostParams();
			var actual = back.GetPostParams();
			// A Login built with these arguments yields three post parameters. The loop then
			// requires each one to come back unchanged after the encrypt and decrypt round trip.
			Assert.Equal(3, expected.Count);
			foreach (var key in expected.Keys)
				Assert.Equal(expected[key], actual[key]);
		}

		[Fact]
		public void DefListFromMsgPackIsFoundThroughItsRef()
		{
			var records = new List<object> {
				new Dictionary<string, object> { { "id", 3 }, { "totalPeople", 120 } },
				new Dictionary<string, object> { { "id", 4 }, { "totalPeople", 300 } },
			};
			// LoadFromMsgPack is private and static, so the test reaches it by reflection. Invoke
			// wraps anything it throws in a TargetInvocationException.
			var load = typeof(DefManager).GetMethod("LoadFromMsgPack", BindingFlags.NonPublic | BindingFlags.Static);
			var list = (List<TeamLevelDef>)load.Invoke(null, new object[] { typeof(List<TeamLevelDef>), MsgPack.Serialize(records) });
			Def<TeamLevelDef>.Load(list);
			// Record 4 was packed with totalPeople 300 and is read through people, so the
			// assertion also covers that key's mapping to the field.
			Assert.Equal(300, new Def<TeamLevelDef>.Ref(4).Value.people);
		}

		[Fact]
		public void ActionListComesBackAsItsSubclasses()
		{
			// actions take their time from the game's clock
			if (TimeProvider.defaultProvider == null)
				new UnityEngine.GameObject("TimeProvider").AddComponent<TimeProvider>();
			// The clock is pinned to one UTC instant so that the actions built next carry the same
			// time on every run.
			TimeProvider.defaultProvider.SetAuthorizedTime(new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc));
			var tree = ObjSerializer.Serialize(new List<PresidentAction> { new CollectTaxAction(), new BuildingDeleteAction() }, null);
			var back = ObjSerializer.Deserialize<List<PresidentAction>>(MsgPack.Deserialize(MsgPack.Serialize(tree)));
			// The tree's first entry must be a map tagged with the collect-tax action name. The
			// checks after it require each element to come back as its own subclass rather than
			// the base type.
			Assert.Equal("BuildingSkill_collectTax", ((Dictionary<string, object>)((List<object>)tree)[0])["action"]);
			Assert.IsType<CollectTaxAction>(back[0]);
			Assert.IsType<BuildingDeleteAction>(back[1]);
		}
	}
}
