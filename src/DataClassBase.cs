/*
 * ScriptableObject base that carries an integer data version for derived assets.
 */
using UnityEngine;

public class DataClassBase : ScriptableObject
{
    public int DATA_VERSION;
}
