/*
 * Applies a Color value to any tk2d sprite, Unity TextMesh or tk2d text mesh found on this object.
 * With m_materialColor set, the color goes to the MeshRenderer's material instead and those
 * components are left alone.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Binders
{
	public class ColorBinder : Binder
	{		
		[SerializeField]
		private string m_targetPath;
        [SerializeField]
        private bool m_materialColor;

        tk2dBaseSprite m_sprite;
        TextMesh m_text;
        tk2dTextMesh m_spriteMesh;

		override public IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}

        protected override void AwakeImpl()
        {
            // These components are looked up once here, so components added later are not colored.
            m_sprite = GetComponent<tk2dBaseSprite>();
            m_text = GetComponent<TextMesh>();
            m_spriteMesh = GetComponent<tk2dTextMesh>();
        }

        public void Set(string path)
        {
            m_targetPath = path;
        }
		
		override public void Refresh()
		{
			var color = this.GetValue<Color>(m_targetPath);
            if (m_materialColor)
            {
                // Renderer.material gives back an instanced copy, so only this object is tinted;
                // the MeshRenderer is looked up again on each refresh.
                GetComponent<MeshRenderer>().material.color = color;
            }
            else
            {
                // Every component present is colored, so a sprite and a text mesh on the same
                // object change together.
                if (m_sprite)
                {
                    m_sprite.color = color;
                }
                if (m_text)
                {
                    m_text.color = color;
                }
                if (m_spriteMesh)
                {
                    m_spriteMesh.color = color;
                }
            }
		}
	}
}
