/*
 * Sets resolution and full-screen mode from Globals and hides the cursor. It then tries to show a
 * publisher logo loaded from a JPG under the data path, and two seconds after that attempt loads
 * nextLevel.
 */
using UnityEngine;
using System.Collections;

public class LORVOZAIconController : MonoBehaviour {

	public Sprite publisherLogo;
	public string nextLevel = "";
	
	void Start () {
		// Screens narrower than 1024 keep their current resolution; others are set to 1024 by 768.
		if(Screen.currentResolution.width<1024)
		{
			Screen.SetResolution(Screen.currentResolution.width,Screen.currentResolution.height,Globals.GetFullScreen());
		}
		else
		{
			Screen.SetResolution(1024,768,Globals.GetFullScreen());
		}
		if(Screen.fullScreen!=Globals.GetFullScreen())
		{
			Screen.fullScreen=Globals.GetFullScreen();
		}
		Screen.showCursor = false;
		StartCoroutine("LoadPublisherLogo");
	}

	private IEnumerator LoadPublisherLogo()
	{
		string url = "file://" + @Application.dataPath + "/Textures/Publisher/logo.jpg";
		WWW www = new WWW(url);
		yield return www;
		// A load error skips the logo but still moves on to the next level after the delay.
		if(www.error != null)
		{
			StartCoroutine(WaitAndLoadNextScene());
		}
		else
		{
			while(!www.isDone) yield return new WaitForSeconds(0.001f);		
			publisherLogo.gameObject.SetActiveRecursively(true);
			Texture2D logo = www.texture;
			publisherLogo.SetPixelDimensions(logo.width,logo.height);
			publisherLogo.renderer.material.SetTexture("_MainTex",logo);
			StartCoroutine(WaitAndLoadNextScene());
		}
		www.Dispose();
	}
	
	private IEnumerator WaitAndLoadNextScene()
	{
		yield	return	new WaitForSeconds(2);
		scn_controller.GoToLvl(nextLevel);
	}
}
