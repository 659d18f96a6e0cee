/*
 * An empty subclass of GridPath that adds no members or behaviour of its own.
 */
using UnityEngine;
using President.Models;

namespace President.Grid {
    public class AnimalWalkPath : GridPath
    {
    }
}
