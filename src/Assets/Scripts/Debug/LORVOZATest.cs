/*
 * Builds a text report with one line each for the current resolution, every entry from both
 * resolution lists, and the screen size. It shows the report in the GUIText and also logs it.
 */
using System;
using UnityEngine;

public class LORVOZATest : MonoBehaviour {

	public GUIText gtext;

	public void TestResolutions()
	{

		var result = string.Empty;
		
		var c = Screen.currentResolution;
		result += string.Format("Current resolution: {0}x{1}{2}", c.width, c.height, Environment.NewLine);
		
		var a = Screen.GetResolution;
		
		for (int i = 0; i < a.Length; i++)
		{
			result += string.Format("Get resolution: {0}x{1}{2}", a[i].width, a[i].height, Environment.NewLine);
		}

		
		var b = Screen.resolutions;
		
		for (int i = 0; i < b.Length; i++)
		{
			result += string.Format("resolutions: {0}x{1}{2}", b[i].width, b[i].height, Environment.NewLine);
		}
		
		result += string.Format("Screen width and height: {0}x{1}{2}", Screen.width, Screen.height, Environment.NewLine);
			
		gtext.text = result;

		print (result);
	}
}
