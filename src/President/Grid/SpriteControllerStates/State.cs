/*
 * Defines the states of SpriteController's sprite lifecycle, which loads a building's sprite when
 * the controller's shouldShow is true and frees it when it is false. InitialState discards the
 * previous sprite, LoadingState requests assets from BuildingSpriteLoader, NormalState presents
 * the loaded holder, and InvisibleState keeps only the base holder while hidden. In the overriding
 * states, ToggleSpriteState turns a visibility change into a transition. Leaving LoadingState or
 * NormalState is skipped while SpriteController.DisableUnloading is set.
 */
using UnityEngine;

using President.Grid;

namespace President.Grid.SpriteControllerStates {
public class Base : LightWeightState<SpriteController>
{
    protected Logger logger = new Logger("president.grid.sprite_controller_states");
    public virtual bool isVisible { get { return false; } }
    public Building building { get { return manager.building; } }

    public virtual void ToggleSpriteState() {}
}

public class EmptyState : Base
{
}

public class InitialState : Base
{
    protected override void EnterImpl() {
        // 前回のスプライト破棄
        manager.Discard();
        // Checks visibility at once, so a building that should already show starts loading without
        // waiting for another toggle.
        ToggleSpriteState();
    }

    void Load() {
        Enter<LoadingState>();
    }

    public override void ToggleSpriteState() {
        if( manager && manager.shouldShow ) {
            Load();
        }
    }
}

public class InvalidState : Base
{
}

public class InvisibleState : Base
{
    AssetHolder m_baseHolder;

    public void SetHolders(AssetHolder baseHolder) {
        m_baseHolder = baseHolder;
    }

    protected override void EnterImpl() {
        manager.UpdateVisibility();
        ToggleSpriteState();
    }

    protected override void LeaveImpl() {
        // Drops the "default" hold that NormalState took before entering this state.
        m_baseHolder.RequestRelease("default");
    }

    void Load() {
        Enter<LoadingState>();
    }

    public override void ToggleSpriteState() {
        if( manager && manager.shouldShow ) {
            Load();
        }
    }
}

public class LoadingState : Base
{
    protected override void EnterImpl() {
        SingletonBehaviour<BuildingSpriteLoader>.Instance.Load(manager.baseAsset, manager.materialAsset, OnLoad,
                                                               manager.building.config.unpack);
    }

    void OnLoad(BuildingSpriteHolder holder) {
        // The load completes later. If the controller is gone or another state became active
        // meanwhile, the holder is released here so its assets are not kept.
        if( manager && isActiveState ) {
            Enter<NormalState>(s => s.SetHolders(holder));
        } else {
            holder.Release();
        }
    }

    void Invisible() {
        // Returning to InitialState while a load is pending makes the later OnLoad see an inactive
        // state and release the result.
        Enter<InitialState>();
    }

    public override void ToggleSpriteState() {
        if( manager && !manager.shouldShow && !SpriteController.DisableUnloading ) {
            Invisible();
        }
    }
}

public class NormalState : Base
{
    BuildingSpriteHolder m_holder;
    public BuildingSpriteHolder holder
    {
        get { return m_holder; }
        set { m_holder = value; }
    }

    public override bool isVisible { get { return true; } }

    public void SetHolders(BuildingSpriteHolder holder) {
        m_holder = holder;
    }

    protected override void EnterImpl() {
        manager.UpdateVisibility();
        m_holder.Present(manager);
    }

    protected override void LeaveImpl() {
        if( m_holder != null )
            m_holder.Release();
    }

    void Invisible() {
        // The base holder is acquired under "default" before leaving, because LeaveImpl releases
        // the whole holder. InvisibleState releases that key when it is left, so the base assets
        // stay held only while hidden.
        var baseHolder = m_holder.baseHolder;
        baseHolder.Acquire("default");
        manager.DiscardSegments();
        Enter<InvisibleState>(s => s.SetHolders(baseHolder));
    }

    public override void ToggleSpriteState() {
        if( manager && !manager.shouldShow && !SpriteController.DisableUnloading ) {
            Invisible();
        }
    }
}
} // president.grid.sprite_controller_states namespace
