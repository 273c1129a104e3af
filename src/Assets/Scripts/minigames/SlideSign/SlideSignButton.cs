/*
 * Wires a UI button to a fixed three-way rotation of signs. When pressed, and only while no sign
 * is sliding, it picks a case by the manager's gameScene and its own buttonIndex. It then looks up
 * the signs currently at three position indices and sends each to another of those positions. All
 * lookups happen before any slide starts, and a sign's index changes only when its slide ends, so
 * each press reads the layout from before it. A buttonIndex with no case does nothing.
 */
using UnityEngine;

public class SlideSignButton : MonoBehaviour {

	public int buttonIndex;

	public SlideSignManager manager {get {return SlideSignManager.Instance;}}

	public void Init () {
		GetComponent<UIButton>().SetValueChangedDelegate( (IUIObject obj) => {
			if (!manager.AllowSlide) return;
			// The variable names don't match the position indices; go by the GetSign and
			// GetSlidePosition arguments.
			SlideSign sign1, sign2, sign3, sign4, sign5, sign11;
			switch (manager.gameScene) {
			
			case SlideSignManager.GameScene.Scene7:
				switch (buttonIndex)
				{
				// Rotates 0 to 2, 2 to 1 and 1 to 0. Each case is a permutation, so if each
				// position starts with one sign it keeps exactly one.
				case 0:
					sign1 = manager.GetSign (0);
					sign2 = manager.GetSign (2);
					sign3 = manager.GetSign (1);
					sign1.SlideTo (manager.GetSlidePosition(2));
					sign2.SlideTo (manager.GetSlidePosition(1));
					sign3.SlideTo (manager.GetSlidePosition(0));
					break;
				// Rotates 0 to 3, 3 to 2 and 2 to 0.
				case 1:
					sign1 = manager.GetSign (0);
					sign11 = manager.GetSign (3);
					sign2 = manager.GetSign (2);
					sign1.SlideTo (manager.GetSlidePosition(3));
					sign11.SlideTo (manager.GetSlidePosition(2));
					sign2.SlideTo (manager.GetSlidePosition(0));
					break;
				// Rotates 3 to 5, 5 to 2 and 2 to 3.
				case 2:
					sign11 = manager.GetSign (3);
					sign5 = manager.GetSign (5);
					sign2 = manager.GetSign (2);
					sign11.SlideTo (manager.GetSlidePosition(5));
					sign5.SlideTo (manager.GetSlidePosition(2));
					sign2.SlideTo (manager.GetSlidePosition(3));
					break;
				// Rotates 2 to 5, 5 to 4 and 4 to 2.
				case 3:
					sign2 = manager.GetSign (2);
					sign5 = manager.GetSign (5);
					sign4 = manager.GetSign (4);
					sign2.SlideTo (manager.GetSlidePosition(5));
					sign5.SlideTo (manager.GetSlidePosition(4));
					sign4.SlideTo (manager.GetSlidePosition(2));
					break;
				// Rotates 2 to 4, 4 to 1 and 1 to 2.
				case 4:
					sign2 = manager.GetSign (2);
					sign4 = manager.GetSign (4);
					sign3 = manager.GetSign (1);
					sign2.SlideTo (manager.GetSlidePosition(4));
					sign4.SlideTo (manager.GetSlidePosition(1));
					sign3.SlideTo (manager.GetSlidePosition(2));
					break;
				}
				break;
			
			// Cases 0 and 1 match Scene7; cases 2 and 3 route through position 4 instead of 5.
			case SlideSignManager.GameScene.Scene61:
				switch (buttonIndex)
				{
				case 0:
					sign1 = manager.GetSign (0);
					sign2 = manager.GetSign (2);
					sign3 = manager.GetSign (1);
					sign1.SlideTo (manager.GetSlidePosition(2));
					sign2.SlideTo (manager.GetSlidePosition(1));
					sign3.SlideTo (manager.GetSlidePosition(0));
					break;
				case 1:
					sign1 = manager.GetSign (0);
					sign11 = manager.GetSign (3);
					sign2 = manager.GetSign (2);
					sign1.SlideTo (manager.GetSlidePosition(3));
					sign11.SlideTo (manager.GetSlidePosition(2));
					sign2.SlideTo (manager.GetSlidePosition(0));
					break;
				// Rotates 3 to 4, 4 to 2 and 2 to 3.
				case 2:
					sign11 = manager.GetSign (3);
					sign4 = manager.GetSign (4);
					sign2 = manager.GetSign (2);
					sign11.SlideTo (manager.GetSlidePosition(4));
					sign4.SlideTo (manager.GetSlidePosition(2));
					sign2.SlideTo (manager.GetSlidePosition(3));
					break;
				// Rotates 4 to 1, 1 to 2 and 2 to 4.
				case 3:
					sign4 = manager.GetSign (4);
					sign3 = manager.GetSign (1);
					sign2 = manager.GetSign (2);
					sign4.SlideTo (manager.GetSlidePosition(1));
					sign3.SlideTo (manager.GetSlidePosition(2));
					sign2.SlideTo (manager.GetSlidePosition(4));
					break;
				}
				break;
			}
		});
	}
}
