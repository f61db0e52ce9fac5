using UnityEngine;

public class LightningFX : ReloadableMonoBehaviour
{
    private struct Anchor
    {
        public void Update(float dt, float k)
        {

        }
    }
}
