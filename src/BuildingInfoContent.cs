/*
 * One stackable block of the building info panel, identified by m_tag and drawn in the scene view
 * as a wire box of size m_size; BuildingInfo reads both values to place and size the blocks.
 */
using UnityEngine;

public class BuildingInfoContent : MonoBehaviour
{
	[SerializeField] 
	protected string m_tag;

	[SerializeField] 
	protected Vector2 m_size = new Vector2(300, 100);
	
	public Vector2 size { get { return m_size; } }
	
	/// <summary>
	/// Returns the serialized m_tag rather than the GameObject tag; BuildingInfo matches against
	/// this value.
	/// </summary>
	public string tag { get { return m_tag; } }

	protected void OnDrawGizmos()
	{
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube(Vector3.zero, m_size);
	}
}
