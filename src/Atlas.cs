using UnityEngine;

[System.Serializable]
public class Symbol
{
	public string name;
	public Rect textureBounds;
	
	public Rect uvAdjust;
	// uvAdjust: the symbol's place in the batch's texture sheet as texture coordinates (textureBounds
	// counts pixels down from the sheet's top left, texture coordinates up from its bottom left).
	public void Initialize(SpriteBatch sb) {
		Texture2D sheet = sb.mAtlas.textureSheet;
		uvAdjust = new Rect(textureBounds.x / sheet.width, 1f - (textureBounds.y + textureBounds.height) / sheet.height,
			textureBounds.width / sheet.width, textureBounds.height / sheet.height);
	}
}

public class Atlas : ReloadableMonoBehaviour
{
    public Texture2D textureSheet;
    public Symbol[] symbols;

    public void Initialize() {
    }

    internal struct SymbolImpl
    {
        public SymbolImpl(Symbol s)
        {
        
        }
    }
}
