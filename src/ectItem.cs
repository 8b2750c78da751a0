/*
 * A pickup that adds a minimap marker for ids 0 and 999 and reports GetItem to PlayScene when the
 * player touches it.
 */
using UnityEngine;

public partial class ectItem : MonoBehaviour {

	public int _itemId;
	public GameObject _minimapClone;

	void Start ()
	{
		if (_itemId == 0) {
			_minimapClone = GameObject.Find("MiniMap").GetComponent<MinimapMgr>().CreateMinimapK();
			// The marker sits at world x and z times two, so (3, y, -4) becomes (6, -8, 0).
			_minimapClone.transform.localPosition = new Vector3(transform.position.x, transform.position.z, 0) * 2;
		}
				
		if (_itemId == 999) {
			_minimapClone = GameObject.Find("MiniMap").GetComponent<MinimapMgr>().CreateMinimapE();
			_minimapClone.transform.localPosition = new Vector3(transform.position.x, transform.position.z, 0) * 2;
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.CompareTag("Player"))
		{
			// Id 999 reports without being removed, while other ids are destroyed along with any
			// marker.
			if (_itemId == 999) {
				PlayScene._playScene.SendMessage("GetItem", _itemId);
			} else {
				PlayScene._playScene.SendMessage("GetItem", _itemId);
				if (_minimapClone != null) {
					Destroy(_minimapClone);
				}
				Destroy(gameObject);
			}
		}
	}
}
