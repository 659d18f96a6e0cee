/// <summary>
/// Marks an interface that components implement, so that UnityUtils.Interfaces can look them up
/// among a GameObject's components.
/// </summary>
public interface IComponentInterface
{
}
