/*
 * Reports loading progress from elapsed time alone, rising linearly from 0 at construction to 1
 * after five seconds; for example, 2.5 seconds gives 0.5.
 */
namespace President.Grid
{
    using UnityEngine;
    
    public class GridLoadingContext : IProgressable
    {
        
        float m_startedAt;
        
        public GridLoadingContext()
        {
            this.m_startedAt = Time.time;
        }
        
        float IProgressable.value
        {
            get
            {
                return Mathf.Clamp01((Time.time - this.m_startedAt) / 5f);
            }
        }
    }
}
