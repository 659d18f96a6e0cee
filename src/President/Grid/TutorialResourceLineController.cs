/*
 * Draws electricity and water line effects on a building for the tutorial, each driven by four
 * flags ul, ur, bl and br. An effect is acquired from facade.effects the first time any of its
 * flags is true and is reused while any stays true. It is discarded when all four are false, or
 * when the handler is destroyed or released.
 */
using UnityEngine;
using System;

using President.Models;

namespace President.Grid {
public class TutorialResourceLineController : BuildingHandler
{
    ResourceLineEffect m_electricity;

    ResourceLineEffect m_water;

    /// <summary>
    /// The field is passed by ref so acquiring or discarding updates m_electricity or m_water
    /// directly. The effect is re-parented, put one unit back, and moved to the Default layer on
    /// every call.
    /// </summary>
    void Set(GridEffects.Type type, ref ResourceLineEffect effect, bool ul, bool ur, bool bl, bool br) {
        if( ul || ur || bl || br ) {
            if( !effect ) {
                effect = facade.effects.Acquire<ResourceLineEffect>(type);
            }
            effect.Set(Convert(ul), Convert(ur), Convert(bl), Convert(br));
            effect.transform.parent = transform;
            effect.transform.localPosition = Vector3.back;
            effect.gameObject.SetLayerRecursively(LayerMask.NameToLayer("Default"));
        } else if( effect ) {
            facade.effects.Discard(effect);
            effect = null;
        }
    }

    TransmittingResult Convert(bool val) {
        // A true flag shows that part as a successful line, and false shows it as unused.
        return val ? TransmittingResult.SUCCEED : TransmittingResult.UNUSED;
    }

    public void SetElectricity(bool ul, bool ur, bool bl, bool br) {
        Set(GridEffects.Type.ELECTRICITY_LINE_EFFECT, ref m_electricity, ul, ur, bl, br);
    }

    public void SetWater(bool ul, bool ur, bool bl, bool br) {
        Set(GridEffects.Type.WATER_LINE_EFFECT, ref m_water, ul, ur, bl, br);
    }

    public override void OnUpdateBuilding(BuildingModel.Event evt) {
    }

    void OnDestroy() {
        if( m_electricity ) {
            facade.effects.Discard(m_electricity);
            m_electricity = null;
        }
        if( m_water ) {
            facade.effects.Discard(m_water);
            m_water = null;
        }
    }

    protected override void OnReleaseImpl()
    {
        // Release shares the destroy path, so both effects are discarded and their fields cleared
        // either way.
        OnDestroy();
    }

}
} // president.grid namespace
