/*
 * When the bool at the target path is true, every string from the "slideInMessages" value is
 * queued on the CatchingCatInfoAnimator on this object, and then that animator is played.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Binders
{
    public class CatchingCatInfoBinder : Binder
    {
        [SerializeField]
        string m_targetPath;

        override public IEnumerable<string> GetTargets()
        {
            yield return m_targetPath;
        }

        override public void Refresh()
        {
            var isOpen = this.GetValue<bool>(m_targetPath);

            if(isOpen == true)
            {
                var anime = GetComponent<CatchingCatInfoAnimator>();

                // Without an animator on this object nothing is queued or played, even when the
                // flag is true.
                if (anime != null)
                {
                    var messages = GetValue("slideInMessages");

                    // A null value, or one that is not a sequence of strings, skips the queueing,
                    // but Play still runs.
                    if(messages is IEnumerable<string>)
                    {
                        foreach (string mess in (messages as IEnumerable<string>))
                        {
                            anime.Enqueue(mess);
                        }              
                    }

                    anime.Play();
                }
            }
        }			
    }
}
