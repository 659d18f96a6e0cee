/*
 * Rounds float or double values to int or long. Halves go to the even neighbour, so 2.5 gives 2.
 */
using System;
using UE = UnityEngine;
namespace President {
  public class Round {
    public static int ToInt(double value) {
      return (int)UnityEngine.Mathf.Round((float)value);
    }

    public static int ToInt(float value) {
      return (int)UnityEngine.Mathf.Round(value);
    }

    public static long ToLong(double value) {
      return (long)System.Math.Round(value);
    }

    public static long ToLong(float value) {
      return (long)UnityEngine.Mathf.Round(value);
    }
  }
}
