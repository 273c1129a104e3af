/*
 * A lock-picking minigame in which the player drags a pick along x. A short click makes the pick
 * jump and push up the prong under it. GetPosition maps the pick's x to a prong index using paired
 * border arrays. Process lifts that prong if it is down and checks it against sequence. A wrong
 * prong resets progress and drops the raised prongs, while a full correct run invokes
 * actionWhenWin. Mouse input is handled only in GameMode.MiniGame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[AddComponentMenu("H2/MG/Lock Picker")]
public class LockPicker : MonoBehaviour
{
	public H2Action actionWhenWin;

	private Vector3 _mStart;
	private Vector3 _mCur;
	private bool _dragged;
	public float xMin = -418f;
	public float xMax = -35.5f;
	/// <summary>
	/// Paired per-rod ranges [left, right) on local x; GetPosition reads four entries and a fifth
	/// only when leftXBorders has exactly five.
	/// </summary>
	public float[] leftXBorders;
	public float[] rightXBorders;
	private LockProng[] _prongs;
	/// <summary>
	/// Expected order of prong indices; sequencePos counts correct lifts so far.
	/// </summary>
	public int[] sequence;
	private int sequencePos;
	private Vector2 _mClickStart;
	private Vector2 _mClickEnd;
	private bool _clicked;
	private bool _clickStarted;
	private float _maxClickTime = 0.3f;
	private float _maxClickDist = 10f;
	private float _clickTimer;
	//other
	private bool _jumped;
	private Color oldColor;

	public void Init()
	{
		// The timer is searched under the parent, so it may be a sibling. Without one, Init does
		// nothing; when its time passes, it invokes actionWhenWin too.
		H2ButtonTimer timer = transform.parent.GetComponentInChildren<H2ButtonTimer>();
		if (timer)
		{
			timer.actionWhenTimePassed = () =>
			{
				if (actionWhenWin != null)
				{
					actionWhenWin.Invoke();
				}
			};
			timer.StartTimer();
		}
	}

	public void OnMouseDown()
	{
		if (Globals.Instance.GetH2GameMode() == GameMode.MiniGame)
		{
			if (!_dragged)
			{
				_dragged = true;
				_mStart = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				// Brightens the material while held; the saved colour is restored on release.
				oldColor = renderer.material.GetColor("_Color");
				renderer.material.SetColor("_Color", GetColor(oldColor));
			}
			if (!_clickStarted)
			{
				_mClickStart = Input.mousePosition;
				_clickStarted = true;
				_clicked = false;
				_clickTimer = 0;
			}
		}
	}

	public void OnMouseDrag()
	{
		if (Globals.Instance.GetH2GameMode() == GameMode.MiniGame)
		{
			if (_dragged)
			{
				_mCur = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Vector3 offset = _mCur - _mStart;
				_mStart = _mCur;
				float x = transform.localPosition.x + offset.x;
				// A move whose result falls outside [xMin, xMax) is discarded whole, not clamped.
				if (x >= xMin && x < xMax)
				{
					transform.localPosition += Vector3.right * offset.x;
				}
			}
		}
	}

	public void OnMouseUp()
	{
		if (Globals.Instance.GetH2GameMode() == GameMode.MiniGame)
		{
			if (_dragged)
			{
				_dragged = false;
				renderer.material.SetColor("_Color", oldColor);
			}
			if (_clickStarted)
			{
				_clickStarted = false;
				_mClickEnd = Input.mousePosition;
				// For example, a release after 0.2 s and 6 pixels is a click; one after 0.4 s or
				// 12 pixels is not.
				if ((_mClickEnd - _mClickStart).magnitude < _maxClickDist && _clickTimer < _maxClickTime)
				{
					_clicked = true;
				}
			}
			if (_clicked)
			{
				_clicked = false;
				// A position of -1, outside every rod, is ignored.
				if (GetPosition() >= 0)
				{
					if (!_jumped)
					{
						_jumped = true;
						StartCoroutine(Process());
					}
				}
			}
		}
	}

	public void Update()
	{
		if (_clickStarted)
		{
			_clickTimer += Time.deltaTime;
		}
	}

	private Color GetColor(Color c)
	{
		// Each channel rises by 0.1, or becomes 1 when already at 0.9 or above; alpha is kept.
		float r = c.r < 0.9f ? c.r + 0.1f : 1f;
		float g = c.g < 0.9f ? c.g + 0.1f : 1f;
		float b = c.b < 0.9f ? c.b + 0.1f : 1f;
		return new Color(r, g, b, c.a);
	}

	public int GetPosition()
	{
		float xvalue = transform.localPosition.x;
		// Ranges are tested in order, so with overlapping borders the lowest index wins.
		if (xvalue >= leftXBorders[0] && xvalue < rightXBorders[0]) // ROD1
		{
			return 0;
		}
		else if (xvalue >= leftXBorders[1] && xvalue < rightXBorders[1]) // ROD2
		{
			return 1;
		}
		else if (xvalue >= leftXBorders[2] && xvalue < rightXBorders[2]) // ROD3
		{
			return 2;
		}
		else if (xvalue >= leftXBorders[3] && xvalue < rightXBorders[3]) // ROD4
		{
			return 3;
		}
		else if (leftXBorders.Length == 5)
		{
			if (xvalue >= leftXBorders[4] && xvalue < rightXBorders[4]) // ROD5
			{
				return 4;
			}
			else
			{
				return -1;
			}
		}
		else
		{
			return -1;
		}
	}

	private IEnumerator Process()
	{
		int position = GetPosition();
		// Null when that prong is already up, so clicking a raised prong only makes the pick jump.
		LockProng lp = GetProng(position);
		StartCoroutine(PlayJumpAnimation());
		// The prong starts 0.1 s after the pick; the check waits until the prong's jump is done.
		yield return new WaitForSeconds(0.1f);
		if (lp)
		{
			yield return StartCoroutine(lp.Jump());
			if (lp.index == sequence[sequencePos])
			{
				sequencePos++;
				// Winning takes as many correct lifts as prongs found in the scene.
				if (sequencePos == Prongs.Length)
				{
					if (actionWhenWin != null)
					{
						if (SoundController.Instance)
						{
							SoundController.Instance.PlaySound(SoundController.Instance.open_lock_with_keys);
						}
						actionWhenWin.Invoke();
					}
				}
			}
			else
			{
				// After a wrong prong, progress restarts and every prong still Up is dropped 0.2 s
				// later.
				sequencePos = 0;
				yield return new WaitForSeconds(0.2f);
				for (int i = 0; i < Prongs.Length; i++)
				{
					if (Prongs[i].currentState == LockProng.State.Up)
					{
						StartCoroutine(Prongs[i].Fall());
					}
				}
			}
		}
		else
		{
			print("no prongs founded");
		}
	}

	private IEnumerator PlayJumpAnimation()
	{
		string clipName = "jumppicker" + name;
		AnimationClip oldClip = animation.GetClip(clipName);
		if (oldClip)
		{
			animation.RemoveClip(oldClip);
		}
		// Y rises 20 units by 0.1 s and returns by 0.5 s; the flat x and z curves hold those axes
		// at their starting values.
		Keyframe[] frames = new Keyframe[3] { new Keyframe(0, transform.localPosition.y), new Keyframe(0.1f, transform.localPosition.y + 20), new Keyframe(0.5f, transform.localPosition.y) };
		AnimationCurve xcurve = AnimationCurve.Linear(0, transform.localPosition.x, 0.5f, transform.localPosition.x);
		AnimationCurve ycurve = new AnimationCurve(frames);
		AnimationCurve zcurve = AnimationCurve.Linear(0, transform.localPosition.z, 0.5f, transform.localPosition.z);
		AnimationClip clip = new AnimationClip();
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", ycurve);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xcurve);
		clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zcurve);
		animation.AddClip(clip, clipName);
		animation.Play(clipName);
		yield return new WaitForSeconds(animation.GetClip(clipName).length);
		_jumped = false;
	}

	public LockProng GetProng(int index)
	{
		for (int i = 0; i < Prongs.Length; i++)
		{
			if (Prongs[i].index == index && Prongs[i].currentState == LockProng.State.Down)
			{
				return Prongs[i];
			}
		}
		return null;
	}

	public LockProng[] Prongs
	{
		get
		{
			if (_prongs == null)
			{
				// Found on first use and cached, so prongs created later are not seen.
				_prongs = FindObjectsOfType(typeof(LockProng)) as LockProng[];
			}
			return _prongs;
		}
	}
}
