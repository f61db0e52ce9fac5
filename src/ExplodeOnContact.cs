using UnityEngine;

public class ExplodeOnContact : ReloadableMonoBehaviour
{
    
    //? Causes a particle effect to be instantiated when the object collides with anything.
    //? Also disables the object if the "delete" variable is enabled.
	public Transform explosionParticlePrefab;

    public bool delete;

    private bool already;

    void OnCollisionEnter(Collision collision)
    {
        if (already) return;
        already = true;
        Transform explosion = Particles.ForceInstantiate(explosionParticlePrefab);
        explosion.position = transform.position;
        if (delete) gameObject.SetActive(false);
    }
}
