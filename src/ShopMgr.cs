/*
 * Adds the number written in a coupon's value to the lobby's coins. Awake publishes the instance
 * in a static field.
 */
using UnityEngine;

public class ShopMgr : MonoBehaviour
{
    public static ShopMgr _shopMgr;

    private void Awake()
    {
        _shopMgr = this;
    }

    public void EnterCouponComplete(string _value)
    {
        // int.Parse throws on text that is not a whole number.
        IntroMgr._introMgr.AddCoin(int.Parse(_value));
    }
}
