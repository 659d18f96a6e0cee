/*
 * Provides image resource names for construction stills, broken pieces and waterway pieces through
 * one shared singleton. Waterway images are built once for all sixteen four-bit masks, and still
 * and broken images are chosen from a pair of digits.
 */
using System.Collections.Generic;

namespace President.Models {
  using System.Collections.Generic;

  public class ConstantBuildingImages : Singleton<ConstantBuildingImages> {
    /// <summary>
    /// Keys are two-digit values. A pair and its reverse share one image and differ only by an L or
    /// R suffix, so 12 gives Still21 with L and 21 gives Still21 with R.
    /// </summary>
    public readonly Dictionary<int, GraphicsResourceRepresentation> ConstructionImages = new Dictionary<int, GraphicsResourceRepresentation>{
		{11, new GraphicsResourceRepresentation("CB_bl_Still11_A_01_001_L")}, 
		{12, new GraphicsResourceRepresentation("CB_bl_Still21_A_01_001_L")}, {21, new GraphicsResourceRepresentation("CB_bl_Still21_A_01_001_R")}, 
		{22, new GraphicsResourceRepresentation("CB_bl_Still22_A_01_001_L")}, {23, new GraphicsResourceRepresentation("CB_bl_Still32_A_01_001_L")}, 
		{32, new GraphicsResourceRepresentation("CB_bl_Still32_A_01_001_R")}, {33, new GraphicsResourceRepresentation("CB_bl_Still33_A_01_001_L")}, 
		{24, new GraphicsResourceRepresentation("CB_bl_Still42_A_01_001_L")}, {42, new GraphicsResourceRepresentation("CB_bl_Still42_A_01_001_R")}, 
		{34, new GraphicsResourceRepresentation("CB_bl_Still43_A_01_001_L")}, {43, new GraphicsResourceRepresentation("CB_bl_Still43_A_01_001_R")}, 
		{44, new GraphicsResourceRepresentation("CB_bl_Still44_A_01_001_L")}, 
	};
	
    public Dictionary<int, GraphicsResourceRepresentation> WaterwayImages = new Dictionary<int, GraphicsResourceRepresentation>();
	
    public const string BROKEN_FORMAT = "CB_bl_Broken{0}{1}_A_01_001_{2}";

    /// <summary>
    /// Fills keys 0 to 15, so every mask that GetWaterway can build indexes an existing entry.
    /// </summary>
    public ConstantBuildingImages() {
      for (int i = 0; i < 16; i++) {
        WaterwayImages[i] = new GraphicsResourceRepresentation(FormatImage("CB_rv_{0}{1}{2}{3}_A_01_001", i));
      }
    }

    /// <summary>
    /// Reads bit 0x1 as up and 0x8 as left. The bool overload packs up as 0x8, so connectivity 1
    /// selects image 8.
    /// </summary>
    public GraphicsResourceRepresentation GetWaterway(int connectivity) {
      return GetWaterway((connectivity & 0x1) > 0, (connectivity & 0x2) > 0, (connectivity & 0x4) > 0, (connectivity & 0x8) > 0);
    }

    public GraphicsResourceRepresentation GetWaterway(bool up, bool right, bool down, bool left) {
      var mask = (up ? 0x8 : 0) | (right ? 0x4 : 0) | (down ? 0x2 : 0) | (left ? 0x1 : 0);
      return WaterwayImages[mask];
    }

    /// <summary>
    /// Needs at least two entries. The larger value is written first, and the suffix is R when
    /// shape[0] is larger and L otherwise, so {3,2} and {2,3} differ only in suffix.
    /// </summary>
    public GraphicsResourceRepresentation GetBroken(int[] shape) {
      if (shape[0] > shape[1]) {
        return new GraphicsResourceRepresentation(string.Format(BROKEN_FORMAT, shape[0], shape[1], "R"));
      } else {
        return new GraphicsResourceRepresentation(string.Format(BROKEN_FORMAT, shape[1], shape[0], "L"));
      }
    }

    /// <summary>
    /// A length with no entry falls back to the image for key 11.
    /// </summary>
    public GraphicsResourceRepresentation GetStill(int len) {
      return ConstructionImages.ContainsKey(len) ? ConstructionImages[len] : ConstructionImages[11];
    }

    /// <summary>
    /// Writes bits 0x8, 0x4, 0x2 and 0x1 in that order as 0/1 digits, so 8 fills the format with
    /// 1,0,0,0.
    /// </summary>
    private static string FormatImage(string format, int i) {
      return string.Format(format, (i & 0x8) == 0x8 ? 1 : 0, (i & 0x4) == 0x4 ? 1 : 0, (i & 0x2) == 0x2 ? 1 : 0, (i & 0x1) == 0x1 ? 1 : 0);
    }
  }
}
