/*
 * Shows a 0-to-1 value as a vertical bar in one of three ways. It can clip a clipped sprite's top
 * edge, set a transform's Y scale, or resize a sliced sprite's height. Only the first of these
 * that is assigned is used. Setting Value clamps it, updates the bar only while playing, and
 * raises the completion event and optional SendMessage once each time the value reaches 1. For the
 * sliced case, full and empty heights are measured once, and heights in between are interpolated.
 */
using System;
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/tk2dUIVerticalProgressBar")]
public class tk2dUIVerticalProgressBar : MonoBehaviour
{
    public Transform                 scalableBar;
    public tk2dClippedSprite        clippedSpriteBar;
    public tk2dSlicedSprite         slicedSpriteBar;

    /// <summary>
    /// Raised once on reaching 1; it fires again only after the value has dropped below 1.
    /// </summary>
    public event System.Action        OnProgressComplete;

    /// <summary>
    /// Set after the first measuring call, even if no sliced sprite was assigned then, so a sliced
    /// sprite assigned later is never measured.
    /// </summary>
    bool                            initializedSlicedSpriteDimensions = false;

    Vector2                            emptySlicedSpriteDimensions             = Vector2.zero;
    Vector2                            fullSlicedSpriteDimensions                = Vector2.zero;
    Vector2                            currentDimensions                        = Vector2.zero;

    [SerializeField]
    float                            percent                 =    0.0f;        // value in range of 0.0f to 1.0f

    bool                            isProgressComplete         = false;

    public GameObject                sendMessageTarget             = null;            // (optional) send messages to target gameObject
    public string                    SendMessageOnProgressCompleteMethodName            = string.Empty;        // save name of method to sendMessage to when progress is complete




    void Start()
    {
        // Measuring before applying Value records the sliced sprite's designed size as full, not a
        // size already shrunk by the value.
        InitializeSlicedSpriteDimensions();

        Value = percent;
    }

    // **** Public Properties  ****
    public float Value
    {
        get { 
            return percent; 
        } 
        
        set
        {   
            // Clamping turns values above 1 into exactly 1, so the completion check below can
            // compare for equality.
            percent = Mathf.Clamp(value, 0.0f, 1.0f );     

            // Outside play mode only the clamped value is stored; the bar is not touched.
            if ( Application.isPlaying )
            {
                if ( clippedSpriteBar != null )
                {
                    // Clip height follows the value, e.g. 0.5 shows the bottom half.
                    clippedSpriteBar.clipTopRight = new Vector2(1.0f, this.Value);

                }
                else if ( scalableBar != null )
                {    
                    scalableBar.localScale = new Vector3(scalableBar.localScale.x, Value, scalableBar.localScale.z);
                }
                else if ( slicedSpriteBar != null )
                {
                    InitializeSlicedSpriteDimensions();
                    // Example: full height 100, empty height 20 and Value 0.5 gives 60; width
                    // stays at the full width.
                    float height = Mathf.Lerp( emptySlicedSpriteDimensions.y, fullSlicedSpriteDimensions.y, Value );

                    currentDimensions.Set(fullSlicedSpriteDimensions.x, height);
                    slicedSpriteBar.dimensions = currentDimensions;
                }

                if ( isProgressComplete == false && Value == 1.0f )
                {
                    // **** Progress is complete - do something!  ****
                    isProgressComplete = true;

                    if ( OnProgressComplete != null )
                    {
                        OnProgressComplete();
                    }

                    if ( sendMessageTarget != null && SendMessageOnProgressCompleteMethodName.Length > 0 )
                    {
                        // RequireReceiver makes Unity log an error if the target has no method of
                        // that name.
                        sendMessageTarget.SendMessage( SendMessageOnProgressCompleteMethodName, this, SendMessageOptions.RequireReceiver );
                    }
                }
                else if ( isProgressComplete == true && Value < 1.0f )
                {
                    isProgressComplete = false;                    // progress is not complete - reset flag
                }
             }
        }
    }

    /// <summary>
    /// Measures the sliced sprite at most once; later calls return without doing anything.
    /// </summary>
    void InitializeSlicedSpriteDimensions()
    {
        // measure and initialize empty/full dimensions

        if ( initializedSlicedSpriteDimensions == false )
        {
            if ( slicedSpriteBar != null )
            {
                tk2dSpriteDefinition def = slicedSpriteBar.CurrentSprite;
                Vector3 b = def.boundsData[1];

                // Whatever dimensions the sprite has at the first call become the full size.
                fullSlicedSpriteDimensions = slicedSpriteBar.dimensions;
                // Empty height is the sum of the top and bottom borders multiplied by the sprite
                // bounds' Y and divided by the texel height, so at zero the bar is as short as its
                // borders allow.
                emptySlicedSpriteDimensions.Set(fullSlicedSpriteDimensions.x, (slicedSpriteBar.borderBottom + slicedSpriteBar.borderTop) * b.y / def.texelSize.y );
            }

            initializedSlicedSpriteDimensions = true;
        }

    }

}
