using System;

/// <summary>
/// Flip and rotation bits that can be combined, placed at bits 24 to 26 of an int, with None as
/// zero.
/// </summary>
[Flags]
public enum tk2dTileFlags
{
	None = 0,
	FlipX = 0x01000000,
	FlipY = 0x02000000,
	Rot90 = 0x04000000
}
