/// <summary>
/// Panels of the account transfer from the title (the choice of service and the ID/password
/// form), bound to their view models.
/// </summary>
public class PanelAdvancedLogin : BasicPanel
{
}
