/*
 * Holds a fixed palette of seventeen public Color fields that the constructor fills through
 * InitializeColors. The fields stay writable, so any holder of an instance can replace an entry
 * after construction.
 */
using System.Drawing;

namespace Janus.Windows.Ribbon;

internal class BlueColorTable
{
	public Color Color1;

	public Color Color2;

	public Color Color3;

	public Color Color4;

	public Color Color5;

	public Color Color6;

	public Color Color7;

	public Color Color8;

	public Color Color9;

	public Color Color10;

	public Color Color11;

	public Color Color12;

	public Color Color13;

	public Color Color14;

	public Color Color15;

	public Color Color16;

	public Color Color17;

	public BlueColorTable()
	{
		InitializeColors();
	}

	/// <summary>
	/// Each three-argument FromArgb call yields a fully opaque color with alpha 255. Calling this
	/// again would overwrite any entries a caller changed, but only the constructor calls it here.
	/// </summary>
	private void InitializeColors()
	{
		Color1 = Color.FromArgb(87, 104, 144);
		Color2 = Color.FromArgb(227, 229, 231);
		Color3 = Color.FromArgb(231, 239, 245);
		Color4 = Color.FromArgb(200, 212, 225);
		Color5 = Color.FromArgb(182, 196, 216);
		Color6 = Color.FromArgb(60, 110, 176);
		Color7 = Color.FromArgb(190, 208, 232);
		Color8 = Color.FromArgb(202, 223, 250);
		Color9 = Color.FromArgb(170, 203, 246);
		Color10 = Color.FromArgb(233, 241, 253);
		Color11 = Color.FromArgb(23, 73, 138);
		Color12 = Color.FromArgb(156, 187, 229);
		Color13 = Color.FromArgb(164, 199, 246);
		Color14 = Color.FromArgb(110, 166, 240);
		Color15 = Color.FromArgb(202, 222, 249);
		Color16 = Color.FromArgb(66, 75, 99);
		Color17 = Color.FromArgb(110, 126, 166);
	}
}
