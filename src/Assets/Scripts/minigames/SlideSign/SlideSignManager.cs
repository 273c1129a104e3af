/*
 * Owns the slide-sign puzzle. Init collects the signs, anchors and buttons among its children,
 * wires the buttons, snaps each sign to its start anchor, sets each sign's inPos and starts an
 * optional timer. Buttons read AllowSlide and GetSign, and signs call VerifyToWin after each
 * slide. A single verification coroutine waits until no sign is moving, then fires actionWhenWin
 * if every sign sits at its winIndex.
 */
using UnityEngine;
using System.Collections;

public class SlideSignManager : MonoBehaviour {

	[HideInInspector]
	public SlideSign[] signs;
	[HideInInspector]
	public SlideSignPosition[] spositions;
	[HideInInspector]
	public SlideSignButton[] sbuttons;

	public enum GameScene {
		Scene7,
		Scene61
	}

	public GameScene gameScene;
	public H2Action actionWhenWin;

	public bool verifyig;

	public void Init () {

		_instance = FindObjectOfType(typeof(SlideSignManager)) as SlideSignManager;
		signs = GetComponentsInChildren<SlideSign> ();
		spositions = GetComponentsInChildren<SlideSignPosition>();
		sbuttons = GetComponentsInChildren<SlideSignButton>();
		for (int i = 0; i < sbuttons.Length; i++) {
			sbuttons[i].Init();
		}
		// SetOnStart needs spositions, which is found above; Init then computes inPos from the
		// start index.
		for (int i = 0; i < signs.Length; i++) {
			signs[i].SetOnStart();
		}
		for (int i = 0; i < signs.Length; i++) {
			signs[i].Init();
		}
		H2ButtonTimer timer = GetComponentInChildren<H2ButtonTimer>();
		if (timer) {
			timer.actionWhenTimePassed = new H2Action( () => {
				if (actionWhenWin != null) actionWhenWin();
			});
			timer.StartTimer();
		}
	}

	public void Awake () {
	}

	private static SlideSignManager _instance;
	public static SlideSignManager Instance {
		get {
			if(!_instance)
				_instance = FindObjectOfType(typeof(SlideSignManager)) as SlideSignManager;
			return _instance;
		}
	}

	/// <summary>
	/// Looks a sign up by its current position index, not by array order; returns null if no sign
	/// is there.
	/// </summary>
	public SlideSign GetSign (int index) {
		for (int i = 0; i < signs.Length; i++) {
			if (signs[i].slidePositionIndex == index) return signs[i];
		}
		return null;
	}

	public SlideSignPosition GetSlidePosition (int index) {
		for (int i = 0; i < spositions.Length; i++) {
			if (spositions[i].index == index) return spositions[i];
		}
		return null;
	}

	/// <summary>
	/// Several signs finishing one button press each call this; the verifyig flag lets only the
	/// first start the coroutine, which then waits for the rest.
	/// </summary>
	public void VerifyToWin () {
		if (!verifyig) StartCoroutine (ver_cor());
	}

	IEnumerator ver_cor () {
		verifyig = true;
		bool isSliding = true;
		// Polls every 0.01 seconds; at least one wait happens even if nothing is sliding.
		while (isSliding) {
			yield return new WaitForSeconds (0.01f);
			bool existSliding = false;
			for (int i = 0; i < signs.Length; i++) {
				if (signs[i].isSliding) {
					existSliding = true;
					break;
				}
			}
			isSliding = existSliding;
		}

		bool inPos = true;
		
		for (int i = 0; i < signs.Length; i++) {
			if (!signs[i].inPos) {
				inPos = false;
				print ("sign " + signs[i].name + " in not position: " + signs[i].slidePositionIndex);
				break;
			}
		}
		
		// With an empty signs array this check passes.
		if (inPos)
			if (actionWhenWin != null) actionWhenWin();
		

		verifyig = false;
	}

	/// <summary>
	/// True when no sign is sliding, including when there are no signs.
	/// </summary>
	public bool AllowSlide {
		get {
			bool isSliding = false;
			for (int i = 0; i < signs.Length; i++) {
				if (signs[i].isSliding) {
					isSliding = true;
					break;
				}
			}
			return !isSliding;
		}
	}

}
