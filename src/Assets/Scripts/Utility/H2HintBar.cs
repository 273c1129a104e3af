/*
 * Fills a hint bar over timeToFill seconds while the game is in Search mode. After StartFill, each
 * frame advances a timer, raises the sprite's alpha and widens hintbar_h's x scale linearly. When
 * time runs out, it snaps both to their end values, stops and raises HintBarCompleted. Setup runs
 * lazily on the first Update and finds hintbar_h by name. PauseFill keeps the timer; Reset clears
 * it and restores the color.
 */
using System;
using UnityEngine;

public class H2HintBar : MonoBehaviour
{
	
	public void StartFill()
	{
		hintFillStarted = true;
	}
	public void PauseFill()
	{
		hintFillStarted = false;
	}
	
	private void Initialize()
	{
		sprite = gameObject.GetComponent<SpriteBase>();
		
		if (sprite == null)
			print("sprite is null");
		
		sourceColor = sprite.color;
		destAlpha = tempStopAlpha;
		
		hintBar_h = GameObject.Find("hintbar_h").GetComponent<SpriteBase>();
		
		glob = Globals.Instance;
		
		initialized = true;
	}
	
	/// <summary>
	/// Does not reset hintbar_h's scale; SetSourceColor does that.
	/// </summary>
	public void Reset()
	{
		hintFillStarted = false;
		hintTimer = 0;
		if (sprite != null)
			sprite.SetColor(sourceColor);
	}
	
	void Update()
	{
		if (!initialized)
			Initialize();
		
		if (hintFillStarted && glob && glob.GetH2GameMode() == GameMode.Search)
		{
			hintTimer += Time.deltaTime;
			if (sprite != null)
				sprite.SetColor(IncrementColor(sprite));
			
			if (hintBar_h != null)
				hintBar_h.gameObject.transform.localScale = IncrementScale(hintBar_h);
			
			if (hintTimer >= timeToFill)
			{
				hintTimer = 0;
				hintFillStarted = false;
				SetDestColor();
				if (HintBarCompleted != null)
					HintBarCompleted(this, null);
			}
		}
	}
	public void SetSourceColor()
	{
		if (sprite != null)
			sprite.SetColor(sourceColor);
		
		if (hintBar_h != null)
		{
			Vector3 localScale = hintBar_h.gameObject.transform.localScale;
			Vector3 newScale = new Vector3(hintBar_hSourceXScale, localScale.y, localScale.z);
			hintBar_h.gameObject.transform.localScale = newScale;
		}
		
	}
	public void SetDestColor()
	{
		Color destColor = new Color(sourceColor.r, sourceColor.g, sourceColor.b, endAlpha);
		if (sprite != null)
			sprite.SetColor(destColor);
		
		if (hintBar_h != null)
		{
			Vector3 localScale = hintBar_h.gameObject.transform.localScale;
			Vector3 destScale = new Vector3(hintBar_hDestXScale, localScale.y, localScale.z);
			hintBar_h.gameObject.transform.localScale = destScale;
		}
	}
	
	private Color IncrementColor(SpriteBase s)
	{
		Color clr = s.color;
		// Initialize sets destAlpha to tempStopAlpha, so with defaults alpha = 0.7 * hintTimer /
		// timeToFill, e.g. 0.28 at 4 of 10 seconds; only SetDestColor reaches endAlpha.
		float val = destAlpha - destAlpha / timeToFill * (timeToFill - hintTimer);
		if (val <= tempStopAlpha)
			clr.a = val;

		
		return clr;
	}
	
	private Vector3 IncrementScale(SpriteBase s)
	{
		Vector3 locSc = s.gameObject.transform.localScale;
		// The x scale grows linearly; with defaults at 4 seconds it is 0.1 + 0.9 * 0.4 = 0.46.
		float val = hintBar_hSourceXScale + (hintBar_hDestXScale - hintBar_hSourceXScale) / timeToFill * hintTimer;
		Vector3 destScale = new Vector3(val, locSc.y,locSc.z);
		
		return destScale;
	}
	
	[HideInInspector]
	public SpriteBase hintBar_h;
	private float hintTimer = 0.00f;
	private bool  hintFillStarted = false;
	
	
	private SpriteBase sprite;
	private Color sourceColor;
	public bool initialized = false;
	private Globals glob;
	
	public float timeToFill = 10;
	
	[HideInInspector]
	public float destAlpha = 1.0f;
	public float tempStopAlpha = 0.7f;
	public float endAlpha = 1.0f;
	
	public float hintBar_hSourceXScale = 0.1f;
	public float hintBar_hDestXScale = 1.0f;
	
	public delegate void HintBarDelegate(object sender, EventArgs e);
	public HintBarDelegate HintBarCompleted;
}
