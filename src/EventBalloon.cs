/*
 * Shows and hides a talk balloon by scaling it to zero, waiting two frames, then playing a fade-in
 * on the first child Animator found and restoring full scale, optionally fading out after a delay.
 * It also reports the x positions of two anchor objects as the right and left edges for talk
 * characters.
 */
using UnityEngine;
using System.Collections;
using President;
using President.Views;
using President.TalkChara;

[IgnoreWhenNotReady]
[UnselectGrid]
[DontLock]
public class EventBalloon : MonoBehaviour, ITalkCharacterContainer
{
    [SerializeField] GameObject m_charaBaseR;
    [SerializeField] GameObject m_charaBaseL;
    [SerializeField] GameObject m_background;
    [SerializeField] GameObject m_balloon;

    float ITalkCharacterContainer.GetRightEdge()
    {
        return m_charaBaseR.transform.position.x;
    }

    float ITalkCharacterContainer.GetLeftEdge()
    {
        return m_charaBaseL.transform.position.x;
    }

    public void FadeInBottom()
    {
        FadeInBottom( false, 0f );
    }

    public void FadeInBottom( bool autoHide, float delay )
    {
        // Zero scale keeps the balloon invisible during the two frames before the coroutine plays
        // the fade-in.
        this.gameObject.transform.localScale = Vector3.zero;
        StartCoroutine( AnimateModel( autoHide, delay ) );
    }

    public void FadeOutBottom()
    {
        Animator man = GetComponentInChildren<Animator>();
        if( man != null ) man.Play( "FadeOutBottomPenny" );
    }

    private IEnumerator AnimateModel( bool autoHide, float delay )
    {
        // The Animator is looked up only after these two frames; if none exists, the scale is
        // still restored without animation.
        yield return null;
        yield return null;
        Animator man = GetComponentInChildren<Animator>();
        if( man != null ) man.Play( "FadeInBottomPenny" );
        this.gameObject.transform.localScale = Vector3.one;
        if( autoHide )
        {
            // The delay is in scaled game time; for example, 2f hides the balloon two seconds
            // after it appears.
            yield return new WaitForSeconds( delay );
            FadeOutBottom();
        }
    }
}
