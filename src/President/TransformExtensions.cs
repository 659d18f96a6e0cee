/*
 * Collects helpers for Unity transforms and two small pair types. Fluent setters replace one
 * coordinate of the local position or scale, and the Update methods write a value only when it
 * differs from the current one. TransformMarker components add themselves to a static table under
 * their serialized tag while enabled and remove themselves when disabled. TransformMarkerRetriever
 * looks markers up by tag through that table. STuple and CTuple are a value-type and a
 * reference-type pair; CTuple adds field-wise equality and ordering.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace President
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Assigning parent keeps the world transform, which can leave a non-unit local scale, so
        /// the scale is reset after parenting.
        /// </summary>
        public static void Setup(this Transform transform, Transform parent, Vector3 localPos)
        {
            transform.parent = parent;
            transform.localPosition = localPos;
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Returning the same transform allows chains such as t.LocalX(1).LocalY(2).
        /// </summary>
        public static Transform LocalX(this Transform v, float val)
        {
            v.localPosition = new Vector3(val, v.localPosition.y, v.localPosition.z);
            return v;
        }

        public static Transform LocalY(this Transform v, float val)
        {
            v.localPosition = new Vector3(v.localPosition.x, val, v.localPosition.z);
            return v;
        }

        public static Transform LocalZ(this Transform v, float val)
        {
            v.localPosition = new Vector3(v.localPosition.x, v.localPosition.y, val);
            return v;
        }

        public static Transform ScaleX(this Transform v, float val)
        {
            v.localScale = new Vector3(val, v.localScale.y, v.localScale.z);
            return v;
        }

        public static Transform ScaleY(this Transform v, float val)
        {
            v.localScale = new Vector3(v.localScale.x, val, v.localScale.z);
            return v;
        }

        #region UpdateMethods
        /// <summary>
        /// Unity's Vector3 and Quaternion inequality are approximate, so tiny differences do not
        /// cause a write.
        /// </summary>
        public static void UpdatePosition(this Transform transform, Vector3 pos)
        {
            if (transform.position != pos)
                transform.position = pos;
        }

        /// <summary>
        /// The return value tells the caller whether a write actually happened.
        /// </summary>
        public static bool UpdateLocalPosition(this Transform transform, Vector3 pos)
        {
            if (transform.localPosition != pos)
            {
                transform.localPosition = pos;
                return true;
            }

            return false;
        }

        public static void UpdateRotation(this Transform transform, Quaternion rot)
        {
            if (transform.rotation != rot)
                transform.rotation = rot;
        }

        public static void UpdateLocalRotation(this Transform transform, Quaternion rot)
        {
            if (transform.localRotation != rot)
                transform.localRotation = rot;
        }

        public static void UpdateLocalScale(this Transform transform, Vector3 scale)
        {
            if (transform.localScale != scale)
                transform.localScale = scale;
        }
        #endregion
    }

    [Serializable]
    public class TransformMarkerRetriever
    {
        [SerializeField] private string m_tag;

        public TransformMarkerRetriever(string tag)
        {
            m_tag = tag;
        }

        public UnityEngine.Transform transform
        {
            // Throws NullReferenceException when no marker with this tag is registered, so check
            // isValid first.
            get { return TransformMarker.Retrieve(m_tag).myTransform; }
        }

        public bool isValid
        {
            get { return TransformMarker.Retrieve(m_tag) != null; }
        }
    }

	public class TransformMarker : MonoBehaviour
	{
        [SerializeField]
        private string m_tag;
        public string tag
        {
            get { return m_tag; }
        }

        public Transform myTransform;

        /// <summary>
        /// Maps each tag to the markers registered under it; OnEnable adds a marker and OnDisable
        /// removes it.
        /// </summary>
        private static Dictionary<string, List<TransformMarker>> s_markers = new Dictionary<string, List<TransformMarker>>();

        void Awake()
        {
            // Caches the component's transform for TransformMarkerRetriever to read through
            // myTransform.
            myTransform = transform;
        }

        void OnEnable()
        {
            Register(this);
        }

        void OnDisable()
        {
            Unregister(this);
        }

        public static TransformMarker Retrieve(string tag)
        {
            if (s_markers.ContainsKey(tag))
            {
                // Markers active in the hierarchy come first; otherwise the first registered
                // marker is returned. A tag with no markers gives null.
                foreach (var item in s_markers[tag])
	                if (item.gameObject.activeInHierarchy) // 우선 Active 인 것
		                return item;

	            foreach (var item in s_markers[tag]) // 아니면. 하나라도..
		                return item;
            }

            return null;
        }

        private static void Register(TransformMarker marker)
        {
            // A marker with an empty tag is logged and never registered, so it cannot be
            // retrieved.
            if (string.IsNullOrEmpty(marker.tag))
            {
                Debug.LogError("Invalid Tag Name : " + marker.tag);
                return;
            }

            if (s_markers.ContainsKey(marker.tag) == false)
                s_markers.Add(marker.tag, new List<TransformMarker>());

            // An already listed marker is not added again.
            if (s_markers[marker.tag].Contains(marker))
                return;

            s_markers[marker.tag].Add(marker);
        }

        /// <summary>
        /// A list emptied by unregistering stays in the table, and Retrieve returns null for that
        /// tag.
        /// </summary>
        private static void Unregister(TransformMarker marker)
        {
            if (s_markers.ContainsKey(marker.tag) == false)
            {
                Debug.LogError("Not Found Tag name : " + marker.tag);
                return;
            }

            if (s_markers[marker.tag].Contains(marker) == false)
            {
                Debug.LogError("Not Found marker : " + marker.tag);
                return;
            }

            s_markers[marker.tag].Remove(marker);
        }
	}

    public static class STuple
    {
        public static STuple<FIRST, SECOND> Create<FIRST, SECOND>(FIRST first, SECOND second)
        {
            return new STuple<FIRST, SECOND>(first, second);
        }
    }

    public static class CTuple
    {
        public static CTuple<FIRST, SECOND> Create<FIRST, SECOND>(FIRST first, SECOND second)
        {
            return new CTuple<FIRST, SECOND>(first, second);
        }
    }

    /// <summary>
    /// STuple is a struct, so assignment copies both fields, while CTuple instances are shared by
    /// reference.
    /// </summary>
    public struct STuple<FIRST, SECOND>
    {
        public FIRST first;
        public SECOND second;
        public STuple(FIRST first, SECOND second)
        {
            this.first = first;
            this.second = second;
        }
    }

    public class CTuple<FIRST, SECOND> : 
        IEquatable<CTuple<FIRST,SECOND>>, System.IComparable<CTuple<FIRST,SECOND>>
    {
        public FIRST first;
        public SECOND second;

        public CTuple()
        {

        }

        public CTuple(FIRST first, SECOND second)
        {
            this.first = first;
            this.second = second;
        }

        /// <summary>
        /// Orders by first and compares second only when the firsts are equal. Because the
        /// interface is implemented explicitly, this is reachable only through IComparable, as the
        /// default comparer uses it.
        /// </summary>
        int IComparable<CTuple<FIRST,SECOND>>.CompareTo(CTuple<FIRST,SECOND> other)
        {
            int result = Comparer<FIRST>.Default.Compare(first, other.first);
            if(result == 0)
                return Comparer<SECOND>.Default.Compare(second, other.second);
            
            return result;
        }

        public bool Equals(CTuple<FIRST,SECOND> other)
        {
            if(other == null)
                return false;

            return EqualityComparer<FIRST>.Default.Equals(first, other.first) && 
                EqualityComparer<SECOND>.Default.Equals(second, other.second);
        }

        public override int GetHashCode()
        {
            // XOR of the two field hashes matches Equals, which compares the same two fields. Both
            // fields must be non-null here.
            return first.GetHashCode() ^ second.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a CTuple with the same type arguments becomes null through
            // `as` and compares unequal.
            return Equals(obj as CTuple<FIRST,SECOND>);
        }
    }
}
