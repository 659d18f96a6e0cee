/*
 * Contract for objects whose UnityEngine Color can be both read and assigned.
 */
using UnityEngine;

namespace President
{
    public interface IHasColor
    {
        Color color { get; set; }
    }
}
