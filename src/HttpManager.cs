/*
 * Builds typed API request objects from the game's session and model data, sends each one, and
 * adapts the response callbacks to what the calling screen expects. HttpManagerStart picks the
 * entry path. A device with a saved token goes through Login. Otherwise CreateUserData runs, and
 * its success saves the token and key to the player prefs, so the next start goes through Login.
 * Requests go out either through Request or through RequestWithRetry. Their callbacks take one of
 * three shapes: the raw (Error, model) pair, a null model on error, or the HandleError wrapper,
 * which hands failures to Main and calls the caller's callback only on success.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;

using Application = UnityEngine.Application;
using Models = President.Models;
using President;
using President.App;
using President.Models;
using President.Models.Apis;
using President.Models.Defs;
using President.Networking;
using Def = President.Def<President.Models.Defs.AreaDef>;

public class HttpManager : Singleton<HttpManager>
{
    //多重ログイン防止
    public bool isWorking
    {
        get
        {
            // Reports the busy flag of the shared ApiRequester. This class keeps no flag of its
            // own, so it matches whatever request that singleton is handling.
            return ApiRequester.Instance.isWorking;
        }
    }

    /// <summary>
    /// Returns the created Api so the caller can pass it back as previousApi on a later start; the
    /// new request copies its token through InheritTokenFrom. companyId and recommendId matter only
    /// on the account-creation path, and isFirstLogin only on the login path.
    /// </summary>
    public Api HttpManagerStart(Action<Error, SingleLoginModel> callback, Api previousApi, bool isFirstLogin, int companyId = 0, int recommendId = 0, bool waitSignal = false)
    {
        // An empty or null stored token means no account has been saved on this device yet.
        // Example: on a fresh install the token is empty, so CreateUserData runs; after it
        // succeeds, StoreAuthInfo has saved a token, and the next call takes the Login branch.
        if (!string.IsNullOrEmpty(SingletonBehaviour<Main>.Instance.playerPrefsModel.token))
        {
            // Outside release builds, this logs only whether a cookie is present, never its value.
            if (!Property.release)
                Debug.Log("Cookie : " + (Singleton<CookieManager>.Current.Cookie != null ? "(set)" : "(none)"));
            return Login(callback, previousApi, isFirstLogin, waitSignal);
        }
        else
        {
            return CreateUserData(callback, previousApi, companyId, recommendId, waitSignal);
        }
    }

    /// <summary>
    /// The returned value is computed only from Unity's reachability status. Example: WiFi or
    /// carrier data gives true, NotReachable gives false. Each call also restarts the test
    /// coroutine.
    /// </summary>
    public bool IsNetwork()
    {
        Debug.Log("NetWorkHealth:" + Application.internetReachability);    //接続しているのはWIFIか4G回線かを取得
        bool isNet = (Application.internetReachability != NetworkReachability.NotReachable);  //ネットワークにアクセスできるか
        // The previous routine is stopped before a new one starts, so repeated calls leave at most
        // one instance of test running on this object.
        if (testRoutine != null)
            StopCoroutine(testRoutine);
        testRoutine = StartCoroutine(test());

        return isNet;
    }

    Coroutine testRoutine;

    /// <summary>
    /// Loops with no exit, yielding a plain value each pass. It runs until StopCoroutine is called
    /// on it or this object stops running coroutines.
    /// </summary>
    IEnumerator test()
    {
        while (true)
        {
            yield return 10;
        }
    }
    

    /// <summary>
    /// Sends the device's unique id and install referrer, along with the company and recommendation
    /// ids, to create a new user.
    /// </summary>
    Api CreateUserData(Action<Error, SingleLoginModel> callback, Api previousApi, int companyId, int recommendId, bool waitSignal)
    {
        var uuid = NetworkNative.getUniqueDeviceId();
        var attr = NetworkNative.getInstallReferrer();

        var createUser = new CreateUser(uuid, attr, companyId, recommendId);
        createUser.SetWaitSignal(waitSignal);

        // The response type is UserCreateResponse, and the request also receives the raw web
        // response (www) so the token can be read from its headers.
        createUser.InheritTokenFrom(previousApi).RequestWithRetry<UserCreateResponse>((e, login, www) =>
            {
                if (! e.hasError) {
                    // The token comes from a response header and the key comes from the response
                    // body. Both are stored before the caller's callback runs, so that callback
                    // already sees a saved session.
                    StoreAuthInfo(www.responseHeaders["X-BRAROVIK-BCITY-TOKEN"], login.key);

					var js = SingletonBehaviour<Main>.Instance.playerPrefsModel;
					// Reads the region back from the player prefs after the save and copies it to
					// ApiRequester's cityRegion.
					SingletonBehaviour<ApiRequester>.Instance.cityRegion =  js.region;
			    }
                // Runs whether the request failed or succeeded; the caller has to check e.hasError
                // itself.
                callback(e, login);
            });
        
        return createUser;
    }

    //★public
    public void StoreAuthInfo(string token, string key)
    {
        // Overwrites both credentials together and then calls Save. A later HttpManagerStart reads
        // this token to choose between logging in and creating a user.
        var prefs = SingletonBehaviour<Main>.Instance.playerPrefsModel;
        prefs.token = token;
        prefs.key = key;
        prefs.Save();
    }
    
    //★public
    public Api Login(Action<Error, SingleLoginModel> callback, Api previousApi, bool isFirstLogin, bool waitSignal)
    {
        // Logs in with the same device id that account creation sent, plus the first-login flag.
        // Unlike CreateUserData, it stores nothing from the response.
        var uuid = NetworkNative.getUniqueDeviceId();
        var login = new Login(uuid, isFirstLogin);
        login.SetWaitSignal(waitSignal);

        // Passes the error and the model straight through, so every failure check is left to the
        // caller.
        login.InheritTokenFrom(previousApi).RequestWithRetry<SingleLoginModel>((e, login_model) =>
            {
                callback(e, login_model);
            });

        return login;
    }
	/// <summary>
	/// Returns the request's YieldInstruction, so a coroutine can wait for the bonus response
	/// before it continues.
	/// </summary>
	public YieldInstruction LoginBonus( Action<Error, LoginBonusModel> callback )
	{
		var loginBonus = new LoginBonus();
		return loginBonus.RequestWithRetry<LoginBonusModel>( ( e, loginBonus_model ) =>
			{
				callback( e, loginBonus_model );
			}
		);
	}
    //友達の情報を取得するネットワーク処理
    public YieldInstruction ShowUser(Action<Error, FriendLoginModel> callback, int showUserId, int showAreaId)
    {
        // Sets the user to view and the area to visit as fields on the request object, not through
        // constructor arguments.
        var userShow = new ShowFriend();
        userShow.userId = showUserId; 
        userShow.visitAreaId = showAreaId;

        return userShow.RequestWithRetry<FriendLoginModel>((e, usershow) =>
            {
                
                callback(e, usershow);
            });
    }

    /// <summary>
    /// Same pattern as ShowUser, but only the user id is sent; no area is chosen here.
    /// </summary>
    public YieldInstruction ShowRivalUser(Action<Error, RivalCityLoginModel> callback, int showUserId)
    {
        var userShow = new ShowRivalCity();
        userShow.userId = showUserId;

        return userShow.RequestWithRetry<RivalCityLoginModel>((e, usershow) =>
            {
                callback(e, usershow);
            });
    }
    
    public YieldInstruction ShowOfficialUser(Action<Error, OfficialCityLoginModel> callback, int showUserId)
    {
        var userShow = new ShowOfficialCity();
        userShow.userId = showUserId;
        
        return userShow.RequestWithRetry<OfficialCityLoginModel>((e, usershow) =>
            {
                callback(e, usershow);
            });
    }
    
    /// <summary>
    /// Sends the player's current gold along with the multi-area id when joining.
    /// </summary>
    public YieldInstruction JoinMultiArea(Action<Error, MultiLoginModel> callback, int multiAreaId, UserModel user)
    {

        return new Models.Apis.MultiPlay.Start(multiAreaId, user.gold).RequestWithRetry<MultiLoginModel>((e, login) =>
            {
                callback(e, login);
            });
    }

    /// <summary>
    /// On error the callback receives null and the Error details are dropped, so callers must
    /// null-check the model. The same rule holds for JoinRoom, GetRoom, GetRoomList and
    /// LeaveMultiArea.
    /// </summary>
    public YieldInstruction CreateRoom(Action<MultiAreaModel> callback, int areaId)
    {
        var createMultiAreaApi = new CreateMultiArea(areaId);
        return createMultiAreaApi.Request((e, login) =>
                {
                    callback(e.hasError ? null : login);
                });
    }

    public YieldInstruction JoinRoom(Action<MultiAreaModel> callback, int multiAreaId)
    {
        var getMultiAreaApi = new CreateMultiAreaUser(multiAreaId);
        return getMultiAreaApi.Request((e, login) =>
                {
                    callback(e.hasError ? null : login);
                });
    }

    public YieldInstruction GetRoom(Action<MultiAreaModel> callback, int multiAreaId)
    {
        var getMultiAreaApi = new GetMultiArea();
        return getMultiAreaApi.Request((e, login) =>
                {
                    callback(e.hasError ? null : login);
                });
    }

    public YieldInstruction GetRoomList(Action<MultiAreaListModel> callback)
    {
        var getMultiAreaListApi = new GetMultiAreaList();
        return getMultiAreaListApi.Request((e, login) =>
                {
                    callback(e.hasError ? null : login);
                });
    }

    public YieldInstruction LeaveMultiArea(Action<Models.Apis.LeaveUserModel> callback)
    {
        var getMultiAreaApi = new LeaveMultiArea();
        return getMultiAreaApi.Request((e, login) =>
                {
                    callback(e.hasError ? null : login);
                });
    }

// APIからアクションを生成する処理(再)
    public ExecuteActionBase GenSendAction(ActionListModel action, int multiAreaId)
    {
        // The order of the checks decides the request class, and the first matching branch wins.
        // Example: a session that is multi and not pseudo gets ExecuteMultiAction even if it is
        // also a rival-city session.
        ExecuteActionBase execAction = null;

        // マルチならサーバーに処理を送り、成功すれば画面に反映
        if (Session.current.isMulti && ! Session.current.isPseudo)
        {
            // A multi session that is also pseudo does not stop here; it falls through to the
            // rival-city, friend-view and online checks below.
            execAction = new Models.Apis.ExecuteMultiAction(multiAreaId, action);
        }
        else if (Session.current.isRivalCity)
        {
            // In a rival city, a pseudo session runs the action as a normal action, and a real
            // visit sends it as an attacker action.
            if (Session.current.isPseudo)
            {
                // Normal action.
                execAction = new ExecuteAction(action);
            }
            else
            {
                execAction = new ExecuteAttackerAction(action);
            }
        }
        else if (Session.current.isFriendView)
        {
            // While viewing a friend's city, only actions whose owner type is SELF go out as
            // social actions; every other owner type runs as a normal action.
            if (action.ownerUserType == PresidentAction.OwnerUserType.SELF)
            {
                execAction = new Models.Apis.ExecuteSocialAction(action);
            }
            else
            {
                // Normal action.
                execAction = new ExecuteAction(action);
            }
        }
        else if (Session.current.isOnlineSelf && MultiPlayManager.Instance.isReady)
        {
            // On the player's own online city, actions go out as social actions only once
            // MultiPlayManager reports it is ready; before that they fall to the normal branch.
            execAction = new Models.Apis.ExecuteSocialAction(action);
        }
        else
        {
            // Normal action.
            execAction = new ExecuteAction(action);
        }

        return execAction;
    }



// プレゼント受信画面に必要
    public YieldInstruction PresentList(int loadOffset, int loadLimit, Action<Error, List<PresentModel>> callback)
    {
        // Offset and limit are passed through unchecked for paging. The raw callback is handed
        // over directly, so the presents screen deals with errors itself.
        var present = new Models.Apis.PresentList();
        present.offset = loadOffset;
        present.limit = loadLimit;
        return present.Request(callback);
    }

    public YieldInstruction AcceptPresent(int userPresentId, Action<AcceptModel> callback)
    {
        var accept = new AcceptPresent(userPresentId);
        // With HandleError, a failed accept never reaches the callback; Main's warning or error
        // handler deals with it instead.
        return accept.Request(HandleError<AcceptModel>(callback));
    }
    
    // Present受け取り 一括
    public YieldInstruction AcceptAllPresent(Action<AcceptModel> callback)
    {
        var accept = new AcceptAllPresent();
        return accept.Request(HandleError<AcceptModel>(callback));
    }
    // Friends list
    public YieldInstruction FriendUserList(Action<FriendUserModel> callback)
    {
        var friends = new FriendUserList();
        return friends.Request(HandleError<FriendUserModel>(callback));
    }

    // ユーザ情報 polling用
    public YieldInstruction GetUserInfo(List<int> userIds, Action<UserMinListModel> callback)
    {
        // Sends the list of user ids for the polling lookup and returns minimal user entries for
        // them.
        var getUserInfo = new GetUserInfo(userIds);
        return getUserInfo.Request(HandleError<UserMinListModel>(callback));
    }
    
    // Follows list
    public YieldInstruction FollowUserList(int loadOffset, int loadLimit, Action<UserMinListModel> callback)
    {
        var follow = new FollowUserList();
        // The follow, follower and F4F lists all page through offset and limit, set as fields on
        // the request before it is sent.
        follow.offset = loadOffset;
        follow.limit = loadLimit;
        return follow.Request(HandleError<UserMinListModel>(callback));
    }

    // Followers list
    public YieldInstruction FollowerUserList(int loadOffset, int loadLimit, Action<UserMinListModel> callback)
    {
        var follow = new FollowerUserList();
        follow.offset = loadOffset;
        follow.limit = loadLimit;
        return follow.Request(HandleError<UserMinListModel>(callback));
    }

    // F4Fリスト
    public YieldInstruction F4FUserList(int loadOffset, int loadLimit, Action<UserMinListModel> callback)
    {
        var f4f = new F4FUserList();
        f4f.offset = loadOffset;
        f4f.limit = loadLimit;
        return f4f.Request(HandleError<UserMinListModel>(callback));
    }


    // おすすめリスト
    public YieldInstruction RecomendUserList(Action<UserMinListModel> callback)
    {
        var recommend = new RecommendUserList();
        return recommend.Request(HandleError<UserMinListModel>(callback));
    }
    
    /// <summary>
    /// Unlike the other user lists, this passes the raw (Error, model) callback, so a failed search
    /// reaches the caller rather than Main's handlers.
    /// </summary>
    public YieldInstruction SearchUserListFromCode(string searchCode, Action<Error, UserMinListModel> callback)
    {
        var search = new SearchUserList();
        search.code = searchCode;
        return search.Request(callback);
    }

    // 居住者リスト
    public YieldInstruction VisitorList(Action<UserVisitorMinListModel> callback)
    {
        var visitor = new VisitorList();
        return visitor.Request(HandleError<UserVisitorMinListModel>(callback));
    }

    //FriendsList関係
    //follow関係
    public YieldInstruction Follow(int followUserId, Action<FriendUserModel> callback)
    {
        // The tracking call runs before the request is sent, so it fires even if the follow
        // request then fails.
        Native.TrackAdjustFollow();    //Follow計測用
        var follow = new Follow();
        follow.userId = followUserId;
        return follow.Request(HandleError(callback));
    }

    //unfollow関係
    public YieldInstruction Unfollow(int unfollowUserId, Action<FriendUserModel> callback)
    {
        // Unfollowing is done by the Release request type, with the target user id set as a field.
        var unfollow = new Release();
        unfollow.userId = unfollowUserId;
        return unfollow.Request(HandleError(callback));
    }

    public YieldInstruction PresentItem(int sendUserId, int sendItemId, Action<UserRelationshipModel> callback)
    {
        var send = new PresentItem();
        send.targetUserId = sendUserId;
        send.itemId = sendItemId;
        return send.Request(HandleError(callback));
    }

    public YieldInstruction Good(int targetUserId, Action<UpdateModel> callback)
    {
        var good = new Good();
        good.userId = targetUserId;
        return good.Request(HandleError(callback));
    }

    public YieldInstruction MissionList(Action<Error, List<MissionModel>> callback)
    {
        // The mission request is sent only after the executor's WaitForActionsComplete coroutine
        // finishes. The YieldInstruction returned here comes from InvokeAfterCoroutine, not from
        // the mission request itself.
        return UnityUtils.InvokeAfterCoroutine(this, StartCoroutine(Session.current.executor.WaitForActionsComplete()), () =>
            {
                new MissionList().RequestWithRetry(callback);
            });
    }
    
    public YieldInstruction PurchaseList(Action<Error, PurchaseListResult> callback)
    {
        // The purchase type is taken from Native.GetMarketType() at call time, so the list is
        // requested for the current platform's store.
        return new Models.Apis.PurchaseItemList
        {
            purchaseType = Native.GetMarketType()
        }.RequestWithRetry<PurchaseListResult>(callback);
    }

    /// <summary>
    /// Here the caller supplies the purchase type, unlike PurchaseList, which reads it from Native.
    /// </summary>
    public YieldInstruction CanPurchase(string productId, int purchaseType, Action<Error, CanPurchaseResult> callback)
    {
        return new Models.Apis.CanPurchase
        {
            productId = productId,
            purchaseType = purchaseType,
        }.RequestWithRetry<CanPurchaseResult>(callback);
    }

    public YieldInstruction GetEventModel(int eventId, string eventType, Action<EventModel> callback)
    {
      // Combines RequestWithRetry with the HandleError wrapper, so the callback receives only a
      // successful EventModel.
      return new GetEventModel
        {
            m_eventId = eventId,
            m_eventType = eventType
        }.RequestWithRetry<EventModel>(HandleError<EventModel>(callback));
    }

    public YieldInstruction GetEventStoreItems(int categoryId, Action<List<EventStoreModel>> callback)
    {
        return new GetEventStoreItems
        {
            m_categoryGroupId = categoryId
        }.RequestWithRetry<List<EventStoreModel>>(HandleError(callback));
    }

    public YieldInstruction GachaList(Action<Error, GachaListModel> callback)
    {
        return new GachaList().RequestWithRetry<GachaListModel>(callback);
    }

    public YieldInstruction GachaReset(int gid, Action<Error, None> callback)
    {
        // The response model is None, so the callback's second argument carries no data; only the
        // Error matters.
        return new GachaReset { gachaId = gid }.RequestWithRetry<None>(callback);
    }

    public YieldInstruction GachaDraw(int gid, List<int> sid, int gold, int needGold,
                                      Action<Error, GachaDrawModel> callback)
    {
        // Sends both the player's current gold and the gold the draw needs, along with the
        // selected set ids.
        return new GachaDraw
        {
            gachaId = gid,
            setIds = sid,
            nowGold = gold,
            needGold = needGold
        }.RequestWithRetry<GachaDrawModel>(callback);
    }

    public YieldInstruction GetActionLog(int start, int end, string dbName, bool isAll, Action<Error, List<PresidentAction>> callback)
    {
        // The start, end, database name and all-actions flag go to the request constructor. The
        // raw callback reaches the caller with any error.
        var request = new Models.Apis.MultiPlay.GetActionLog(start, end, dbName, isAll);
        return request.Request(callback);
    }

    public YieldInstruction GetSingleCoin(Action<SingleCoinRequestModel> callback)
    {
        var request = new Models.Apis.MultiPlay.GetSingleCoin();
        return request.Request(HandleError(callback));
    }

    public YieldInstruction CreateEventPanel(Action<EventPanel> callback)
    {
        var request = new Models.Apis.MultiPlay.CreateEventPanel();
        return request.Request(HandleError(callback));
    }

    public YieldInstruction GetShippingList(BuildingModel building, Action<List<ShippingModel>> callback)
    {
        // Each shipping request is built from the building and, apart from the list request, the
        // shipment model. All of them route failures through HandleError.
        var request = new Models.Apis.Shipping.ShippingList(building);
        return request.Request(HandleError(callback));
    }


    public YieldInstruction Ship(BuildingModel building, ShippingModel ship, Action<ShippingModel> callback)
    {
        var request = new Models.Apis.Shipping.Ship(building, ship);
        return request.Request(HandleError(callback));
    }

    public YieldInstruction ShipWithGold(BuildingModel building, ShippingModel ship, int gold, Action<ShippingModel> callback)
    {
        // Differs from Ship only in sending the amount of gold spent; BoostShipWaitTime likewise
        // passes gold, and the ticket variant passes a list of items.
        var request = new Models.Apis.Shipping.ShipWithGold(building, ship, gold);
        return request.Request(HandleError(callback));
    }


    public YieldInstruction ShipCancel(BuildingModel building, ShippingModel ship, Action<ShippingModel> callback)
    {
        var request = new Models.Apis.Shipping.Cancel(building, ship);
        return request.Request(HandleError(callback));
    }

    public YieldInstruction BoostShipWaitTime(BuildingModel building, ShippingModel ship, int gold, Action<ShippingModel> callback)
    {
        var request = new Models.Apis.Shipping.BoostWaitTime(building, ship, gold);
        return request.Request(HandleError(callback));
    }

    public YieldInstruction BoostShipWaitTimeWithTicket(BuildingModel building, ShippingModel ship, List<ItemModel> items, Action<ShippingModel> callback)
    {
        var request = new Models.Apis.Shipping.BoostWaitTimeWithTickets(building, ship, items);
        return request.Request(HandleError(callback));
    }

    public YieldInstruction AddBuildingStorageCapacity(int payGold, Action<StorageCapacityResponseModel> callback)
    {
        // The three storage-capacity methods differ only in request type; each sends the gold
        // being paid and returns the same response model.
        var request = new President.Models.Apis.StorageCapacity.AddBuildingStorageCapacity();
        request.gold = payGold;
        return request.Request(HandleError(callback));
    }

    public YieldInstruction AddItemStorageCapacity(int payGold, Action<StorageCapacityResponseModel> callback)
    {
        var request = new President.Models.Apis.StorageCapacity.AddItemStorageCapacity();
        request.gold = payGold;
        return request.Request(HandleError(callback));
    }
    
    public YieldInstruction AddAttackerStorageCapacity(int payGold, Action<StorageCapacityResponseModel> callback)
    {
        var request = new President.Models.Apis.StorageCapacity.AddAttackerStorageCapacity();
        request.gold = payGold;
        return request.Request(HandleError(callback));
    }

    public YieldInstruction MessageReward(int mobMessageId, bool isMulti, Action<RewardWithEventModel> callback)
    {
        // The isMulti flag picks the multiplayer reward request, and the method returns early;
        // otherwise the single-player request with the same message id is sent.
        if (isMulti)
        {
            var request = new President.Models.Apis.MessageRewardMulti();
            request.mobMessageId = mobMessageId;
            return request.Request(HandleError(callback));
        }
        var singleRequest = new President.Models.Apis.MessageReward();
        singleRequest.mobMessageId = mobMessageId;
        return singleRequest.Request(HandleError(callback));
    }

    public YieldInstruction GetReward(int targetId, Action<PictureBookItemListModel> callback)
    {
        var request = new GetReward(targetId);
        return request.Request(HandleError(callback));
    }
    
    public YieldInstruction GetRandomItem(BuildingParameterDef param, Action<GetRandomRewardResponse> callback, bool isMulti)
    {
        // In this method isMulti is the last parameter, after the callback, unlike MessageReward
        // where it comes before it.
        if (isMulti)
        {
            var request = new GetRandomItemMulti(param);
            return request.Request(HandleError(callback));
        }
        var singleRequest = new GetRandomItem(param);
        return singleRequest.Request(HandleError(callback));
    }
    
    public YieldInstruction GetMultiStatus(Action<MultiPlayStatusModel> callback)
    {
        var request = new GetMultiPlayStatus();
        return request.Request(HandleError(callback));
    }
    
    public YieldInstruction GetFollowStatus(int userId, Action<CheckFollowModel> callback)
    {
        var request = new GetFollowStatus();
        request.visitorId = userId;
        return request.Request(HandleError(callback));
    }
    
    public YieldInstruction LayoutStart(int count, Action<President.Models.Apis.Responses.LayoutStartModel> callback)
    {
        // The area reference is read from Main's loginAreaModel, so a login area must already be
        // loaded before a layout starts.
        Def.Ref area = SingletonBehaviour<Main>.Instance.loginAreaModel.def.Reference;
        var request = new President.Models.Apis.LayoutStart();
        request.totalCount = count;
        request.area = area;
        return request.Request(HandleError(callback));
    }
    
    public YieldInstruction LayoutUpdate(List<LayoutBuildingModel> buildings, int population, Action<President.Models.Apis.Responses.LayoutUpdateModel> callback)
    {
        var request = new President.Models.Apis.LayoutUpdate();
        request.buildingList = buildings;
        request.people = population;
        return request.Request(HandleError(callback));
    }
    
    public YieldInstruction ShareScreenShot(string date, Action<ShareRewardResponse> callback)
    {
        var request = new ShareScreenShot(date);
        return request.Request(HandleError(callback));
    }
    
    public YieldInstruction ShareLevelUp(int levelId, Action<None> callback)
    {
        var request = new ShareLevelUp(levelId);
        return request.Request(HandleError(callback));
    }
    
    public YieldInstruction Mining(int itemId, int ownerId, string buildingHash, bool useGold, Action<MiningResponseModel> callback)
    {
        // useGold picks MiningWithGold over Mining; both take the same item id, owner id and
        // building hash.
        if (useGold)
        {
            var request = new MiningWithGold(itemId, ownerId, buildingHash);
            return request.Request(HandleError(callback));
        }
        else
        {
            var request = new Mining(itemId, ownerId, buildingHash);
            return request.Request(HandleError(callback));
        }
    }
    
    public YieldInstruction FishingStart(FishingModel fish, Action<FishingResponseModel> callback)
    {
        // The fishing requests take the FishingModel. The boost adds the gold it needs and the
        // faster variant adds the tickets used.
        var request = new FishingStart(fish);
        return request.Request(HandleError(callback));
    }
    
    public YieldInstruction FishingCollect(FishingModel fish, Action<FishingRewardResponseModel> callback)
    {
        var request = new FishingCollect(fish);
        return request.Request(HandleError(callback));
    }
    
    public YieldInstruction FishingBoost(FishingModel fish, int needGold, Action<None> callback)
    {
        var request = new FishingBoost(fish, needGold);
        return request.Request(HandleError(callback));
    }
    
    public YieldInstruction FishingFaster(FishingModel fish, List<ItemModel> tickets, Action<FishingResponseModel> callback)
    {
        var request = new FishingFaster(fish, tickets);
        return request.Request(HandleError(callback));
    }
    
    public YieldInstruction GetUserEventItems(Action<EventItemResponseModel> callback)
    {
        var request = new GetUserEventItems();
        return request.Request(HandleError(callback));
    }

    /// <summary>
    /// Wraps a success-only callback as an (Error, T) callback. On success it calls the wrapped
    /// callback with the model; on any error that callback is never called.
    /// </summary>
    Action<Error, T> HandleError<T>(Action<T> callback)
    {
        return (e, x) => {
            if (e.hasError) {
                // Errors of type WARNING go to Main's warning handler, and every other error type
                // goes to its error handler.
                if (e.type == ErrorType.WARNING) {
                    Main.Instance.HandleApiWarning(e);
                }else{
                    Main.Instance.HandleApiError(e);
                }
            } else {
                // Reached only when hasError is false, so callers that use this wrapper never
                // receive a model from a failed request.
                callback(x);
            }
        };
    }
}
