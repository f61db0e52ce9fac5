using UnityEngine;

[AddComponentMenu("Parametric/Line")]
public class Line : Parametric {
    public Transform start;
    public Transform end;
}
