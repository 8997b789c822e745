/*
 * Handles two in-game actions: calling air strikes from a stored count, and loading or switching
 * the player's weapon. Air strikes use the "TotalAirStrike" pref, which is seeded to 2 on first
 * run. With none left, a popup pauses time until CloseAirStrikePop, and a rewarded video can
 * refill the count. Weapon loading runs when GunSelectionScript raises GunSelectionClicked: the
 * selected gun's name is looked up in PlayerWeapons.weaponOrder and, after short waits, passed to
 * InputControl.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class InGameController : MonoBehaviour {

    public InputControl inputcontroller;
    public MainMenu menucontroller;
    public PlayerWeapons playerweapons;
    public CameraControl cameraconroller;
    public VisibleBody visiblebody;
    public GunSelectionScript ref_GunSelectionScript;
    public GameObject AirStrikePrefab;
    public GameObject AirStrikePopUp;
    public Text AirStrikeText, AirStrikeCount;
    public Button AirStrikeButton;
    public GameObject CanvasObject;
    /*Airstrike Firing */   
    public void FireAirStrike()
    {     
       
        // Each strike uses one from the count and locks the button for 3 seconds; CancelInvoke
        // drops any pending unlock, so the 3 seconds restart from this call.
        int _totalAirStrike = PlayerPrefs.GetInt("TotalAirStrike");
        if (_totalAirStrike > 0)
        {                     
            AirStrikeButton.interactable = false;
            CancelInvoke();
            Invoke("EnableAirStrikeButton", 3f);
            _totalAirStrike -= 1;
            PlayerPrefs.SetInt("TotalAirStrike", _totalAirStrike);
            AirStrikeCount.text = _totalAirStrike.ToString();
            
            // The strike is aimed at the Player-tagged object, or at the main camera if there is
            // none.
            Transform _transform = null;
            if (GameObject.FindGameObjectWithTag("Player") != null)
            {
                _transform = GameObject.FindGameObjectWithTag("Player").transform;
            }
            else if(Camera.main != null)
            {
                _transform = Camera.main.transform;
            }
            GameObject _airStrike = Instantiate(AirStrikePrefab, _transform.position, _transform.rotation);
            _airStrike.transform.LookAt(_transform);
            _airStrike.GetComponent<air_strike_movement>().StartAirStrike(_transform);
        }
        else
        {
            AirStrikePopUp.SetActive(true);
            // Pauses the game while the popup is up; CloseAirStrikePop sets timeScale back to 1.
            Time.timeScale = 0;
        }
    }
    private void EnableAirStrikeButton()
    {
        AirStrikeButton.interactable = true;
    }
    public void CloseAirStrikePop()
    {
        Time.timeScale = 1;
        AirStrikeCount.text = PlayerPrefs.GetInt("TotalAirStrike").ToString();
        AirStrikePopUp.SetActive(false);
    }
    public void WatchVideo()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowRewardedVideo(2, "air_strike");
        }
    }
    private void AdsManager_Instance_OnRewardedVideoCallBack(int _value,string air_strike)
    {
        if (air_strike == "air_strike")
        {
            // The stored count is set to the reward value, which is 2 for the request made in
            // WatchVideo, rather than added to it.
            PlayerPrefs.SetInt("TotalAirStrike", _value);
            FindObjectOfType<InGameController>().CloseAirStrikePop();
            Time.timeScale = 1;
            
        }
    }
    void Awake()
    {
        if (!PlayerPrefs.HasKey("TotalAirStrike"))
        {
            PlayerPrefs.SetInt("TotalAirStrike",2);
        }
        AirStrikeCount.text = PlayerPrefs.GetInt("TotalAirStrike").ToString();
        // ref_GunSelectionScript is found here in Awake, which runs before OnEnable subscribes to
        // its event.
        SetInitialRefernce();
    }
    private void SetInitialRefernce()
    {
        if(ref_GunSelectionScript == null)
        {
            ref_GunSelectionScript = FindObjectOfType<GunSelectionScript>();
        }
    }
    private void LoadAll()
    {       
        inputcontroller.SetInitailReferences();
        UpdateWeaponIndex();
        StartCoroutine(GunLoadatStart());
    }
    private void OnEnable()
    {
        ref_GunSelectionScript.GunSelectionClicked += LoadAll;
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnRewardedVideoCallBack += AdsManager_Instance_OnRewardedVideoCallBack;
        }
    }
    private void OnDisable()
    {
        ref_GunSelectionScript.GunSelectionClicked -= LoadAll;
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnRewardedVideoCallBack -= AdsManager_Instance_OnRewardedVideoCallBack;
        }
    }
    /// <summary>
    /// Keeps its last value, starting at 1, when no weapon name matches; if several names match,
    /// the last one wins.
    /// </summary>
    private int WeaponIndex = 1;
    private void UpdateWeaponIndex()
    {
        for (int i = 0; i < playerweapons.weaponOrder.Length; i++)
        {
            if (playerweapons.weaponOrder[i].gameObject.name.Equals(inputcontroller.GetGunName()))
            {
                WeaponIndex = i;
                print("found");
            }
        }
    }
    private IEnumerator GunLoadatStart()
    {
        // These waits run on scaled time. Weapons are loaded and the found one is selected, then
        // 1.5 seconds later InputControl's RemoveAllWeapons is called.
        yield return new WaitForSeconds(0.5f);
        menucontroller.LoadAllWeapon();
        inputcontroller.ChangeWeapon(WeaponIndex);
        yield return new WaitForSeconds(1.5f);
        inputcontroller.RemoveAllWeapons();
    }

    void InputControlls()
    {
    }
    public void ChangeWeapon()
    {                
        // Same name search as UpdateWeaponIndex, but with the next gun name from InputControl.
        string Name = inputcontroller.GetNextGunNumber();        
        for (int i = 0; i < playerweapons.weaponOrder.Length; i++)
        {
            if (playerweapons.weaponOrder[i].gameObject.name.Equals(Name))
            {
                WeaponIndex = i;
                print("found");
            }            
        }
        inputcontroller.ChangeWeapon(WeaponIndex); 
    }
}
