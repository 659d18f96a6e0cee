namespace President.Models
{
    /// <summary>
    /// Base of models that describe themselves in logs through ToString.
    /// </summary>
    public class Debuggable
    {
    }
}
