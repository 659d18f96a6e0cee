/*
 * Acts as a search probe whose target value is a given experience, so level lists can be
 * binary-searched by experience alone.
 */
using President.Models.Defs;

namespace Core
{
  internal class LevelKey : ILevelable
  {
    int ILevelable.GetTargetValue() => this.experience;

    public int GetValue() => 0;

    public int experience { get; set; }

    public object tag { get; set; }
  }
}
