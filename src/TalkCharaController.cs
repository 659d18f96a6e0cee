/*
 * Drives every blend shape of the assigned mesh with a sine wave each frame, so the weights
 * oscillate between 0 and 0.1.
 */
using UnityEngine;

public class TalkCharaController : MonoBehaviour
{
  [SerializeField]
  SkinnedMeshRenderer m_renderer = null;
  int m_shapeCount = 0;
  
  void Awake()
  {
    m_shapeCount = m_renderer.sharedMesh.blendShapeCount;
  }

  void Update()
  {
    for (int i = 0; i < m_shapeCount; ++i)
    {
      // インスタンスごとに喋るタイミングをずらすためにgetinstanceidを加算してる。
      m_renderer.SetBlendShapeWeight(i, (Mathf.Sin(Time.time * 5.0f + i * 40 + GetInstanceID()) + 1.0f) * 0.05f);
    }
  }
}
