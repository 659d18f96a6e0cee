/*
 * Adds the "range" value that the crime and disease definitions use for their range bounds.
 */
using UnityEngine;
using Message;

namespace President.Models.Defs
{
  public abstract class RangedHappeningDef : HappeningDef
  {
    // 被害範囲
    [SerializableField( "range", "影響範囲" )]
    protected XorInt m_range;

    protected RangedHappeningDef()
    {

    }
  }
}
