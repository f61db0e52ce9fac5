using System;
using UnityEngine;

// The player and the level as the enemies and bosses reach them.
public static class KeyChain
{
    public class DeathState { public Behaviour death; }
    public class StateMachine { public DeathState x_death; }
    public class TransformModifier { public Transform extension_transform; }
    public class Score { public bool ScoringEnabled; }

    // Numbered effects (7: an enemy dies, 14: a boss is hit) handed to whoever listens.
    public class Effects
    {
        public event Action<int> onEffect;

        public void Dispatch(int effect)
        {
            if (onEffect != null)
                onEffect(effect);
        }
    }

    // Loads prefabs from the resources by path.
    public class Prefabs
    {
        public Transform GetTransform(string name, string path)
        {
            var go = Resources.Load(path, typeof(GameObject)) as GameObject;
            return go != null ? go.transform : null;
        }
    }

    public const string PlayerTag = "Player";
    public static bool BabiesOn, SpeedyActive, CordyStationInplay;
    public static Score LevelScore;
    public static readonly Effects EffectDispatcher = new Effects();
    public static readonly Prefabs PrefabCache = new Prefabs();

    // The player's death state is its stun: enabled while the player is down.
    public static StateMachine PlayerStateMachine
    {
        get { return new StateMachine { x_death = Cordy.Inst != null ? new DeathState { death = Cordy.Inst.controller_stunned } : null }; }
    }

    public static Health PlayerHealth
    {
        get { return Cordy.Inst != null ? Cordy.Inst.GetComponent<Health>() : null; }
    }

    public static TransformModifier PlayerTransformModifier
    {
        get { return new TransformModifier { extension_transform = Cordy.Inst != null ? Cordy.Inst.transform : null }; }
    }

    public static Transform MainCharacterTransformModifier
    {
        get { return Cordy.Inst != null ? Cordy.Inst.transform : null; }
    }
}
