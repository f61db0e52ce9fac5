using UnityEngine;

[System.Serializable]
public class Symbol
{
	public string name;
	public Rect textureBounds;
	
	public Rect uvAdjust;
	public void Initialize(SpriteBatch sb) {
	}
}

public class Atlas : ReloadableMonoBehaviour
{
    public Texture2D textureSheet;
    public Symbol[] symbols;

    public void Initialize() {
    }
}
