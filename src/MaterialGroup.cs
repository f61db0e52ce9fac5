/*
 * The materials a level's scenery draws with, in two lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialGroup : ReloadableMonoBehaviour
{
	public List<Material> sceneryMaterials = new List<Material>();
	public List<Material> standardMaterials = new List<Material>();
}
