namespace President.Models.Defs
{
	/// <summary>
	/// チームレベルマスタ: a team's level, reached when the team's people reach totalPeople of the
	/// level before. A level's value is its id, as for LevelDef.
	/// </summary>
	public class TeamLevelDef : LevelDefBase<TeamLevelDef>
	{
		[SerializableField("totalPeople")]
		private XorInt m_people;

		public int value { get { return id; } }

		public int people { get { return m_people; } }

		public override int GetValue()
		{
			return value;
		}

		public override int GetTargetValue()
		{
			return people;
		}

		/// <summary>
		/// The user level of the same number, which store items are unlocked against.
		/// </summary>
		public LevelDef ToLevel()
		{
			return Def<LevelDef>.Get(value);
		}
	}
}
