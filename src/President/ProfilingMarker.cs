/*
 * Records the elapsed time and the change in managed memory between consecutive labeled marks, and
 * writes them to the Unity log. Every public method is conditional on ENABLE_MARK_BASED_PROFILE,
 * so calls to them disappear from builds without that symbol. Mark closes the interval opened by
 * the previous mark and opens a new one, and Dump totals the intervals and logs one line for each.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace President
{
    public class ProfilingMarker : Singleton<ProfilingMarker>
    {
        class MarkerEntry
        {
            public string start;
            public string end;
            public float duration;
            public long mem;
        }

        string m_last;
        List<MarkerEntry> m_entries = new List<MarkerEntry>();
        Stopwatch sw = new Stopwatch();
        long m_lastMemory;

        [Conditional ("ENABLE_MARK_BASED_PROFILE")]
        public void Mark (string label)
        {
            var currentMem = GC.GetTotalMemory (false);

            // The first Mark only starts the stopwatch; each later Mark adds an entry running from
            // the previous label to this one.
            if (sw.IsRunning) {
                sw.Stop ();
                // GC.GetTotalMemory(false) does not force a collection, so the memory delta can be
                // negative if a collection ran between marks.
                var entry = new MarkerEntry {
                    start = m_last,
                    end = label,
                    duration = (float)sw.Elapsed.TotalSeconds,
                    mem = currentMem - m_lastMemory
                };
                m_entries.Add (entry);
                sw.Reset ();
            }
            m_lastMemory = currentMem;
            m_last = label;
            sw.Start ();
        }

        [Conditional ("ENABLE_MARK_BASED_PROFILE")]
        public void Clear ()
        {
            // The stopwatch keeps running, so the next Mark still records an interval, with a null
            // start label.
            m_last = null;
            m_entries.Clear ();
        }

        [Conditional ("ENABLE_MARK_BASED_PROFILE")]
        public void Dump ()
        {
            float sumTime = 0;
            long sumMem = 0;
            var builder = new StringBuilder ();
            builder.Append ("PROFILING INFO\n\n");
            foreach (var entry in m_entries) {
                sumTime += entry.duration;
                sumMem += entry.mem;
                builder.Append (string.Format ("{0:0.00000} {1} - {2}, {3}\n", entry.duration, entry.start, entry.end, entry.mem));
            }
            // With entries of 0.5 and 0.25 seconds, the total line reads sum: 0.75 followed by the
            // memory total.
            builder.Append (string.Format ("sum: {0}, {1}", sumTime, sumMem));
            var reader = new StringReader (builder.ToString ());
            var line = string.Empty;
            // Logging line by line gives each row its own Unity console entry.
            do {
                line = reader.ReadLine ();
                if (line != null) {
                    UnityEngine.Debug.Log (line);
                }
            } while (line != null);
        }
    }
}
