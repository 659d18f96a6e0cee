/*
 * Serializable data holding an array of entries, each pairing a class name with an integer score,
 * exposed read-only through Param.
 */
using UnityEngine;

public class ClassList : DataClassBase
{
    [System.Serializable]
    public class InnerClass
    {
        public string ClassName
        {
            get { return m_ClassName; }
            set{ m_ClassName = value; }
        }
        public int Score
        {
            get { return m_Score; }
            set{ m_Score = value; }
        }
		
        [SerializeField]
        int m_Score;
	
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        [SerializeField]
        string m_ClassName = string.Empty;
    }

    public InnerClass[] Param
    {
        get { return m_Param; }
    }

    [SerializeField]
    InnerClass[] m_Param;
}
