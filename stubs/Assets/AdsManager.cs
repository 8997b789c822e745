// Stand-in for the ads and in-app billing service (not the service): purchases answer unpaid unless a test sets
// purchasesPaid; a rewarded video plays at once and calls back with the reward it was asked for.
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    public event Action<bool, string> OnItemPurchased;
    public event Action<string> OnPurchaseSucceedCallBack;
    public event Action<int, string> OnRewardedVideoCallBack;

    public bool purchasesPaid;
    public bool bannerShown = true;

    void Awake()
    {
        Instance = this;
    }

    public void PurchaseProduct(string productId)
    {
        print("Billing: " + productId + (purchasesPaid ? " paid" : " not paid"));
        if (purchasesPaid && OnPurchaseSucceedCallBack != null)
        {
            OnPurchaseSucceedCallBack(productId);
        }
        if (OnItemPurchased != null)
        {
            OnItemPurchased(purchasesPaid, productId);
        }
    }

    public void HideBanner()
    {
        bannerShown = false;
    }

    public void ShowRewardedVideo(int reward, string rewardType)
    {
        print("Rewarded video: " + rewardType);
        if (OnRewardedVideoCallBack != null)
        {
            OnRewardedVideoCallBack(reward, rewardType);
        }
    }
}
