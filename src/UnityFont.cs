/*
 * Selects a font variant by integer scale; 2, 3, 4 and 15 have their own fields, and any other
 * value returns the base font.
 */
using UnityEngine;
using System;

[Serializable] public class UnityFont
{
	public	Font					font;
	public	Font					font2x;
	public	Font					font3x;
	public	Font					font4x;
	public 	Font					font15x;
	
	public Font Get(int scale)
	{
		if(scale == 2) 		return font2x;
		if(scale == 3) 		return font3x;
		if(scale == 4) 		return font4x;
		if(scale == 15)		return font15x;
		
		return font;
	}
}
