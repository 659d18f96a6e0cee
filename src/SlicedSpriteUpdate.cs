using UnityEngine;

/// <summary>
/// 트림된 이미지일 경우 원본 이미지 크기로 조절
/// </summary>
[RequireComponent(typeof(tk2dSlicedSprite))]
[ExecuteInEditMode]
public class SlicedSpriteUpdate : MonoBehaviour {
	private tk2dSlicedSprite m_sprite;
	
	[SerializeField]
	private Vector2 m_dimensions = Vector2.zero;
	
	/// <summary>
	/// Dimensions are cut to whole numbers, so 10.7 by 20.2 becomes 10 by 20.
	/// </summary>
	public void Awake()
	{
		m_sprite = GetComponent<tk2dSlicedSprite>();
		int iWidth,iHeight;
		iWidth = (int)m_dimensions.x;
		iHeight = (int)m_dimensions.y;
		m_sprite.dimensions = new Vector2(iWidth, iHeight);
	}
	
	// 프레임마다 밀릴 수도 있으니깐..
	public void LateUpdate()
	{
		int iWidth,iHeight;
		iWidth = (int)m_dimensions.x;
		iHeight = (int)m_dimensions.y;
		m_sprite.dimensions = new Vector2(iWidth, iHeight);
	}
}
