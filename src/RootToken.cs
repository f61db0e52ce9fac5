using UnityEngine;

public class RootToken : ReloadableMonoBehaviour {

	public Transform root;	//The root of this relative to the hierarchy.
	//Only Potential Problem would be if someone 
	//makes more than one rootToken in the same hierarchy.
	public string name;

}
