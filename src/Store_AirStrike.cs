/*
 * Draws a full-screen air-strike purchase overlay with immediate-mode GUI while a store flag is
 * set. The flag comes from MainMenu when SettingsGame reports status 0, and from ActivityPlayer
 * otherwise. Each click plays a sound through the "__SoundsGame" object. The three purchase
 * buttons call the matching OpenIABTest methods, and the back button clears the flag and hides
 * store_popup.
 */
using UnityEngine;

public class Store_AirStrike : MonoBehaviour {
	public GUIStyle wMenu;
	public GUIStyle btnBack;
	public GUIStyle btnSelectAirStrike10;
	public GUIStyle btnSelectAirStrike25;
	public GUIStyle btnSelectAirStrike50;

	public MainMenu mainmenu;
	public ActivityPlayer activityPlayer;
	public Texture bgPause;
	public GameObject store_popup;

	public OpenIABTest openIabTest;

	void Start() {
		// Integer division, so the remainder is dropped: a 1280-pixel-wide screen gives a font
		// size of 91.
		wMenu.fontSize = Screen.width / 14;
	}

	void OnGUI() {
		// Status 0 reads the main menu's flag, and any other value reads the player's, so one
		// overlay serves both contexts.
		if(SettingsGame.GetGameStatus() == 0) {
			if(mainmenu.isStoreActive) {
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), bgPause);
				GUI.Label(new Rect(Screen.width / 4.1f, Screen.height / 12, Screen.width / 5, Screen.height / 6), "Buy Air Strikes", wMenu);

				// Rectangles are recomputed from the screen size every frame. For example, on a
				// 1020-wide screen the back button's x is 1020 - 100 = 920.
				if(GUI.Button(new Rect(Screen.width - Screen.width / 10.2f, Screen.height / 13.2f, Screen.width / 13.4f, Screen.height / 10 ), string.Empty, btnBack)) {
					GameObject.Find("__SoundsGame").SendMessage("PlayButtonClickSound");

					mainmenu.isStoreActive = false;
					store_popup.gameObject.SetActive(false);
				}

				// The purchase buttons share y, width and height and differ only in x. At width
				// 1000, x is about 70, 382 and 685, and each button is 250 wide.
				if(GUI.Button(new Rect(Screen.width / 14.3f, Screen.height / 2.75f, Screen.width / 4f, Screen.height / 2.7f), string.Empty, btnSelectAirStrike10)) {
					GameObject.Find("__SoundsGame").SendMessage("PlayButtonClickSound");

					openIabTest.CallkAirstrike_10();
				}
				
				if(GUI.Button(new Rect(Screen.width / 2.62f, Screen.height / 2.75f, Screen.width / 4f, Screen.height / 2.7f), string.Empty, btnSelectAirStrike25)) {
					GameObject.Find("__SoundsGame").SendMessage("PlayButtonClickSound");

					openIabTest.CallkAirstrike_25();
				}
				
				if(GUI.Button(new Rect(Screen.width / 1.46f, Screen.height / 2.75f, Screen.width / 4f, Screen.height / 2.7f), string.Empty, btnSelectAirStrike50)) {
					GameObject.Find("__SoundsGame").SendMessage("PlayButtonClickSound");

					openIabTest.CallkAirstrike_50();
				}
			}
		} else {
			if(activityPlayer.isStoreActive) {
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), bgPause);
				GUI.Label(new Rect(Screen.width / 4.1f, Screen.height / 12, Screen.width / 5, Screen.height / 6), "Buy Air Strikes", wMenu);
				
				if(GUI.Button(new Rect(Screen.width - Screen.width / 10.2f, Screen.height / 13.2f, Screen.width / 13.4f, Screen.height / 10 ), string.Empty, btnBack)) {
					GameObject.Find("__SoundsGame").SendMessage("PlayButtonClickSound");

					activityPlayer.isStoreActive = false;
					store_popup.gameObject.SetActive(false);
					// Only the in-game back button sets Time.timeScale back to 1.
					Time.timeScale = 1;
				}
				
				if(GUI.Button(new Rect(Screen.width / 14.3f, Screen.height / 2.75f, Screen.width / 4f, Screen.height / 2.7f), string.Empty, btnSelectAirStrike10)) {
					GameObject.Find("__SoundsGame").SendMessage("PlayButtonClickSound");

					openIabTest.CallkAirstrike_10();
				}
				
				if(GUI.Button(new Rect(Screen.width / 2.62f, Screen.height / 2.75f, Screen.width / 4f, Screen.height / 2.7f), string.Empty, btnSelectAirStrike25)) {
					GameObject.Find("__SoundsGame").SendMessage("PlayButtonClickSound");

					openIabTest.CallkAirstrike_25();
				}
				
				if(GUI.Button(new Rect(Screen.width / 1.46f, Screen.height / 2.75f, Screen.width / 4f, Screen.height / 2.7f), string.Empty, btnSelectAirStrike50)) {
					GameObject.Find("__SoundsGame").SendMessage("PlayButtonClickSound");

					openIabTest.CallkAirstrike_50();
				}
			}
		}
	}
}
