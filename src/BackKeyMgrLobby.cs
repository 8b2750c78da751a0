/*
 * Routes the Escape key in the lobby to whichever on-screen button should act as "back" for the
 * open panel. Each show or hide button's click listener stores the name of that panel's close
 * button in _connectedBackKey. On Escape, the object with that name is looked up and its click is
 * invoked. That click runs its own listener, which resets the stored name.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackKeyMgrLobby : MonoBehaviour
{

	public static BackKeyMgrLobby _backKeyMgrLobby;

	public Button _showExit;
	public Button hideExit;
	public Button _showMissionList;
	public Button _hideMissionList;
	public Button _showOption;
	public Button _hideOption;
	public Button _showPurchaseA;
	public Button _showPurchaseB;
	public Button _hidePurchase;
	public Button _hidePurchaseResult;
	public Button _showCoupon;
	public Button _hideCoupon;

	public string _connectedBackKey;

	void Start ()
	{	
		_backKeyMgrLobby = this;
		_connectedBackKey = "Bn_ShowExit";

		_showExit.onClick.AddListener(ShowExit);
		hideExit.onClick.AddListener(DefultKey);
		_showMissionList.onClick.AddListener(ShowMissionList);
		_hideMissionList.onClick.AddListener(DefultKey);
		_showOption.onClick.AddListener(ShowOption);
		_hideOption.onClick.AddListener(DefultKey);
		_showPurchaseA.onClick.AddListener(ShowPurchase);
		_showPurchaseB.onClick.AddListener(ShowPurchase);
		_hidePurchase.onClick.AddListener(DefultKey);
		// Closing the purchase result screen sets the back target to the purchase panel's button
		// again. Closing the coupon panel, below, sets it to the option panel's close button.
		_hidePurchaseResult.onClick.AddListener(ShowPurchase);
		_showCoupon.onClick.AddListener(ShowCoupon);
		_hideCoupon.onClick.AddListener(ShowOption);
	}

	void Update ()
	{
		if (Input.GetKeyUp(KeyCode.Escape)) {
			BackKeyChange();
		}
	}

	void DefultKey ()
	{
		_connectedBackKey = "Bn_ShowExit";
	}
	
	void ShowExit ()
	{
		_connectedBackKey = "Bn_Continue";
	}

	void ShowOption ()
	{
		_connectedBackKey = "Bn_Close_Option";
	}

	void ShowMissionList ()
	{
		_connectedBackKey = "Bn_CloseMissionList";
	}

	void ShowPurchase ()
	{
		_connectedBackKey = "Bn_PurchaseNo";
	}

	void ShowPurchaseResult ()
	{
		_connectedBackKey = "Bn_RandomPackOk";
	}

	void ShowCoupon ()
	{
		_connectedBackKey = "Bn_Close_Coupon";
	}

	void BackKeyChange ()
	{
		GameObject
			_g = GameObject.Find(_connectedBackKey);
		Button
			bn = _g.GetComponent <Button>();
		bn.onClick.Invoke();
	}
}
