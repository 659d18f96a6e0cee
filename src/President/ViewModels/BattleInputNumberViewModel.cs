/*
 * Holds the commands for a numeric keypad (digits, clear and forward) and the entered party number
 * string. Each command starts as an empty action, so a button can fire before the screen assigns a
 * real handler.
 */
namespace President.ViewModels
{
	using UnityEngine;
	using President.Models;

	public class BattleInputNumberViewModel : BasicViewModel
	{
		public Command OnForward = () => { };
		public Command OnClear = () => { };
		public Command OnOne = () => { };
		public Command OnTwo = () => { };
		public Command OnThree = () => { };
		public Command OnFour = () => { };
		public Command OnFive = () => { };
		public Command OnSix = () => { };
		public Command OnSeven = () => { };
		public Command OnEight = () => { };
		public Command OnNine = () => { };
		public Command OnZero = () => { };
		public BattleInputNumberViewModel()
		{
		}

		public string partyNumber { get; set; }
	}
}
