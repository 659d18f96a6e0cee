/*
 * Registers an action class under an ActionType through SubClassAttribute, with an optional
 * description that stays null when only the type is given.
 */
namespace President.Models
{
	public class PresidentActionAttribute : SubClassAttribute, IHasDescriptionAttribute
	{
		public PresidentActionAttribute(ActionType type) : base(type)
		{
			this.type = type;
		}
		public PresidentActionAttribute(ActionType type, string description) : this(type)
		{
			this.description = description;
		}

		public ActionType type { get; private set; }
		public string description { get; private set; }
	}
}
