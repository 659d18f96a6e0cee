namespace President.Models.Defs
{
    /// <summary>
    /// An entry of a level table: LevelIndexer files it under tag, sorted by GetTargetValue.
    /// </summary>
    public interface ILevelable
    {
        int GetValue();
        int GetTargetValue();
        object tag { get; }
    }
}
