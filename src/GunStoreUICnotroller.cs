/*
 * Drives the gun store screen. One WeaponArray model is shown at a time, the arrows step through
 * the models, and the stat bars, price and remaining-time labels are refilled from
 * GunStoreController for the gun now shown. Grenades and extra play time are paid from the
 * "total_cash" pref, while buying a gun is passed to AdsManager as a store product whose success
 * callback writes an ownership flag. When the "UnlockAll" pref holds "Secessfull", prices read
 * "Purchased", time reads "Unlimited" and the buy actions return at once. Result popups share one
 * slot cleared by DisableAll, and AdsManager events are subscribed only while this object is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class GunStoreUICnotroller : MonoBehaviour {

    public Text ShotGunText, MP5Text, M4Text, AK47Text,GrenadeText, ItemName;
    public GameObject NextButton, SkinPanel , NotEnoughMoney , PurchaseTimeUp , EarnedCash , VideoNotAvaible;
    /// <summary>
    /// Name shown in the play-time popup; AddGunTime sets it just before OpenPurchaseTime reads it.
    /// </summary>
    private string SelectedItemName = string.Empty;
    private GameController ref_GameController;
    private ButtonClickActions ref_ButtonClickActions;

    public GameObject[] WeaponArray;

    public Text FireRateText, DamageText, CapacitText, RangeText;
    public Image DamageFiller, FireRateFiller, CapacityFiller, RangeFiller;
    public Text RemainingTimeText, GunNameText, priceText;
    public GameObject leftArrow, rightArrow;
    public string CurrentGunName;
    /// <summary>
    /// Position of the shown gun in WeaponArray. The arrows move it and BuyGun builds the product
    /// id from it, so the array order fixes which id each gun uses.
    /// </summary>
    private int weaponArrayIndex;
    public GameObject HideBuyButton;
    void Awake()
    {
        // This runs before ref_GameController is assigned; UpdateCashText copes with that by
        // looking the GameController up itself.
        UpdateCashText();
        ref_GameController = FindObjectOfType<GameController>();
        ref_ButtonClickActions = FindObjectOfType<ButtonClickActions>();
    }
    void OnEnable()
    {
        // Handlers are added only if AdsManager exists at enable time. OnDisable removes the same
        // handlers, so a disabled store receives no purchase or reward events.
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnPurchaseSucceedCallBack += AdsManager_Instance_OnPurchaseSucceedCallBack;
            AdsManager.Instance.OnRewardedVideoCallBack += AdsManager_Instance_OnRewardedVideoCallBack;
        }
    }
    void OnDisable()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnPurchaseSucceedCallBack -= AdsManager_Instance_OnPurchaseSucceedCallBack;
            AdsManager.Instance.OnRewardedVideoCallBack -= AdsManager_Instance_OnRewardedVideoCallBack;
        }
    }
    void Start()
    {      
        // weaponArrayIndex is not changed here and starts at 0, so the arrows treat the first
        // WeaponArray entry as the current gun.
        UpdateCurrentGunUI("Rifle M20");      
    }

    private void UpdateCurrentGunUI(string GunName)
    {        
        // Every model is hidden, and only the one whose GameObject name equals GunName is shown
        // again; if no name matches, no model stays visible.
        foreach (GameObject _Weapon in WeaponArray)
        {
            _Weapon.SetActive(false);
            if (_Weapon.gameObject.name.Equals(GunName))
            {                
                _Weapon.SetActive(true);
            }
        }
        CurrentGunName = GunName;
        // Stats are read as values from 0 to 100. For example, a fire rate of 75 shows "75%" and
        // fills its bar to 0.75.
        float Fire_Rate = GunStoreController.Instance.GetGunFireRate(GunName);
        float gunDamage = GunStoreController.Instance.GetGunDamage(GunName);
        float gunCapcity = GunStoreController.Instance.GetGunCapcity(GunName);
        float gunRange = GunStoreController.Instance.GetGunRange(GunName);
        FireRateText.text = Fire_Rate + "%";
        DamageText.text = gunDamage + "%";
        CapacitText.text = gunCapcity + "%";
        RangeText.text = gunRange + "%";
        FireRateFiller.fillAmount = Fire_Rate / 100;
        DamageFiller.fillAmount = gunDamage / 100;
        CapacityFiller.fillAmount = gunCapcity / 100;
        RangeFiller.fillAmount = gunRange / 100;

        // Grenades are sold by count and guns by minutes of play time, so the two branches word
        // the price and the remaining label differently.
        if (GunName.Equals("Grenade"))
        {
            if (PlayerPrefs.GetString("UnlockAll").Equals("Secessfull"))
            {
                priceText.text = "Purchased";
            }
            else
            {
                priceText.text = "PAY $ " + GunStoreController.Instance.GetTotalCashToBuy(GunName) + " FOR " + GunStoreController.Instance.GrenadeCount +
                " Grenade";
            }
            if (PlayerPrefs.GetString("UnlockAll").Equals("Secessfull"))
            {
                RemainingTimeText.text = "Unlimited";
                HideBuyButton.SetActive(false);
            }
            else
            {
                RemainingTimeText.text = "Total "+GunStoreController.Instance.GetGrenadeCount();
            }
        }
        else
        {
            if (PlayerPrefs.GetString("UnlockAll").Equals("Secessfull"))
            {
                priceText.text = "Purchased";
            }
            else
            {
                // The total time is in seconds and is divided by 60 for the label, so 300 reads
                // "FOR 5 MIN".
                priceText.text = "PAY $ " + GunStoreController.Instance.GetTotalCashToBuy(GunName) + " FOR " +
                (GunStoreController.Instance.GetTotalTime(GunName) / 60) +
                " MIN";
            }
            if (PlayerPrefs.GetString("UnlockAll").Equals("Secessfull"))
            {
                RemainingTimeText.text = "Unlimited";
                HideBuyButton.SetActive(false);
            }
            else
            {
                RemainingTimeText.text = "REMAINING " + GetTotalRemainingTime(GunName);
            }
        }       

        GunNameText.text = GunName;
    }
    /// <summary>
    /// Formats the seconds left on a gun as MM:SS with zero padding. For example, 754 gives 12
    /// minutes and 34 seconds, shown as "12:34", and 65 gives "01:05"; minutes above 99 print all
    /// their digits.
    /// </summary>
    private string GetTotalRemainingTime(string GunName)
    {
        float _totalTime = Mathf.Round(GunStoreController.Instance.GetGunTime(GunName));
        float _minutes = Mathf.Floor(_totalTime / 60);
        float _seconds = _totalTime % 60;
        string _timeString = string.Empty;
        // The total is rounded to whole seconds first, so 119.6 shows "02:00" rather than "01:60".
        if (Mathf.Round(_minutes) >= 0 && Mathf.Round(_minutes) < 10)
        {
            _timeString = "0" + Mathf.Round(_minutes);
        }
        else
        {
            _timeString = Mathf.Round(_minutes).ToString();
        }
        if (Mathf.Round(_seconds) >= 0 && Mathf.Round(_seconds) < 10)
        {
            _timeString = _timeString + ":" + "0" + Mathf.Round(_seconds);
        }
        else
        {
            _timeString = _timeString + ":" + Mathf.Round(_seconds);
        }
        return _timeString;
    }

    /// <summary>
    /// Opens on the named gun with the arrows as walking to it would leave them; gunType is not used.
    /// </summary>
    public void getDataForGun(string gunType, string gunName)
    {
        // FindIndex returns -1 when no model has that name, and the clamp turns that into 0, so an
        // unknown name opens the first gun.
        weaponArrayIndex = Mathf.Clamp(Array.FindIndex(WeaponArray, w => w.name.Equals(gunName)), 0, WeaponArray.Length - 1);
        UpdateCurrentGunUI(WeaponArray[weaponArrayIndex].name);
        leftArrow.SetActive(weaponArrayIndex > 0);
        rightArrow.SetActive(weaponArrayIndex < WeaponArray.Length - 1);
    }

    public void LeftSelectionPressed()
    {
        // A step left always leaves a gun to the right, so that arrow is shown before the step.
        rightArrow.SetActive(true);
        weaponArrayIndex--;
        
        // The clamp keeps the index at 0 if left is pressed on the first gun.
        weaponArrayIndex = Mathf.Clamp(weaponArrayIndex, 0, (WeaponArray.Length - 1));
       
        CurrentGunName = WeaponArray[weaponArrayIndex].gameObject.name;
        UpdateCurrentGunUI(CurrentGunName);
        
        // The left arrow hides on the first gun and comes back only through RightSelectionPressed
        // or getDataForGun.
        if (weaponArrayIndex == 0)
        {
            leftArrow.SetActive(false);
        }
    }
    
    public void RightSelectionPressed()
    {
        leftArrow.SetActive(true);
        weaponArrayIndex++;      

        // The clamp keeps the index on the last gun if right is pressed there, e.g. it stays at 4
        // with five guns.
        weaponArrayIndex = Mathf.Clamp(weaponArrayIndex, 0, (WeaponArray.Length-1));
       
        CurrentGunName = WeaponArray[weaponArrayIndex].gameObject.name;
        UpdateCurrentGunUI(CurrentGunName);
        
        if (weaponArrayIndex == WeaponArray.Length-1)
        {
            rightArrow.SetActive(false);
        }
    }
    public void BuyGun()
    {
        // With everything unlocked there is nothing to buy, so even the click sound is skipped.
        if (PlayerPrefs.GetString("UnlockAll").Equals("Secessfull"))
        {
            return;
        }
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        if (CurrentGunName.Equals("Grenade"))
        {
            // A grenade purchase costs CashToBuyGrenade from saved cash and adds GrenadeCount to
            // the stored "GrenadeCount" before the labels refresh.
            if (GunStoreController.Instance.CashToBuyGrenade <= PlayerPrefs.GetInt("total_cash"))
            {
                PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") - GunStoreController.Instance.CashToBuyGrenade);
                int OwnedGrenades = GunStoreController.Instance.GetGrenadeCount();
                PlayerPrefs.SetInt("GrenadeCount", OwnedGrenades + GunStoreController.Instance.GrenadeCount);
                UpdateCashText();
                UpdateCurrentGunUI(CurrentGunName);
                GrenadePurchasePopUp();
            }
            else
            {
                OpenNotEnoughMoney();
            }
        }
        else
        {
            // A gun not yet flagged as owned under "gun_" plus its array index is sent to the
            // store as that product, so index 2 asks for "gun_2". Nothing is charged here;
            // ownership is written only when the purchase callback returns.
            foreach (GunStoreController.GunStats cell in GunStoreController.Instance.AllGunsStat)
            {                
                if (cell.GunName.Equals(CurrentGunName) && PlayerPrefs.GetInt("gun_"+weaponArrayIndex) != 1 )
                {
                    if (AdsManager.Instance)
                    {                        
                        AdsManager.Instance.PurchaseProduct("gun_" + weaponArrayIndex);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Marks the bought gun as owned by setting its "gun_N" pref to 1, the flag BuyGun checks. Only
    /// gun_1 to gun_4 write anything; any other id leaves the prefs unchanged.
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
    /// Buys more play time for the shown gun: its price is taken from saved cash, and GetTotalTime
    /// seconds are added to the "&lt;name&gt;_Time" pref. For example, 90 seconds left plus 300
    /// bought stores 390, shown as "06:30". Grenades take no action here.
    /// </summary>
    public void AddGunTime()
    {
        if (PlayerPrefs.GetString("UnlockAll").Equals("Secessfull"))
        {
            return;
        }
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        if (CurrentGunName.Equals("Grenade"))
        {
        }
        else
        {
            foreach (GunStoreController.GunStats cell in GunStoreController.Instance.AllGunsStat)
            {
                if (cell.GunName.Equals(CurrentGunName))
                {
                    int price = GunStoreController.Instance.GetTotalCashToBuy(CurrentGunName);
                    // If cash is short, nothing is charged and the not-enough-money popup opens
                    // instead.
                    if (price <= PlayerPrefs.GetInt("total_cash"))
                    {
                        PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") - price);
                        PlayerPrefs.SetFloat(CurrentGunName + "_Time", GunStoreController.Instance.GetGunTime(CurrentGunName) + GunStoreController.Instance.GetTotalTime(CurrentGunName));
                        UpdateCashText();
                        UpdateCurrentGunUI(CurrentGunName);
                        // Set before OpenPurchaseTime, which puts this name in the popup text.
                        SelectedItemName = CurrentGunName;
                        OpenPurchaseTime();
                    }
                    else
                    {
                        OpenNotEnoughMoney();
                    }
                }
            }
        }
    }
    public void PlayButtonPressed()
    {
        ref_ButtonClickActions.PlaGame();
    }
    public void OpenSkinPanel()
    {
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        // The store hides itself before the skin panel opens, so only one of the two is active.
        this.gameObject.SetActive(false);
        SkinPanel.SetActive(true);        
    }
    public void DisableStore()
    {
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        this.gameObject.SetActive(false);
    }
    public void UpdateCashText()
    {
        // The lookup is retried on every call until a GameController is found; while none exists,
        // the cash label is left as it is.
        if (ref_GameController == null)
        {
            ref_GameController = FindObjectOfType<GameController>();
            if (ref_GameController != null)
            {
                ref_GameController.cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
            }
        }
        else
        {
            ref_GameController.cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
        }
    }
    public void DisableThis()
    {
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        DisableAll();
    }
    /// <summary>
    /// Hides all four popups so that each Open method shows only its own.
    /// </summary>
    private void DisableAll()
    {
        VideoNotAvaible.SetActive(false);
        NotEnoughMoney.SetActive(false);
        PurchaseTimeUp.SetActive(false);
        EarnedCash.SetActive(false);
    }
    public void RewardVideoClicked()
    {
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        if (AdsManager.Instance)
        {
            // Asks for a reward of 500 tagged "Cash_GunStore"; the result arrives through
            // AdsManager_Instance_OnRewardedVideoCallBack, which matches on that tag.
            AdsManager.Instance.ShowRewardedVideo(500, "Cash_GunStore");
        }
        else
        {
            OpenVideoNotAvaible();
        }
    }
    private void AdsManager_Instance_OnRewardedVideoCallBack(int _valueOfReward,string _rewardAmountType)
    {
        // Reward events with any other tag are ignored by this screen.
        if (_rewardAmountType == "Cash_GunStore")
        {
            GunStoreController.Instance.OpenRewardVideoCallBack();
        }
    }
    public void OpenVideoNotAvaible()
    {
        DisableAll();
        VideoNotAvaible.SetActive(true);
    }
    public void OpenNotEnoughMoney()
    {
        DisableAll();
        NotEnoughMoney.SetActive(true);
    }
    public void OpenPurchaseTime()
    {
        DisableAll();
        ItemName.text = "WEAPON PLAY TIME ADDED ON " + SelectedItemName;
        PurchaseTimeUp.SetActive(true);
    }
    public void GrenadePurchasePopUp()
    {
        DisableAll();
        ItemName.text = "2 Grenade have been added into your inventory!";
        PurchaseTimeUp.SetActive(true);
    }
    public void OpenPurchasePopUp(string GuName,string msg)
    {
        DisableAll();
        // For example, msg "Skin" and GuName "AK47" give "Skin Purchases on AK47".
        ItemName.text = msg + " Purchases on " + GuName;
        PurchaseTimeUp.SetActive(true);
    }
    public void BuyWeapon()
    {       
        ItemName.text = "Inventory should not be Empty!";
        PurchaseTimeUp.SetActive(true);
    }
    public void SkinTexturePopUp(string GunName,string msg)
    {
        DisableAll();
        ItemName.text = msg + GunName +" Successful";
        PurchaseTimeUp.SetActive(true);
    }
    /// <summary>
    /// Adds a fixed 500 to saved cash on each call and refreshes the label before showing the
    /// popup.
    /// </summary>
    public void OpenEarnedCash()
    {
        DisableAll();
        int _cash = PlayerPrefs.GetInt("total_cash");
        PlayerPrefs.SetInt("total_cash", _cash+500);
        UpdateCashText();
        EarnedCash.SetActive(true);
    }

   
}
