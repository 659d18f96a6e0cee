/*
 * Keeps one of its RadioButtons selected. Each button reports activation to OnActive, which clears
 * the other buttons' Toggle and sends the chosen index to Method on Receiver.
 */
using UnityEngine;

public class RadioButtonGroup : MonoBehaviour {
		public RadioButton[]	Buttons;
		public GameObject   	Receiver;
		public string			Method;
	
		
		void Awake(){
				for(int i = 0 ; i < Buttons.Length ; ++i)
			{
					RadioButton button = Buttons[i];
					button.OnActive = OnActive;
			}
		}
	/// <summary>
	/// Initialize the buttons with the specified names.
	/// </summary>
	/// <param name="names">Names.</param>
	public void Initialize(string[] names){
			for (int i = 0 ; i < Buttons.Length ; ++i)
		{
				RadioButton button = Buttons[i];
				// Buttons beyond names.Length are hidden, and surplus names are ignored.
				if(i < names.Length){
						var name = names[i];
						button.gameObject.SetActive(true);	
						button.ButtonName = name;
				}else{
						button.gameObject.SetActive(false);	
				}
				
				// The first button is selected on every Initialize call.
				if(i == 0){
						button.OnClick(this.gameObject);		// 선택 설정
				}
			
				button.OnActive = OnActive;						// 액션 설정
		}
	}
	
	public void SetButton(int index){
			Buttons[index].OnClick(this.gameObject);
	}

		void Start ()
		{
	
		}
	
		private void OnActive (RadioButton b)
		{
				for (int i = 0 ; i < Buttons.Length ; ++i)
			{
					RadioButton button = Buttons[i];
					if (button == b) {
							if (Receiver != null) {
									// The index sent is the button's array position, so activating
									// the third button sends 2.
									Receiver.SendMessage (Method, i);
							}
					} else {
							button.Toggle = false;
					}
			}
		}
}
