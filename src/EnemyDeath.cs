using UnityEngine;

// An enemy's death: its intro overlay goes and the death effect, if any, plays where it was.
public static class EnemyDeath
{
    public static void Die(Transform enemy, EnemyIntroFX introFX, Transform effect, Vector3 killerPosition)
    {
        if (introFX != null)
            Object.Destroy(introFX);
        if (effect != null)
            Object.Instantiate(effect, enemy.position, Quaternion.LookRotation(enemy.position - killerPosition));
    }
}
