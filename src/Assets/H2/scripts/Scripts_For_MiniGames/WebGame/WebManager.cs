/*
 * Holds the positions and pieces of a web puzzle and answers lookups on them. Initialize gathers
 * the child WebPosition and WebObject components, initializes every piece and starts an optional
 * child timer whose expiry invokes actionWhenWin. GetWebPositionIndexForDirection gives the
 * neighbouring position index along a link direction, and GetWebPositionInPoint raycasts to find
 * the position under an x,y point. ValidateToWin invokes actionWhenWin once every piece sits on
 * its win index. The lookups read the arrays Initialize fills, so Initialize has to run first.
 */
using UnityEngine;

[AddComponentMenu("H2/MG/Web Manager")]
public class WebManager : MonoBehaviour {

	/// <summary>
	/// Highlight colour that WebLink.LightColor applies; it defaults to opaque yellow.
	/// </summary>
	public Color light = new Color(1.0f,1.0f,0f,1.0f);

	/// <summary>
	/// Null until Initialize fills them; GetPositionInIndex and ValidateToWin read them.
	/// </summary>
	private WebPosition[] webPositions;
	private WebObject[] webObjects;

	public H2Action actionWhenWin;

	private static WebManager _instance;
	
	/// <summary>
	/// Looks the manager up in the scene the first time it is read and caches it; returns null when
	/// the scene has none.
	/// </summary>
	public static WebManager Instance
	{
		get
		{
			if(!_instance)
			{
				// check if an GameManager is already available in the scene graph
				_instance = FindObjectOfType(typeof(WebManager)) as WebManager;
			}
			return _instance;
		}
	}
	
	public void Awake()
	{
		
	}

	public void Initialize()
	{
		// GetComponentsInChildren includes this object and by default skips inactive children, so
		// only active positions and pieces take part.
		webPositions = GetComponentsInChildren<WebPosition>();
		webObjects = GetComponentsInChildren<WebObject>();

		for(int i = 0; i< webObjects.Length;++i)
		{
			webObjects[i].Initialize();
		}

		H2ButtonTimer bt = GetComponentInChildren<H2ButtonTimer>();
		
		if(bt)
		{
			// Timer expiry invokes the same callback as a won game.
			bt.actionWhenTimePassed = delegate {
				if(actionWhenWin!=null)
					actionWhenWin();
			};
			
			bt.StartTimer();
		}
	}

	/// <summary>
	/// Gets the web position index for direction.
	/// </summary>
	/// <returns>The web position index for direction.</returns>
	/// <param name="index">Index.</param>
	/// <param name="direction">Direction.</param>
	public int GetWebPositionIndexForDirection(int index, WebLink.LinkDirection direction)
	{
		// Fixed adjacency table over position indices 0 to 15, where each case lists the
		// directions that lead from that index to a neighbour. Example: from 4, RightUp gives 5
		// and Down gives 7. A direction not listed for an index returns -1, and so does any index
		// outside 0 to 15.
		switch(index)
		{
		   case 0:
				switch(direction)
				{
					case WebLink.LinkDirection.RightUp:
						return 1;
					case WebLink.LinkDirection.RightDown:
						return 4;
					case WebLink.LinkDirection.Down:
						return 3;
					default:
						return -1;
				}

		   case 1:
				switch(direction)
				{
					case WebLink.LinkDirection.LeftDown:
						return 0;
					case WebLink.LinkDirection.RightUp:
						return 2;
					case WebLink.LinkDirection.RightDown:
						return 5;
					case WebLink.LinkDirection.Down:
						return 4;
					default:
						return -1;
				}

		   case 2:
				switch(direction)
				{
					case WebLink.LinkDirection.LeftDown:
						return 1;
					case WebLink.LinkDirection.Down:
						return 5;
					case WebLink.LinkDirection.RightDown:
						return 6;
			   default:
						return -1;
				}

		   case 3:
				switch(direction)
				{
					case WebLink.LinkDirection.Up:
						return 0;
					case WebLink.LinkDirection.RightUp:
						return 4;
					case WebLink.LinkDirection.RightDown:
						return 7;
					default:
						return -1;
				}

		   case 4:
				switch(direction)
				{
					case WebLink.LinkDirection.LeftDown:
				      return 3;
					case WebLink.LinkDirection.LeftUp:
						return 0;
					case WebLink.LinkDirection.Up:
						return 1;
					case WebLink.LinkDirection.RightUp:
						return 5;
					case WebLink.LinkDirection.Down:
						return 7;
					default:
						return -1;
				}

		   case 5:
				switch(direction)
				{
					case WebLink.LinkDirection.LeftUp:
						return 1;
					case WebLink.LinkDirection.Up:
						return 2;
					case WebLink.LinkDirection.RightUp:
						return 6;
					case WebLink.LinkDirection.RightDown:
						return 8;
					case WebLink.LinkDirection.LeftDown:
						return 4;
					default:
						return -1;
				}

		   case 6:
				switch(direction)
				{
					case WebLink.LinkDirection.LeftUp:
						return 2;
					case WebLink.LinkDirection.Down:
						return 8;
					case WebLink.LinkDirection.LeftDown:
						return 5;
					default:
						return -1;
				}

		   case 7:
				switch(direction)
				{
					case WebLink.LinkDirection.LeftUp:
						return 3;
					case WebLink.LinkDirection.Up:
						return 4;
					case WebLink.LinkDirection.RightDown:
						return 10;
					case WebLink.LinkDirection.Down:
						return 9;
					default:
						return -1;
				}

		   case 8:
				switch(direction)
				{
					case WebLink.LinkDirection.LeftUp:
						return 5;
					case WebLink.LinkDirection.Up:
						return 6;
					case WebLink.LinkDirection.RightDown:
						return 12;
					case WebLink.LinkDirection.Down:
						return 11;
					default:
						return -1;
				}
		
		   case 9:
				switch(direction)
				{
					case WebLink.LinkDirection.Up:
						return 7;
					case WebLink.LinkDirection.RightUp:
						return 10;
					case WebLink.LinkDirection.RightDown:
						return 13;
					default:
						return -1;
				}

		   case 10:
				switch(direction)
				{
					case WebLink.LinkDirection.LeftUp:
						return 7;
					case WebLink.LinkDirection.RightUp:
						return 11;
					case WebLink.LinkDirection.RightDown:
						return 14;
					case WebLink.LinkDirection.Down:
						return 13;
					case WebLink.LinkDirection.LeftDown:
						return 9;
					default:
						return -1;
				}

		   case 11:
				switch(direction)
				{
					case WebLink.LinkDirection.Up:
						return 8;
					case WebLink.LinkDirection.RightUp:
						return 12;
					case WebLink.LinkDirection.RightDown:
						return 15;
					case WebLink.LinkDirection.Down:
						return 14;
					case WebLink.LinkDirection.LeftDown:
						return 10;
					default:
						return -1;
				}

		   case 12:
				switch(direction)
				{
					case WebLink.LinkDirection.LeftUp:
						return 8;
					case WebLink.LinkDirection.Down:
						return 15;
					case WebLink.LinkDirection.LeftDown:
						return 11;
					default:
						return -1;
				}

		   case 13:
				switch(direction)
				{
					case WebLink.LinkDirection.LeftUp:
						return 9;
					case WebLink.LinkDirection.Up:
						return 10;
					case WebLink.LinkDirection.RightUp:
						return 14;
					default:
						return -1;
				}

		   case 14:
				switch(direction)
				{
					case WebLink.LinkDirection.LeftUp:
						return 10;
					case WebLink.LinkDirection.Up:
						return 11;
					case WebLink.LinkDirection.RightUp:
						return 15;
					case WebLink.LinkDirection.LeftDown:
						return 13;
					default:
						return -1;
				}

		   case 15:
				switch(direction)
				{
					case WebLink.LinkDirection.LeftUp:
						return 11;
					case WebLink.LinkDirection.Up:
						return 12;
					case WebLink.LinkDirection.LeftDown:
						return 14;
					default:
						return -1;
				}

		   default:
				return -1;
		}
	}

