/// <summary>
/// A master-data record that is identified by its integer ID.
/// </summary>
public interface IMasterData
{
	int ID { get; }
}
