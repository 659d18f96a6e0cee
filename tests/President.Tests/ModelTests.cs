using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using President.Models;
using President.Models.Defs;

// the tests share the game's statics (the clock, Session.current), so they run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace President.Tests
{
	// The rules the city's jobs rest on, run through the game's own models and actions on a session
	// made as the login path makes it (a SingleLoginModel read from the server's reply, then DeriveSession),
	// with the smallest master data: a shop (coin 300 an hour at level 1, 600 at level 2) beside a road.
	public class ModelTests : IDisposable
	{
		static readonly DateTime T0 = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		static readonly Dictionary<string, object> Color = D("r", 255, "g", 255, "b", 255, "a", 255);

		static Dictionary<string, object> D(params object[] kv)
		{
			var d = new Dictionary<string, object>();
			for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
			return d;
		}

		static List<object> L(params object[] items) { return items.ToList(); }

		static long At(int minutes) { return (long)(T0.AddMinutes(minutes) - DateTime.UnixEpoch).TotalSeconds; }

		// as DefManager reads a master: the records through ObjSerializer into the Def's list
		static void Load<T>(params Dictionary<string, object>[] records) where T : Def<T>
		{
			Def<T>.Load(ObjSerializer.Deserialize<List<T>>(records.Cast<object>().ToList()));
		}

		internal static void Clock(int minutes)
		{
			TimeProvider.authorizedProvider.SetAuthorizedTime(T0.AddMinutes(minutes));
		}

		static Dictionary<string, object> BuildingType(int id, bool road)
		{
			return D("id", id, "name", "", "viewColor", Color, "effectColor", Color, "isRoad", road, "isWater", false, "isBridge", false, "isObject", false,
				"isHead", false, "isBranch", false, "moveable", true, "sellable", true, "storable", true, "continuable", road, "isPrevention", false, "isPark", false, "isPublic", false);
		}

		static Dictionary<string, object> Building(int id, string file)
		{
			return D("id", id, "name", "", "description", "", "themeId", 1, "buildingTypeId", id, "shapeX", 1, "shapeY", 1, "cost", 1, "stockCost", 0,
				"isSpecial", false, "canMulti", false, "soundName", "", "fileName", file, "passiveSkills", L());
		}

		// a level of a building: the coin it holds after an hour, and the coin a level-up to it takes (in level x 5 minutes)
		static Dictionary<string, object> Param(int id, int building, int level, int maxCoin, int levelUpCoin)
		{
			return D("id", id, "buildingId", building, "level", level, "effectRangeX", 0, "effectRangeY", 0, "electricity", 0, "water", 0, "needElectricity", 0, "needWater", 0,
				"peopleCapacity", 0, "people", 0, "increaseTime", 3600, "maxCoin", maxCoin, "saleCoin", 1, "buyoutTime", 600, "buyoutCoin", 1, "productItemNum", 0,
				"levelUpTime", level * 300, "levelUpCoin", levelUpCoin, "repairCoin", 1, "levelUpPoint", 0, "height", 1, "levelUpItems", L());
		}

		internal static Session Login(List<object> reservedHappenings = null, List<object> missions = null)
		{
			if (ActionSender.Instance == null)
			{
				// the managers of the "main" and "game" scenes that a session reaches
				new UnityEngine.GameObject("ActionSender").AddComponent<ActionSender>();
				new UnityEngine.GameObject("MultiPlayManager").AddComponent<President.Networking.MultiPlayManager>();
				new UnityEngine.GameObject("ApiRequester").AddComponent<President.Networking.ApiRequester>();
				new UnityEngine.GameObject("EventPanelEffectController").AddComponent<President.Grid.EventPanelEffectController>();
			}
			// a clock of its own (another test's scene may have left one with its login's time scale)
			new UnityEngine.GameObject("TimeProvider").AddComponent<TimeProvider>();
			Clock(0);
			// only this town's masters: what another test loaded goes
			foreach (var e in President.App.DefTypes.GetRemoteMasters())
				typeof(Def<>).MakeGenericType(e.type).GetMethod("Unload").Invoke(null, null);
			Load<VipLevelDef>(D("id", 1, "minPoint", 0));
			Load<LevelDef>(D("id", 1, "totalPeople", 0, "mobCount", 0, "missionId", 0, "message", "", "voiceFileName", "", "faceAnimationFileName", "", "bodyAnimationFileName", ""));
			Load<ThemeDef>(D("id", 1));
			// the constants: the fire fails only once scene 1 (no longer pending for the user) is done
			var constants = D("id", 1, "happeningFailedLock", 1, "defaultColor", Color, "singleOnlyCategoryGroupIds", L(), "ignoreBadgeCategoryGroupId", L(),
				"pickupCategorySpriteName", "", "storeLandName", "", "crimeCompleteTitle", "", "fireCompleteTitle", "", "virusCompleteTitle", "");
			foreach (var key in ("peopleSpeedMinPeople peopleSpeedMaxPeople peopleSpeedMinTime peopleSpeedMaxTime supportBias troubleInterval coinToGoldRate diseaseMaxCount waterwayDecorator friendAssistBoostCoinRate maxItemCount happeningTriggerLevelId " +
				"resourceDistanceCoefficient priorityStoreLand priorityStoreBuilding buyoutEffectRate buyoutLeftRate buyoutInsufficientCoinRate newlistCategoryGroupId " +
				"gachaCategoryGroupId balanceBusinessTimeBase happeningDuration updatePeopleUnit wsPingFrequency rescueInterval friendSupportDamage").Split(' '))
				constants[key] = 0;
			Load<ConstantsDef>(constants);
			Load<SceneDef>(D("id", 1));
			Load<AreaDef>(D("id", 1, "name", "", "levelId", 1, "point", 0, "x", 0, "y", 0, "initialSize", D("x", 0, "y", 0, "width", 2, "height", 1),
				"maxSize", D("x", 0, "y", 0, "width", 2, "height", 1), "fileName", ""));
			Load<FieldTypeDef>(D("id", 1, "name", "land", "isWater", false, "icon", ""));
			Load<AreaFieldTypeDef>(D("id", 1, "areaId", 1, "tileData", L(L(1), L(1))));
			Load<BuildingTypeDef>(BuildingType(1, true), BuildingType(3, false));
			Load<BuildingDef>(Building(1, "V_rd_1111_A_D_N"), Building(3, "B_cm_shop01_A_D_N"));
			Load<BuildingParameterDef>(Param(1, 1, 1, 0, 0), Param(10, 3, 1, 300, 50), Param(11, 3, 2, 600, 200));
			// a fire on shops: 60 hp, put out at 1 hp a second
			Load<HappeningDef>(D("id", 1, "type", "FIRE", "badStatusMsg", 0, "warningMsg", 0, "rescuingMsg", 0, "color", Color, "transmitEffect", false, "resolveSpeed", 1));
			Load<HappeningParamDef>(D("id", 1, "happeningId", 1, "duration", 3600, "hitPoint", 60, "moveCost", 0));
			Load<HappeningTargetDef>(D("id", 1, "happeningId", 1, "buildingTypeId", 3));
			// a mission: hold 1100 coins, for 100 more
			Load<MissionDef>(D("id", 1, "dayType", 0, "name", "", "description", "", "completeDescription", "", "fileName", "",
				"triggerCompletes", L(D("type", "COIN", "id", 1, "value", 1100)), "rewards", L(D("type", "COIN", "value", 100))));

			var login = ObjSerializer.Deserialize<SingleLoginModel>(D(
				"areas", L(D("hash", "a1", "areaId", 1, "people", 0)),
				"buildings", L(D("hash", "road", "userId", 7, "buildingId", 1, "level", 1, "x", 1, "y", 0, "rotation", false, "completedAt", At(-60), "collectedAt", At(0)),
					D("hash", "shop", "userId", 7, "buildingId", 3, "level", 1, "x", 0, "y", 0, "rotation", false, "completedAt", At(-60), "collectedAt", At(0))),
				"reservedHappenings", reservedHappenings ?? L(), "happenings", L(),
				"version", 0, "happeningMaxNum", 1, "happeningCoefficient", 1, "finishedCaptures", L(),
				"user", D("id", 7, "name", "mayor", "levelId", 1, "gold", 0, "coin", 1000, "point", 0, "currentArea", "a1",
					"birth", D("isSetBirthday", false, "isSetConfirmMessage", false, "canPurchase", false, "canMessage", false, "isOnlyTemplate", true),
					"rating", D("id", 1, "point", 0)),
				"notice", 0, "setting", D("inviteCode", "", "enablePush", false, "enablePushPvp", false, "enableStopper", false, "enableSecurity", false,
					"language", "en", "isAdvancedUser", false, "accountType", 0, "enableInAppNotification", false),
				"missions", missions ?? L(), "scenes", L(), "locks", L(), "newsId", 0, "totalPlayDayCount", 1));
			var session = login.DeriveSession();
			// what Main.Setup hooks: an action that fails is reported here
			session.executor.OnError += e => throw new Exception(e.ToString());
			return session;
		}

		// the actions sent stay unsent, as on a reboot
		public void Dispose() { ActionSender.Instance.DiscardAll(); }

		static BuildingModel Shop(Session session) { return session.buildings.GetByHash("shop"); }

		// The session's calculator takes what is due by now, as Main.Setup does after login.
		static void Calculate(Session session)
		{
			using (var calc = session.Calculation())
				while (calc.MoveNext()) { }
		}

		// a building's coin grows with the time since it was collected, up to its hour's worth
		[Fact]
		public void ShopFillsWithCoinOverItsHourAndCollectingMovesItToTheUser()
		{
			var session = Login();
			var user = session.self;
			var shop = Shop(session);
			Clock(30);
			Assert.Equal(150, shop.GetCollectableCoins(user));
			user.Execute(new CollectAction(shop));
			Assert.Equal(1150, user.coin);
			Assert.Equal(0, shop.GetCollectableCoins(user));
			Clock(30 + 120);
			Assert.Equal(300, shop.GetCollectableCoins(user));
		}

		// as BuildingLevelUpState starts it: the next level's price and time; the grid finishes it once completable
		[Fact]
		public void LevelUpTakesTheNextLevelsPriceAndRaisesTheLevelWhenItsTimeIsUp()
		{
			var session = Login();
			var user = session.self;
			var shop = Shop(session);
			var next = BuildingParameterDef.GetNext(shop.buildingParam);
			user.Execute(new StartLevelUpBuildingAction(user, next.levelUpPrice, shop, next));
			Assert.Equal(800, user.coin);
			Clock(5);
			Assert.False(shop.isPromotionCompletable);
			Clock(10);
			Assert.True(shop.isPromotionCompletable);
			user.Execute(new FinishLevelUpBuildingAction(shop));
			Assert.Equal(2, shop.buildingParam.level);
			Assert.False(shop.toBePromoted);
			Clock(70);
			Assert.Equal(600, shop.GetCollectableCoins(user));
		}

		// a happening the server reserved starts at its time; the grid completes it once its hp is gone
		[Fact]
		public void ReservedFireBreaksOutAtItsTimeAndIsPutOutForItsReward()
		{
			var session = Login(reservedHappenings: L(D("userHappeningId", 5, "happeningParamId", 1, "startedAt", At(10), "randSeed", 1,
				"rewards", L(D("type", "COIN", "value", 70)))));
			var user = session.self;
			var shop = Shop(session);
			Clock(5);
			Calculate(session);
			Assert.False(shop.hasHappening);
			Clock(10);
			Calculate(session);
			Assert.True(shop.hasHappening);
			Assert.False(shop.happening.isCompletable);
			Clock(11);
			Assert.True(shop.happening.isCompletable);
			user.Execute(new CompleteHappeningAction(shop));
			Assert.False(shop.hasHappening);
			Assert.Equal(1070, user.coin);
		}

		// a fire nobody puts out (the city left, so no view completes it) fails once its duration is up: no reward,
		// the building keeps the fire's lasting mark
		[Fact]
		public void FireLeftToBurnFailsWhenItsDurationIsUp()
		{
			var session = Login(reservedHappenings: L(D("userHappeningId", 5, "happeningParamId", 1, "startedAt", At(10), "randSeed", 1,
				"rewards", L(D("type", "COIN", "value", 70)))));
			var user = session.self;
			var shop = Shop(session);
			Clock(10);
			Calculate(session);
			Assert.True(shop.hasHappening);
			Clock(10 + 3600);
			Calculate(session);
			Assert.False(shop.hasHappening);
			Assert.Equal(1000, user.coin);
			Assert.Contains(shop.abilities, a => a is FireBuildingAbilityModel);
		}

		[Fact]
		public void MissionIsClearedWhenItsConditionHoldsAndFinishingGivesItsReward()
		{
			var session = Login(missions: L(D("hash", "m1", "missionId", 1, "startedAt", At(0), "progresses", L())));
			var user = session.self;
			var mission = user.missions.First();
			Assert.False(mission.isReadyForFinish);
			Clock(30);
			user.Execute(new CollectAction(Shop(session)));
			// the mission panel offers the reward once it is ready, and finishing sends it (MissionState.OnMissionClear)
			Assert.True(mission.isReadyForFinish);
			user.Execute(new FinishMissionAction(mission));
			Assert.Equal(MissionModel.Status.COMPLETED, mission.state);
			Assert.Equal(1250, user.coin);
		}
	}
}
