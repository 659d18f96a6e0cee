/// <summary>
/// A scroll handler contract with a single Discard operation.
/// </summary>
public interface IScrollHandler
{
	void Discard();
}
