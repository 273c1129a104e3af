/*
 * A grid piece that, on Start, asks the scene's CellGrid to move it to the centre of the cell
 * given by row and column. It then caches its sprite size, so the edge properties report bounds
 * around its current position.
 */
using UnityEngine;

public class CellElement : MonoBehaviour
{
    public int row;
    public int column;
    /// <summary>
    /// This is the target cell; CellGrid.VerifyElements compares it with row and column.
    /// </summary>
    public int finalRow;
    public int finalColumn;

    float width;
    float height;

    void Start ()
    {
        CellGrid.Instance.SetElement (this);
        width = GetComponent<SpriteBase> ().width;
        height = GetComponent<SpriteBase> ().height;
    }

    void Update ()
    {
	}

    public float Left
    {
        get
        {
            return gameObject.transform.position.x - width/2f;
        }
    }

    public float Right
    {
        get
        {
            return gameObject.transform.position.x + width/2f;
        }
    }

    public float Top
    {
        get
        {
            return gameObject.transform.position.y + height/2f;
        }
    }

    public float Bottom
    {
        get
        {
            return gameObject.transform.position.y - height/2f;
        }
    }
}
