/*
 * Builds a train from one lead model and five carriages loaded from Resources under Mobs/,
 * parented so they move as one, and runs it along a rail path starting at a building. Initialize
 * must succeed before Move is called; on failure the object destroys itself and returns false.
 */
using UnityEngine;

using President.Models;
using President.ViewModels;

namespace President.Grid
{
    public class MobTrain : MonoBehaviour
    {
        [SerializeField] string m_leadFilename = string.Empty;
        [SerializeField] string m_carryFilename = string.Empty;
        
        [SerializeField] float m_speed = 100.0f;
        [SerializeField] float m_leadLength = 51.8f;
        [SerializeField] float m_carryLength = 35.0f;

        [SerializeField] Vector3 m_offset = new Vector3(0, 0, -1000.0f);
        
        GameObject m_charactor;


        IMobMovement m_movement;
		
		public bool Initialize(UserModel user, BuildingModel start)
		{
			// lead
            string filePath = "Mobs/" + m_leadFilename;
            GameObject temp;
            Debug.Log (filePath);
            temp = (GameObject)Instantiate(Resources.Load(filePath));

            m_charactor = temp;
            m_charactor.transform.parent = this.transform;
            m_charactor.transform.localPosition = Vector3.zero;
            m_charactor.transform.localScale = Vector3.one * 0.7f;

            // carry
            filePath = "Mobs/" + m_carryFilename;
            var prefab = Resources.Load(filePath);
            
            // Each carriage sits behind the lead along negative z. With the default lengths the
            // third (i = 2) sits at -51.8 - 2 * 35 = -121.8.
            for (int i = 0; i < 5; i++) {
            	temp	= (GameObject)Instantiate(prefab);
				temp.transform.parent = m_charactor.transform;
				temp.transform.localPosition = new Vector3(0, 0, -m_leadLength - m_carryLength * i);
				temp.transform.localScale = Vector3.one * 0.7f;
            }
            
            // Without a rail path from start, the train removes itself.
            m_movement = CreateRandomMovement.StartBuilding<RailPath>(start);
			
			if(m_movement == null)
			{
				GameObject.Destroy(gameObject);
				return false;
			}
			
			return true;
        }
        
		// 建物内でのデルタ秒分だけ移動
        public void Move(float delta)
        {
            Vector3 position;
            float angleDegree;

            // The distance is delta times m_speed, so at 100 a 0.5 second step moves 50 units. The
            // offset is added afterwards, and the lead gets the same -30 tilt and 45 degree turn
            // as Mob.Roate.
            m_movement.MovePosition(delta * m_speed, true, out position, out angleDegree);
            
            transform.localPosition = (position + m_offset);
			m_charactor.transform.localRotation = Quaternion.identity;
          	m_charactor.transform.Rotate(-30, 0, 0);
           	m_charactor.transform.Rotate(0, 45f + angleDegree, 0);
        }
	}
}
