/*
 * Glyph rows hold each letter's texture coordinates and pixel metrics. FontAtlas files the glyphs
 * by letter on the first lookup, and TextField reads them to lay out text.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Glyph {
    public string letter;
	public float u0;
	public float u1;
	public float v0;
	public float v1;
    public float pixelOffsetX;
    public float pixelOffsetY;
    public float pixelWidth;
    public float pixelHeight;
    public float actualWidth;
}

public class FontAtlas : ReloadableMonoBehaviour {
    const int kAsciiStart = 32;
    const int kAsciiEnd = 127;
    Dictionary<char, Glyph> mDict;

    public int fontSize;
    public float ascent;
    public Glyph[] glyphs;
    public Texture2D image;

    public void ReleaseTexture() {
    }

    // Files the glyphs by their letter for GetGlyph.
    public void SortGlyphs() {
        mDict = new Dictionary<char, Glyph>();
        foreach (Glyph glyph in glyphs) {
            // Only the first character of the letter is used. When two glyphs share it, the later
            // one wins.
            mDict[glyph.letter[0]] = glyph;
        }
    }

    // The glyph of the letter, or null when the font has none.
    public Glyph GetGlyph(char letter) {
        // The dictionary is built on the first lookup if SortGlyphs has not run yet.
        if (mDict == null) {
            SortGlyphs();
        }
        Glyph glyph;
        mDict.TryGetValue(letter, out glyph);
        return glyph;
    }
}
