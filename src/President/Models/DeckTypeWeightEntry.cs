/*
 * Pairs a building type reference with a float rate, both read from serialized fields, and exposes
 * the rate through IHasRate.
 */
using President.Models;
using President.Models.Defs;

namespace President.Models {
  public class DeckTypeWeightEntry : IHasRate {
    [SerializableField("type")] public Def<BuildingTypeDef>.Ref type;
    [SerializableField("rate")] public float rate;
    float IHasRate.rate { get { return rate; } }
  }
}
