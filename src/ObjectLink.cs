using UnityEngine;

public partial class ObjectLink : MonoBehaviour {

}
