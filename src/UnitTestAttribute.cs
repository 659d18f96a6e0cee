/*
 * Declares a marker attribute that holds no data.
 */
using System;
using UnityEngine;

public class UnitTestAttribute: System.Attribute
{
    public UnitTestAttribute()
    {
    }
}
