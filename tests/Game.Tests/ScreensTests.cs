using UnityEngine;
using Xunit;

// The screens as a scene holds them: each built from an Anim prefab of layers with their sprites
// and text fields below a sprite batch.
public class ScreensTests : GameTest
{
    static T Child<T>(Component parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    // An anim prefab with one layer per name, each holding a text field.
    static Anim AnimPrefab(params string[] layers)
    {
        return Make<SpriteBatch>("Prefab", b =>
        {
            Atlas atlas = b.gameObject.AddComponent<Atlas>();
            atlas.textureSheet = new Texture2D { width = 64, height = 64 };
            atlas.symbols = new Symbol[0];
            b.gameObject.AddComponent<Anim>();
            foreach (string name in layers)
            {
                Child<TextField>(Child<AnimLayer>(b, name), name + "Text");
            }
        }).GetComponent<Anim>();
    }

    static string Text(Component ui, string layer)
    {
        return ui.GetComponentInChildren<Anim>()[layer].GetComponentInChildren<TextField>().currentText;
    }

    [Fact]
    public void HudShowsGearsTimeAndZaps()
    {
        Make<UpdateMgr>("Managers");
        Make<GameEventMgr>("Events");
        Make<BillingMgr>("Billing");
        Purchase purchase = Make<Purchase>("Purchase", p => p.DB = new Purchase.ItemData[0]);
        purchase.savedGearData.sync_gearCount.current = 100;
        purchase.savedGearData.sync_lifetimeGearCount.current = 100;
        GameStatus status = Make<GameStatus>("Status");
        Anim prefab = AnimPrefab("gear", "time", "zaps");
        HUD hud = Make<HUD>("HUD", h => { h.hudPrefab = prefab; h.maxZaps = 3; });
        Host.RunFrames(2, 0.01f);
        Assert.Equal("100", Text(hud, "gear"));

        purchase.SpendMoney(30);
        status.EarnZap(1);
        Host.RunFrames(65, 1f);
        Assert.Equal("70", Text(hud, "gear"));
        Assert.Equal("1:05", Text(hud, "time"));
        Assert.Equal("1/3", Text(hud, "zaps"));
    }
}
