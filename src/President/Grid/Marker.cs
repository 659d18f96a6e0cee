/*
 * Spawns a marker from a resource prefab and, every LateUpdate, places it at grid cell (x, y)
 * pushed 1000 units along +z.
 */
using UnityEngine;
namespace President.Grid
{
	public class Marker : MonoBehaviour
	{
		int m_x;
		int m_y;

		void Setup(int x,int y)
		{
			m_x = x;
			m_y = y;
		}

		void LateUpdate()
		{
			transform.position = GridFacade.GridToWorld(new Vector3(m_x, m_y, 0)) + Vector3.forward * 1000;
		}

		public static void Create(int x, int y)
		{
			GameObject go = Instantiate(Resources.Load("Common/Marker", typeof(GameObject))) as GameObject;
			Marker mk = go.GetComponent<Marker>();
			mk.Setup(x, y);
		}
	};
};