	/// <summary>
	/// Gets the position in index.
	/// </summary>
	/// <returns>The position in index.</returns>
	/// <param name="index">Index.</param>
	public WebPosition GetPositionInIndex(int index)
	{
		// Matches on each position's index field, not on array order, and returns the first match
		// or null.
		for(int i=0;i<webPositions.Length;++i)
		{
			if(webPositions[i].index == index) return webPositions[i];
		}

		return null;

	}

	/// <summary>
	/// Gets the object in index.
	/// </summary>
	/// <returns>The object in index.</returns>
	/// <param name="index">Index.</param>
	public WebObject GetObjectInIndex(int index)
	{
		// Null when no position has this index.
		WebPosition pos = GetPositionInIndex(index);

		if(pos)
			return pos.currentObject;
		else	
			return null;
	}

	/// <summary>
	/// Gets the web position in point.
	/// </summary>
	/// <returns>The web position in point.</returns>
	/// <param name="pos">Position.</param>
	public WebPosition GetWebPositionInPoint(Vector3 pos)
	{
		// The ray starts at the point's x and y but at the main camera's z and points along +z, so
		// the point's own z is ignored; a main camera must exist.
		Vector3 posBegin = new Vector3(pos.x,pos.y,Camera.main.transform.position.z);
		Vector3 dir = new Vector3(0,0,1);

		Ray ray = new Ray(posBegin,dir);
		// RaycastAll does not sort hits by distance, so when the ray crosses several WebPosition
		// colliders the one returned is the first in the hit array, not necessarily the nearest.
		RaycastHit[] rh = Physics.RaycastAll(ray);

		for(int i=0;i<rh.Length;++i)
		{
			if(rh[i].transform.GetComponent<WebPosition>())
			{
				return rh[i].transform.GetComponent<WebPosition>();
			}
		}

		return null;

	}

	/// <summary>
	/// Win means every piece's currentPositionIndex equals its winPositionIndex, and the first
	/// mismatch stops the check. With no pieces at all, the check passes at once.
	/// </summary>
	public void ValidateToWin()
	{
		bool value = true;

		for(int i=0;i<webObjects.Length;++i)
		{
			if(webObjects[i].currentPositionIndex != webObjects[i].winPositionIndex)
			{
				value = false;
				break;
			}
		}

		if(value)
		{
			print("YOU WIN");

			if(actionWhenWin!=null)actionWhenWin();
		}
	
	}
}
