/*
 * An indexed prefab list; Monster reads slot 0 as the damage label and slot 1 as the death effect.
 */
using UnityEngine;

public partial class ObjectLink : MonoBehaviour {
	public GameObject[] _object;

}
