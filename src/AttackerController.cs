/*
 * Drives attacker placement during an attack and tracks the loot and damage shown for it. Grid
 * input in Start calls Create, which checks the spot and the target and then issues a put action.
 * When the Attackers model subscribed in Initialize raises a CREATE event, HandleCreate shows the
 * attacker and adds it to the active list, reusing the one held since StartHold if there is one.
 * RemoveAttacker enters the result state once the last attacker is gone and nothing is left to
 * send or to attack. The loot methods sum the coin and item yields of surviving buildings, each
 * scaled by its remaining hp, and total damage compares current loot value with the baseline taken
 * in InitializeUI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President;
using President.Models;
using President.Models.Defs;

public class AttackerController : Singleton<AttackerController> {

    #region Inspector Fields
    //コインや経験値を生み出すモンスターのPrefab
    [SerializeField]
    protected Attacker m_attackerPrefab;
    #endregion

    #region Fields

    /// <summary>
    /// Attackers shown on the grid; HandleCreate adds them, and RemoveAttacker and
    /// RemoveAllAttacker take them out.
    /// </summary>
    private List<Attacker> m_activeAttackers = new List<Attacker>();
    /// <summary>
    /// Gates Create, StartHold and HandleCreate; CleanUp clears it and each Initialize variant sets
    /// it again.
    /// </summary>
    bool m_canPutAttacker;

    //ホールド中の自モブ
    private Attacker m_holdingAttacker = null;

    /// <summary>
    /// Loot entries keyed by item def id; RebuildItemLootUI creates them, and the update methods
    /// only change the counts of existing ones.
    /// </summary>
    public Dictionary<int, CollectableItem> collectableItems = new Dictionary<int, CollectableItem>();

    private static Logger logger = new Logger("attacker");

    #endregion

    #region Properties
    public Attacker attackerPrefab {
        get { return m_attackerPrefab; }
    }

    public bool canPutAttacker {
        get { return m_canPutAttacker; }
    }
    public List<Attacker> activeAttackers {
        get { return m_activeAttackers; }
    }

    /// <summary>
    /// Coins obtainable from coin buildings, each scaled by its remaining hp; UpdateCoinsLootUI
    /// sets it and GetTotalCoins starts from it.
    /// </summary>
    public int collectableCoins { get; set; }
    /// <summary>
    /// Percentage of loot value lost since InitializeUI, capped at 100 and computed by
    /// UpdateTotalDamage.
    /// </summary>
    public int totalDamage { get; set; }

    /// <summary>
    /// Total loot value taken when InitializeUI runs; it is the baseline for totalDamage, and zero
    /// there means no damage is reported.
    /// </summary>
    private int m_maxTotalCoins;

    public int attackRetryCount{
        get{ return m_attackRetryCount; }
        set{ m_attackRetryCount = value; }
    }
    private int m_attackRetryCount = 0;

    #endregion

    #region Public Methods

    /// <summary>
    /// The grid's touches place attackers: a tap places the selector's chosen one, and an attacker held from
    /// the selector follows the finger and is placed where it is lifted.
    /// </summary>
    void Start() {
        var input = GridInput.Instance;
        // A tap converts the screen point to world and then to grid coordinates, and places an
        // attacker only when the selector has one chosen.
        input.OnTap += (screenPos, building) => {
            if (GameUI.Instance.AttackerSelector.GetSelectedAttacker() != null)
                Create(Session.current.user, GridFacade.WorldToGrid(SingletonBehaviour<GridCamera>.Instance.ScreenToWorld(screenPos)));
        };
        input.OnMoveHoldAttacker += MoveHoldingAttacker;
        // On release the grid position comes straight from the input, and Create uses the held
        // attacker's def.
        input.OnReleaseAttacker += gridPos => Create(Session.current.user, gridPos);
    }

    /// <summary>
    /// CleanUp runs first, so placement stays disabled until the end of this method.
    /// </summary>
    public void Initialize(Attackers activeAttackers) {
        CleanUp();

        List<Def<ItemDef>.Ref<SpecialistItemDef>> specialists = GameUI.Instance.AttackerSelector.GetAllAttackers();
        foreach (Def<ItemDef>.Ref<SpecialistItemDef> specialist in specialists)
        {
            // Starts downloading the map character prefab bundle of every selectable specialist
            // before any of them is placed.
            President.Assets.AssetPreDownloader.Download(AssetLocation.PrefabBundle("MapCharacter", specialist.Value.attacker.filePath), false);
        }
        
        var all_attackers = GameUI.Instance.AttackerSelector.GetAllAttackers().Select(a => a.Value.attacker);

        collectableCoins = 0;

        // This activeAttackers is the Attackers parameter, which hides the list property of the
        // same name, so the handler is attached to the model.
        activeAttackers.OnEvent += HandleEvent;

        m_canPutAttacker = true;
    }

    /// <summary>
    /// Same as Initialize, but with no asset download and no coin reset.
    /// </summary>
    public void InitializeForMulti(Attackers activeAttackers) {
        CleanUp();

        activeAttackers.OnEvent += HandleEvent;

        m_canPutAttacker = true;
    }

    void HandleEvent(Attackers.Event evt) {
        switch (evt.type) {
        case Attackers.EventType.CREATE:
            HandleCreate(evt.attacker);
            break;
        }
    }

    /// <summary>
    /// Returns the entry for def.id; when there is none it adds one with the def's icon and a count
    /// of 0, or returns null if allowCreate is false.
    /// </summary>
    public CollectableItem GetCollectableItem(ItemDef def, bool allowCreate = true)
    {
        CollectableItem item;
        if (!collectableItems.TryGetValue(def.id, out item))
        {
            if (!allowCreate) return null;
            item = new CollectableItem(def.icon, 0);
            collectableItems.Add(def.id, item);
            Debug.Log("Added item + " + def.id);
            return item;
        }
        return item;
    }

    public void UpdateCoinsLootUI()
    {
        var coin_buildings = Session.current.buildings.attackables[Session.current.self].GetAttackableBuildingsByType(AttackableBuildingIndexer.AttackableBuildingType.COIN);
        if (coin_buildings == null)//マスの最大値まで設置されていないとnull
        {
            // Returning here leaves collectableCoins at whatever value it held before.
            return;
        }
        int maxUpCoin = 0;

        foreach (var building in coin_buildings)
        {
            if(building.IsHead())//代表の建物だけでいいので
            {
                if(building.hp > 0)
                {
                    // A head building adds its GetCoinActiveSkill value scaled by its hp fraction,
                    // e.g. a value of 500 at 60 of 100 hp adds 300; non-head buildings use the
                    // else branch.
                    var getCoinSkill = building.def.activeSkill as President.Models.Skills.GetCoinActiveSkill;
                    maxUpCoin += (int)(Round.ToInt(getCoinSkill.skillParam.value) * (building.hp / (double)building.buildingParam.hp));
                }
            }
            else
            {
                if(building.hp > 0)
                {
                    var coin = 0;
                    if (building.CanProduceCoin())
                    {
                        coin = Round.ToInt(building.buildingParam.GetIncreaseCoin());
                    }
                    // A positive people capacity replaces the produced coin amount rather than
                    // adding to it.
                    if (building.buildingParam.GetPeopleCapacity() > 0)
                    {
                        coin = building.buildingParam.GetPeopleCapacity();
                    }
                    // The cast truncates after scaling, e.g. 75 coins at 50 of 100 hp gives 37.
                    maxUpCoin += (int)(Round.ToInt((float)coin) * (building.hp / (double)building.buildingParam.hp));
                }
            }
        }

        collectableCoins = maxUpCoin;

    }

    /// <summary>
    /// Discards all loot entries and recreates them from the current item buildings, then calls
    /// Reset on the item frame model.
    /// </summary>
    public void RebuildItemLootUI()
    {
        Debug.Log("Rebuilding..");
        collectableItems.Clear();

        var item_buildings = Session.current.buildings.attackables[Session.current.self].GetAttackableBuildingsByType(AttackableBuildingIndexer.AttackableBuildingType.ITEM);
        if (item_buildings == null)//マスの最大値まで設置されていないとnull
        {
            // This return also skips the item frame reset and leaves collectableItems empty.
            return;
        }
        Debug.Log("Rebuilding count is " + item_buildings.Count().ToString());
        foreach (var building in item_buildings)
        {
            var itemDef = building.GetGenerateItem();
            // The entry is created before the hp check, so an item whose buildings are all
            // destroyed still gets an entry with a count of 0.
            var collectable = GetCollectableItem(itemDef.item, true);
            if(building.hp > 0)
            {
                // The multiply happens in double before the divide so small counts do not truncate
                // to zero early, e.g. 5 items at 40 of 100 hp gives 2. Buildings of the same item
                // add to its entry.
                collectable.count += (int)((itemDef.count * (double)building.hp) / building.buildingParam.hp);
            }
            Debug.Log("Added (Set) item " + itemDef.item.id + " to " + collectable.count);
        }

        GameUI.Instance.itemFrameModel.Reset();
    }

    /// <summary>
    /// Like the rebuild, a type with no building placed gives null and loots nothing; entries must already
    /// exist.
    /// </summary>
    public void UpdateItemLootUI()
    {
        var item_buildings = Session.current.buildings.attackables[Session.current.self].GetAttackableBuildingsByType(AttackableBuildingIndexer.AttackableBuildingType.ITEM);
        // Counts are zeroed first, so the sum below reflects current hp instead of adding to
        // earlier totals.
        foreach (var collectable in collectableItems.Values) collectable.count = 0;
        foreach (var building in item_buildings ?? new HashSet<BuildingModel>())
        {
            var itemDef = building.GetGenerateItem();
            var collectable = GetCollectableItem(itemDef.item, false);
            if (building.hp > 0)
            {
                collectable.count += (int)((itemDef.count * (double)building.hp) / building.buildingParam.hp);
            }
            Debug.Log("Added (Updated) item " + itemDef.item.id + " to " + collectable.count);
        }

        // Calls RefreshPage rather than the Reset that follows a rebuild.
        GameUI.Instance.itemFrameModel.RefreshPage();
    }

    /// <summary>
    /// Order matters: coins come first because GetTotalCoins starts from collectableCoins, and the
    /// rebuild must create the item entries before GetTotalCoins looks them up without creating
    /// any. The result becomes the damage baseline.
    /// </summary>
    public void InitializeUI()
    {
        UpdateCoinsLootUI();

        RebuildItemLootUI();

        m_maxTotalCoins = GetTotalCoins();

        totalDamage = 0;
    }

    /// <summary>
    /// Needs InitializeUI to have run first, because the item update creates no entries and the
    /// damage calculation needs the baseline.
    /// </summary>
    public void UpdateAllUI()
    {
        UpdateCoinsLootUI();
        UpdateItemLootUI();
        UpdateTotalDamage();
    }

    /// <summary>
    /// Returns collectableCoins plus, for each surviving item building, its hp-scaled count times
    /// the item's saleCoin.
    /// </summary>
    public int GetTotalCoins()
    {
        int total_coins = collectableCoins;

        var item_buildings = Session.current.buildings.attackables[Session.current.self].GetAttackableBuildingsByType(AttackableBuildingIndexer.AttackableBuildingType.ITEM);
        // As a side effect it zeroes and recomputes the count of every entry, the same way
        // UpdateItemLootUI does.
        foreach (var collectable in collectableItems.Values) collectable.count = 0;
        foreach (var building in item_buildings ?? new HashSet<BuildingModel>())
        {
            var itemDef = building.GetGenerateItem();
            var collectable = GetCollectableItem(itemDef.item, false);
            if (building.hp > 0)
            {
                var count = (int)((itemDef.count * (double)building.hp) / building.buildingParam.hp);
                collectable.count += count;
                // For example, 4 items selling for 50 coins each add 200.
                total_coins += itemDef.item.saleCoin * count;
            }
            Debug.Log("Added (Updated) item coins " + itemDef.item.id + " to " + itemDef.item.saleCoin);

        }

        Debug.Log("Total coins: " + total_coins);
        return total_coins;
    }

    public void UpdateTotalDamage()
    {
        if (m_maxTotalCoins == 0)
        {
            totalDamage = 0;
        }
        else
        {
            // For example, a baseline of 1000 with 250 left gives 100 - 25 = 75, and with nothing
            // left it gives 100.
            totalDamage = Math.Min(Mathf.FloorToInt(100 - (((float)GetTotalCoins() / (float)(m_maxTotalCoins)) * 100)), 100);
        }
    }

    /// <summary>
    /// Places an attacker at the placeable position GridFacade returns for gridPos; if there is no
    /// such position or no target, it alerts the player and discards any held attacker.
    /// </summary>
    public void Create(UserModel user, Vector2 gridPos)
    {
        if (!m_canPutAttacker) return;

        var pos = GridFacade.Instance.GetPlacablePosForAttacker(gridPos);

        if (pos == null)
        {
            Singleton<AlertLog>.I.AddMessage(GameString.GetString(Message.Common_msg.CANNOT_PUT_ATTACKER));
            if (m_holdingAttacker != null)
            {
                m_holdingAttacker.Destroy(true);
                m_holdingAttacker = null;
            }
            return;
        }

        // A held attacker decides the def; otherwise the selector's current choice does.
        var def = (m_holdingAttacker != null) ?
            GameUI.Instance.AttackerSelector.GetAttacker(m_holdingAttacker.itemDef) : GameUI.Instance.AttackerSelector.GetSelectedAttacker();
        // Returning here shows no alert and keeps any held attacker.
        if (def == null) return;

        var target = Attackers.GetTargetBuilding(user, def.Value.attacker, (Vector2)pos, Session.current.buildings);
        if (target == null)
        {
            Singleton<AlertLog>.I.AddMessage(GameString.GetString(Message.Common_msg.NOT_EXIST_TARGET));
            if (m_holdingAttacker != null)
            {
                m_holdingAttacker.Destroy(true);
                m_holdingAttacker = null;
            }
            return;
        }

        // On success m_holdingAttacker is kept, so HandleCreate can reuse that instance for the
        // created model.
        President.Models.AttackerPutActionExtensions.PutAttacker(user, def.Value, user.GetAttackerLevel(def.Value.attacker.Reference).level, (Vector2)pos, target);
    }

    /// <summary>
    /// Creates a preview attacker from a PseudoAttackerModel of def and puts the grid input into
    /// hold mode; MoveHoldingAttacker then moves it, and Create places or discards it.
    /// </summary>
    public void StartHold(Def<ItemDef>.Ref<SpecialistItemDef> def)
    {
        if (!m_canPutAttacker) return;

        GridInput.Instance.StartHoldAttacker();

        Attacker attacker = UnityUtils.Instantiate(attackerPrefab);
        attacker.transform.parent = this.transform;
        attacker.Initialize(new PseudoAttackerModel(def), succeed => { });
        m_holdingAttacker = attacker;
    }

    void HandleCreate(AttackerModel model) {
        if (!m_canPutAttacker) return;

        // The first created attacker ends the preparation phase.
        if (!Session.current.isPrepareAttackFinished) {
            Session.current.FinishPrepareAttack();
        }

        // The ?? operator checks only for a null reference, while the if uses Unity's object test,
        // which is also false for a destroyed object.
        var attacker = m_holdingAttacker ?? UnityUtils.Instantiate(attackerPrefab);
        if (m_holdingAttacker) {
            attacker.UpdateModel(model);
            attacker.Appear();
        }
        else {
            attacker.transform.parent = this.transform;
            attacker.Appear();
            // A new instance is parented and shown before Initialize receives the model; a held
            // one was already initialized by StartHold and only gets UpdateModel.
            attacker.Initialize(model, succeed => { });
        }
        // Clearing the field here ends the hold, so the next StartHold or tap starts fresh.
        m_holdingAttacker = null;

        activeAttackers.Add(attacker);
    }

    public void MoveHoldingAttacker(Vector2 pos) {
        if (m_holdingAttacker) {
            m_holdingAttacker.Hold(pos);
        }
    }

    /// <summary>
    /// Destroys the attacker and drops it from the list. If that empties the list outside replay
    /// and multiplayer, the attack ends when no attacker is left in the selector or no attackable
    /// building remains.
    /// </summary>
    public void RemoveAttacker(Attacker attacker) {
        attacker.Destroy(false);
        if (activeAttackers.IsNullOrEmpty()) return;

        activeAttackers.Remove(attacker);
        if (activeAttackers.Count == 0) {
            if (Session.current.isReplay || Session.current.isMulti) return;
            var all_attackers = GameUI.Instance.AttackerSelector.GetAllAttackers();
            if (all_attackers.Count == 0) {
                Core.StateMachineExtensions.State<President.App.Main>(SingletonBehaviour<President.App.Main>.Instance).Enter<President.App.MainStates.AttackResultState>();
                return;
            }
            int attackableBuildingCount = Session.current.buildings.attackables[Session.current.self].GetAttackableBuildingsCount();
            if (attackableBuildingCount == 0) {
                Core.StateMachineExtensions.State<President.App.Main>(SingletonBehaviour<President.App.Main>.Instance).Enter<President.App.MainStates.AttackResultState>();
                return;
            }
        }
    }

    /// <summary>
    /// Restores the shaders, removes all attackers and disables placement until the next
    /// Initialize.
    /// </summary>
    public void CleanUp() {
        RestoreMaterials();
        RemoveAllAttacker();

        m_canPutAttacker = false;
    }

    #endregion

    #region Public Methods

    [SerializeField] protected Shader defaultShader;

    List<Material> modifiedMaterials = new List<Material>();

    /// <summary>
    /// Switches each non-null shared material under the model to MobController's attacker shader
    /// and records it. Materials already on that shader are skipped, so each material is recorded
    /// only once per change. Shared materials are assets, so every renderer that uses them changes
    /// too.
    /// </summary>
    public void SetAttackerMaterial(GameObject attackerModel) {
        foreach (var renderer in attackerModel.GetComponentsInChildren<Renderer>()) {
            foreach (var mat in renderer.sharedMaterials) {
                if (mat == null || mat.shader == Singleton<MobController>.Instance.AttackerShader) continue;

                mat.shader = Singleton<MobController>.Instance.AttackerShader;
                modifiedMaterials.Add(mat);
            }
        }
    }


    /// <summary>
    /// Sets every recorded material to MobController's DefaultShader, not to the shader it had
    /// before, and then forgets them.
    /// </summary>
    void RestoreMaterials() {
        foreach (var mat in modifiedMaterials) {
            mat.shader = Singleton<MobController>.Instance.DefaultShader;
        }
        modifiedMaterials.Clear();
    }

    #endregion

    #region Private Methods

    void RemoveAllAttacker() {
        // Iterates over a copy, so the list may change during Remove without breaking the loop.
        foreach (var monster in activeAttackers.ToArray()) {
            monster.Remove();
        }
        activeAttackers.Clear();
    }

    #endregion

    #region Properties
    /// <summary>
    /// Returns this component's inspector shader; RestoreMaterials uses MobController's shader
    /// instead.
    /// </summary>
    public Shader DefaultShader {
        get { return defaultShader; }
    }
    #endregion

    #region Classes

    /// <summary>
    /// Loot entry for one item kind: its icon and a count that the loot methods change in place.
    /// </summary>
    public class CollectableItem {
        public SpriteRepresentation icon;
        public int count;

        public CollectableItem(SpriteRepresentation icon, int count) {
            this.icon = icon;
            this.count = count;
        }
    }



    #endregion
}
