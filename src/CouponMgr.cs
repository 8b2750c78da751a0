/*
 * Redeems a code typed into _codeInputField by sending it with an MD5 hash in a GET request, then
 * shows a translated popup. A loading panel is shown while the request runs. CodeEnter ignores
 * empty input. EnterCoupon drops, with no request or message, any code with characters other than
 * ASCII letters, digits and underscore.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System;
using UnityEngine.UI;

public partial class CouponMgr : MonoBehaviour
{
	public InputField _codeInputField;
	public GameObject _uiCoupon;
	public GameObject _panelLoading;

	float timeOut = 5f;
	string enterCouponURL = "http://coupon-server.example/headfire/couponupload.php";
	
	void Start ()
	{
	}

	void ShowUiCoupon ()
	{
		_uiCoupon.SetActive(true);
	}

	void CodeEnter ()
	{
		string
			_codeText = _codeInputField.text;

		if (_codeText != string.Empty) {
			StartCoroutine(EnterCoupon(_codeText));
		}
	}

	IEnumerator EnterCoupon (string _couponcode)
	{
		if (NameStringCheck(_couponcode)) {
			_panelLoading.SetActive(true);
			string _receiptId = "1111";
			// The hash is the lowercase hex MD5 of the code followed by _receiptId, and it is sent
			// next to the escaped code in the query string.
			string _hash = Md5Sum(_couponcode + _receiptId);
			string _url = enterCouponURL + "?code=" + WWW.EscapeURL(_couponcode) + "&hash=" + _hash;

			WWW hs_post = new WWW(_url);
			yield return hs_post; // Wait until the download is done

			if (hs_post.error != null) {
				print ("There was an error posting the update data: " + hs_post.error);
			} else {
				string _result = hs_post.text;
				Debug.Log(_result);
				// A reply starting with 'C' counts as success. Split('C')[1] passes the text
				// between the first and second 'C' to the shop, so "C500" gives "500".
				if (_result.StartsWith("C")) {
					string _success = LanguageDataLoad._languageDataLoad._languageDb["TRANS_12"];
					MessagePopupMgr._messagePopupMgr.ShowMessage(_success, 1, 1.5f);
					ShopMgr._shopMgr.EnterCouponComplete(_result.Split('C')[1]);
				} else {
					string _notFound = LanguageDataLoad._languageDataLoad._languageDb["TRANS_13"];
					MessagePopupMgr._messagePopupMgr.ShowMessage(_notFound, 2, 1.5f);
				}
			}
			_panelLoading.SetActive(false);
		}
	}

	bool NameStringCheck(string _text)
	{
		bool
			_ckcheck = false;
		Regex
			_checkreg = new Regex (@"[^a-zA-Z_0-9]");
		bool
			_checkbool = _checkreg.IsMatch(_text);
		if(_checkbool == true) {
			_ckcheck = false;
		} else {
			_ckcheck = true;
		}
		return _ckcheck;
	}

	public string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hashed bytes to a string (base 16)
		string hashString = "";
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Each byte becomes two lowercase hex digits, so 10 gives "0a", and the 16-byte MD5
			// gives 32 characters.
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		return hashString.PadLeft(32, '0');
	}
}
