using UnityEngine;

public class MultiplayAsset : MonoBehaviour {

	/// <summary>
	/// Set in Awake; the last instance to wake replaces any earlier one.
	/// </summary>
	public static MultiplayAsset _multiplayAsset;


	void Awake () {
		_multiplayAsset = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	

}
