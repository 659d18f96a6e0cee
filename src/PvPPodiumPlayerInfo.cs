using UnityEngine;

/// <summary>
/// Holds references to the name and population texts of one podium entry for other code to fill in.
/// </summary>
public class PvPPodiumPlayerInfo : MonoBehaviour
{
		[SerializeField]
		private TextMeshHelper nameText;
		public TextMeshHelper NameText { get { return nameText; } }
		[SerializeField]
		private tk2dTextMesh peopleNum;
		public tk2dTextMesh PeopleNum { get { return peopleNum; } }
	
		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{
		
		}
}
