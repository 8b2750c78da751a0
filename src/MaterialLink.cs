/*
 * Holds an array of materials assigned in the inspector.
 */
using UnityEngine;

public class MaterialLink : MonoBehaviour
{
    public Material[] _materials;
}
