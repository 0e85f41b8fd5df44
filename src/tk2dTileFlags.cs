/*
 * Flip and rotation flags in bits 24 to 26, combinable as a mask.
 */
using System;

[Flags]
public enum tk2dTileFlags
{
	None		= 0,
	FlipX       = (1 << (24 + 0)),
    FlipY       = (1 << (24 + 1)),
    Rot90       = (1 << (24 + 2))
}
