/*
 * Stores a building's sprite effect mode and maps it to the matching material from the shared
 * SpriteEffectController.Params block.
 */
using UnityEngine;
using System;

using President.Models;

namespace President.Grid
{
public class SpriteEffectController : BuildingHandler
{
    public enum Type
    {
        NORMAL = 0,
        EFFECT_UP = 1,
        EFFECT_DOWN = 2
    }

    Type m_type;
    public Type type { get { return m_type; } set { m_type = value; } }

    /// <summary>
    /// Returns null when no parameters asset is set, and for any Type value other than the three
    /// named cases.
    /// </summary>
    public Material recommendedMaterial {
        get {
            if ( parameters != null ) {
                switch( type ) {
                    case Type.NORMAL:
                        return parameters.spriteEffectController.normalMaterial;
                    case Type.EFFECT_UP:
                        return parameters.spriteEffectController.effectUpMaterial;
                    case Type.EFFECT_DOWN:
                        return parameters.spriteEffectController.effectDownMaterial;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Nothing to release, since the handler only keeps the type value.
    /// </summary>
    protected override void OnReleaseImpl()
    {
    }

    [Serializable]
    public class Params
    {
        [SerializeField]
        public Material normalMaterial;

        [SerializeField]
        public Material effectUpMaterial;

        [SerializeField]
        public Material effectDownMaterial;
    }
}
} // President.Grid namespace
