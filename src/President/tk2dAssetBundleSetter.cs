/*
 * Keeps a tk2dSprite showing a transparent placeholder until Unity reports it visible, then loads
 * the assigned SpriteRepresentation asynchronously and applies the returned AssetHolder. When it
 * becomes invisible, unless dontUnload is set, it cancels pending delayed loads and releases the
 * holder. m_context is bumped on each load start so callbacks from superseded loads are recognized
 * and their holders released.
 */
using System;
using System.Collections;
using UnityEngine;

namespace President
{
public class tk2dAssetBundleSetter : MonoBehaviour
{
    [HideInInspector]
    public bool monochrome;

    [HideInInspector]
    public float delay;

    bool m_dontUnload = false;
    /// <summary>
    /// Setting true forces a load as if the sprite had become visible, so the asset is held even
    /// while off screen.
    /// </summary>
    public bool dontUnload { get { return m_dontUnload; } set {
        m_dontUnload = value;
        if (m_dontUnload) {
            OnBecameVisible();
        }
    } }

    static tk2dSpriteCollectionData s_nullSprite;

    /// <summary>
    /// Lazily builds one 4x4 fully transparent sprite, shared by all instances as the placeholder.
    /// </summary>
    public static tk2dSpriteCollectionData NullSprite {
        get {
            if (s_nullSprite == null) {
                Texture2D nullTex = new Texture2D(4, 4);
                Color[] fcs = new Color[4 * 4];

                for (int i = 0; i < fcs.Length; ++i) {
                    fcs[i] = new Color(1, 1, 1, 0);
                }
                nullTex.SetPixels(fcs);

                nullTex.Apply(true, true);
                s_nullSprite = tk2dSpriteCollectionData.CreateFromTexture(nullTex,
                    tk2dSpriteCollectionSize.Default(),
                    new Rect(0, 0, 4, 4), new Vector2(0, 0));
                s_nullSprite.material.shader = Shader.Find("President/GUISprite");
            }

            return s_nullSprite;
        }
    }

    void Awake()
    {
        SetInvisible();
    }
    
    void SetInvisible()
    {
        GetComponent<tk2dSprite>().SetSprite(NullSprite, "Unnamed");
    }
    
    void OnBecameVisible()
    {
        m_visible = true;

        TryLoad();
    }

    void OnBecameInvisible()
    {
        if (!dontUnload) {
            StopAllCoroutines();
            m_visible = false;

            DiscardHolder();
        }
    }

    void TryLoad()
    {
        // Loads only while visible, with a representation assigned and no holder already held.
        if (!m_visible || m_rep == null || m_holder != null) {
            return;
        }

        SetInvisible();
        StopAllCoroutines();

        // Pre-increment gives this load a new context number that invalidates callbacks of any
        // earlier load.
        StartCoroutine(_TryLoad(m_rep, ++m_context));
    }

    int m_context;
    AssetHolder m_holder;
    SpriteRepresentation m_rep;
    bool m_visible;

    IEnumerator _TryLoad(SpriteRepresentation rep, int context)
    {
        if (delay > 0) {
            yield return new WaitForSeconds(delay);
        }

        rep.Load(OnCompleteLoad(rep, context));
    }



    public void SetSprite(SpriteRepresentation rep)
    {
        // Reassigning an equal representation keeps the current load or holder untouched.
        if (rep.Equals(m_rep)) { return; }

        m_rep = rep;
        DiscardHolder();

        TryLoad();
    }

    Action<AssetHolder> OnCompleteLoad(SpriteRepresentation rep, int context)
    {
        return (holder) => {
            // Accepts the holder only if no newer load started, the component isn't destroyed
            // (Unity's overloaded bool check) and the representation is unchanged; otherwise it is
            // released at once.
            if (context == m_context && this && m_rep.Equals(rep)) {
                using (new LoggingContext(this)) {
                    m_holder = holder;
                    rep.Apply(m_holder, GetComponent<tk2dSprite>(), monochrome);
                }
            }
            else {
                holder.RequestRelease("default");
            }
        };
    }

    void DiscardHolder()
    {
        if (m_holder != null) {
            m_holder.RequestRelease("default");
            m_holder = null;
        }
    }

    void OnDestroy()
    {
        DiscardHolder();
    }
}
}
