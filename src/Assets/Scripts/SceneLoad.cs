/*
 * Boot scene script. It picks the 2x or 4x texture set, sets the resolution scale, places a
 * loading sprite, creates the global managers once, and then loads the main scene asynchronously
 * in Start. If init has already run, or the active scene is the main scene, Awake sets dontStart
 * and returns, so no setup or scene load repeats.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoad : MonoBehaviour {
	
	public Camera CameraGame;
	public tk2dCamera tk2dCameraGame;
	public Transform TransformAnchor;
	public GameObject PrefabSpriteLoad;

	public GameObject PrefabPlatformAmazon;
	public GameObject PrefabPlatformGooglePlay;
	public GameObject PrefabPlatformiOS;
	public GameObject PrefabPlatformMacAppStore;
	public GameObject PrefabPlatformWindowsUniversal;
	public GameObject PrefabPlatformWeb;
	public GameObject PrefabPlatformPc;

	private Boolean dontStart = false;
	
	void Awake(){

		if(Globals.HasRunInit || (SceneManager.GetActiveScene().name == Globals.SCENE_MAIN)) {
			dontStart = true;
			return;
		}

		Globals.sceneLoad = this;
		Screen.fullScreen = false;

		string currentPlatformString = Globals.TK2DSYSTEM_2X;

		//  Make sure that we are using 4x textures ONLY IF the device supports it.
		try {
			// For example, a 1080-pixel-wide camera with a 2048 maximum texture size stays on 2x.
			// Any exception also leaves 2x in place.
			if((CameraGame.pixelWidth >= 1080) && (SystemInfo.maxTextureSize >= 4096)) {
				currentPlatformString = Globals.TK2DSYSTEM_4X;
				Globals.Is4x = true;
			}
		} catch(Exception) {
			
		}
		
		tk2dSystem.CurrentPlatform = currentPlatformString;
		
		Globals.SetGameResolutionScale(CameraGame, tk2dCameraGame);

		GameObject spriteLoad = (GameObject)Instantiate(PrefabSpriteLoad, Vector3.zero, Quaternion.identity);
		spriteLoad.transform.parent = TransformAnchor;
		spriteLoad.transform.localPosition = Vector3.zero;

		Init();
	}

	public void Init() {
		// Init is public, so this guard keeps setup to a single run. Options, goal manager and
		// platform objects that already exist are kept.
		if(Globals.HasRunInit) {
			return;
		}

		Globals.HasRunInit = true;

		Globals.textManager = new TextManager();
		Globals.textManager.Refresh();
		Globals.ReplacePcBuildText();

		if(Globals.options == null) {
			Globals.options = new Options();
		}
		
		if(Globals.goalManager == null) {
			Globals.goalManager = new GoalManager();
		}

		if(Globals.platform == null) { 
			Globals.platform = new NorvitiaPlatform();
		}
	}
	
	private void StartScene() {

		// Start runs after Awake, so dontStart is already settled here.
		if(!dontStart) {
			SceneManager.LoadSceneAsync(Globals.SCENE_MAIN);
		}
	}
	
	void Start () {
		StartScene();
	}
}
