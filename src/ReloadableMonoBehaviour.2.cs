using UnityEngine;

public class ReloadableMonoBehaviour : MonoBehaviour {

}
