using UnityEngine;

public interface IGravitySocketPullee {
    bool IsPullable();
    MonoBehaviour GetMonoBehaviour();
}
