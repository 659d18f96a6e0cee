/*
 * Holds a static setup method that takes a Session and has an empty body.
 */
using UnityEngine;

using President.App;
using President.Models;

namespace President
{
    public class DebugMain
    {
        public static void DebugSetup(Session session)
        {
          }
    }
}
