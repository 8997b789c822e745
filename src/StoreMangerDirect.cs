/*
 * Drives a weapon store screen. The arrow buttons step an index through WeaponArray and show only
 * the matching gun. Stat texts and bars are filled from GunStoreController. The price label and
 * select button are set from PlayerPrefs flags. Buying sends a product id built from that index to
 * AdsManager. While the component is enabled, a purchase-success handler stores a flag of 1 under
 * the bought id, which CurrentGunStatus later reads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class StoreMangerDirect : MonoBehaviour
{

    public GameObject leftArrow;
    public GameObject rightArrow;
    public string CurrentGunName;
    public int CurrentGunIndex;
    public GameObject HideBuyButton;
    public GameObject SelectButton;


    /// <summary>
    /// Defaults to 0, and Start only labels that gun "equipped" without calling UpdateCurrentGunUI.
    /// It is the state shared by the arrows, the buy request and the status lookup.
    /// </summary>
    int weaponArrayIndex;
    public GameObject[] WeaponArray;

    public Text FireRateText, DamageText, CapacitText, RangeText;

    public Image DamageFiller, FireRateFiller, CapacityFiller, RangeFiller;
    	public Text RemainingTimeText, GunNameText, priceText;



	/// <summary>
	/// Paired with OnDisable so that a disabled store stops writing purchase flags. If
	/// AdsManager.Instance is absent at enable time, no handler is attached.
	/// </summary>
	void OnEnable()
	{
		if (AdsManager.Instance)
		{
			AdsManager.Instance.OnPurchaseSucceedCallBack += AdsManager_Instance_OnPurchaseSucceedCallBack;
		}
	}
	void OnDisable()
	{
		if (AdsManager.Instance)
		{
			AdsManager.Instance.OnPurchaseSucceedCallBack -= AdsManager_Instance_OnPurchaseSucceedCallBack;
		}
	}
	private void Start()
	{

		priceText.text = "equipped";


	}
	void Update()
	{
	}

    public void LeftSelectionPressed()
    {

			rightArrow.SetActive (true);

        weaponArrayIndex--;
        // Stepping left from 0 gives -1, which is clamped back to 0, so the same gun is simply
        // redisplayed.
        weaponArrayIndex = Mathf.Clamp(weaponArrayIndex, 0, WeaponArray.Length - 1);
        CurrentGunName = WeaponArray[weaponArrayIndex].gameObject.name;
			CurrentGunIndex = weaponArrayIndex;
        	UpdateCurrentGunUI(CurrentGunName);


        if (weaponArrayIndex == 0)
        {
            leftArrow.SetActive(false);
        }

			CurrentGunStatus (weaponArrayIndex);


    }

    public void RightSelectionPressed()
    {

			leftArrow.SetActive (true);

        weaponArrayIndex++;
        // With five guns, pressing right at index 4 gives 5, which is clamped to 4.
        weaponArrayIndex = Mathf.Clamp(weaponArrayIndex, 0, WeaponArray.Length - 1);
        CurrentGunName = WeaponArray[weaponArrayIndex].gameObject.name;
			CurrentGunIndex = weaponArrayIndex;
        	UpdateCurrentGunUI(CurrentGunName);


        if (weaponArrayIndex == WeaponArray.Length - 1)
        {
            rightArrow.SetActive(false);
        }

			CurrentGunStatus (weaponArrayIndex);

    }

    void UpdateCurrentGunUI(string GunName)
    {
        foreach (var item in WeaponArray)
        {
            // Every object is hidden, then only those whose name equals GunName are shown again,
            // so duplicate names would show several.
            item.SetActive(false);
            if (item.gameObject.name.Equals(GunName))
            {
                item.SetActive(true);
            }
        }



        CurrentGunName = GunName;
        float FireRateCurrent = GunStoreController.Instance.GetGunFireRate(GunName);
        float DamageCurrent = GunStoreController.Instance.GetGunDamage(GunName);
        float CapacityCurrent = GunStoreController.Instance.GetGunCapcity(GunName);
        float RangeCurrent = GunStoreController.Instance.GetGunRange(GunName);
            GunNameText.text = GunName;
        // Stats are treated as percentages: a value of 75 displays "75%" and sets the bar's fill
        // to 0.75.
        FireRateText.text = FireRateCurrent + "%";
        DamageText.text = DamageCurrent + "%";
        CapacitText.text = CapacityCurrent + "%";
        RangeText.text = RangeCurrent + "%";
        FireRateFiller.fillAmount = FireRateCurrent / 100;
        DamageFiller.fillAmount = DamageCurrent / 100;
        CapacityFiller.fillAmount = CapacityCurrent / 100;
        RangeFiller.fillAmount = RangeCurrent / 100;
    }

    public void OnBuyClick()
    {

        print("Item Being Purchase " + "gun_" + weaponArrayIndex);
        if (AdsManager.Instance)
        {
            // The id comes from the array position, so index 2 requests "gun_2". Reordering
            // WeaponArray therefore changes which product is bought.
            AdsManager.Instance.PurchaseProduct("gun_" + weaponArrayIndex);
        }


    }


    /// <summary>
    /// For gun_1 through gun_4, this writes 1 under the key equal to the sku, matching the key
    /// CurrentGunStatus reads. Other skus leave PlayerPrefs unchanged, and the visible labels are
    /// not refreshed here.
    /// </summary>
    private void AdsManager_Instance_OnPurchaseSucceedCallBack(string sku)
    {

        if (sku == "gun_1")
        {

            PlayerPrefs.SetInt("gun_1", 1);
        }
        else if (sku == "gun_2")
        {
            PlayerPrefs.SetInt("gun_2", 1);
        }
        else if (sku == "gun_3")
        {
            PlayerPrefs.SetInt("gun_3", 1);
        }
        else if (sku == "gun_4")
        {
            PlayerPrefs.SetInt("gun_4", 1);
        }
        else if (sku == "gun_5")
        {

        }

    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a gun never bought reads 0. An index
    /// outside 0 to 4 only shows SelectButton and leaves priceText as it was.
    /// </summary>
    public void CurrentGunStatus(int index)
    {
        // Shown for every gun, then hidden again below for one not bought.
        SelectButton.SetActive(true);

        switch (index)
        {

        case 0:
            // Gun 0 counts as equipped while its flag is 0. A nonzero flag leaves priceText
            // untouched.
            if (PlayerPrefs.GetInt("gun_" + index) == 0 && index == 0)
            {
                priceText.text = "equipped";

            }
            else
            {
					
            }

            break;

        case 1:
            // A flag of 0 shows "Buy" and hides selection. Any nonzero value shows "equipped".
            if (PlayerPrefs.GetInt("gun_" + index) == 0 && index == 1)
            {
                priceText.text = "Buy";
                SelectButton.SetActive(false);

            }
            else
            {
                priceText.text = "equipped";

            }

            break;

        case 2:
            if (PlayerPrefs.GetInt("gun_" + index) == 0 && index == 2)
            {
                priceText.text = "Buy";
                SelectButton.SetActive(false);

            }
            else
            {
                priceText.text = "equipped";
            }

            break;

        case 3:

            if (PlayerPrefs.GetInt("gun_" + index) == 0 && index == 3)
            {
                priceText.text = "Buy";
                SelectButton.SetActive(false);
            }
            else
            {
                priceText.text = "equipped";
            }

            break;

        case 4:
            if (PlayerPrefs.GetInt("gun_" + index) == 0 && index == 4)
            {
                priceText.text = "Buy";
                SelectButton.SetActive(false);
            }
            else
            {
                priceText.text = "equipped";
            }
            break;

        }
    }
}
