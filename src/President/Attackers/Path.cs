/*
 * Turns a polyline of 2D points into a path that can be sampled by distance travelled or by
 * fraction of total length. Cumulative segment lengths are computed once in the constructor, so
 * each lookup only scans for the segment that contains the requested distance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Attackers
{
	public class Path
	{
        /// <summary>
        /// Cumulative distance from the first point to each point, with index 0 left at 0; for
        /// example, points (0,0), (3,4), (3,10) give 0, 5, 11.
        /// </summary>
        private float[] m_distances;
        public Path(IEnumerable<Vector2> list)
        {
            points = list.ToList();
            m_distances = new float[points.Count];
            float distance = 0;
            for (int i = 1; i < points.Count; ++i)
            {
                distance += Vector2.Distance(points[i], points[i - 1]);
                m_distances[i] = distance;
            }
        }

        public List<Vector2> points {private set; get;}
        public float length { get { return m_distances.Last(); } }

        public Vector2 GetByDistance(float distance)
        {
            if(points.Count <= 1)
            {
                return points.Last();
            }
            if(distance >= m_distances.Last())
            {
                return points.Last();
            }
            if(distance <= 0.0f)
            {
                return points.First();
            }
            // The checks above ensure 0 < distance < total, so the first index whose cumulative
            // value exceeds distance marks the segment. A zero-length segment is never picked, so
            // needDistance is not zero. In the example above, distance 7 picks i=2 and lerps 2/6
            // of the way, giving (3,6).
            for(int i = 1; i < points.Count; i++)
            {
                if(distance < m_distances[i])
                {
                    var needDistance = Mathf.Abs(m_distances[i] - m_distances[i-1]);
                    var toCurrentDistance = Mathf.Abs(distance - m_distances[i-1]);
                    return Vector2.Lerp(points[i - 1], points[i], toCurrentDistance / needDistance);
                }
            }
            throw new InvalidOperationException();
        }

        public Vector2 GetByRate(float rate)
        {
            return GetByDistance(m_distances.Last() * rate);
        }

        /// <summary>
        /// Central difference over a window of the given width centred on distance. Near either end
        /// the samples clamp to the endpoints, so the vector gets shorter there.
        /// </summary>
        public Vector2 GetDiffByDistance(float distance, float width)
        {
            return GetByDistance(distance + width * 0.5f) - GetByDistance(distance - width * 0.5f);
        }


    }

}
