/*
 * Registers a CREATE_SABOTEUR skill that inherits all plant-item skill behaviour unchanged.
 */
namespace President.Models.Skills
{
	[SubClass(PassiveSkillType.CREATE_SABOTEUR)]
	[StaticSerializable]
	public class CreateSaboteurPassiveSkill : PlantItemPassiveSkill
	{	}
}
