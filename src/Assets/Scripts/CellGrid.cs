/*
 * Lays out a grid of numberRows by numberColumns cells centred on (centerX, centerY) and places
 * CellElement pieces at the centres of their cells. Rows count downward from Top and columns
 * rightward from Left. On the first Update it collects every CellElement in the scene and starts
 * the button timer. Clicks are mapped to a cell by GetMouseClickCell, but Update drops the result.
 * VerifyElements asks the scene controller to move to nextLevel once each collected piece sits on
 * its finalRow and finalColumn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CellGrid : MonoBehaviour
{
    public float centerX;
    public float centerY;

    public float width = 400f;
    public float height = 400f;

    public int numberRows = 4;
    public int numberColumns = 4;

    /// <summary>
    /// This is filled in Initialize and stays null before the first Update. SetElements,
    /// GetEmptyCell, VerifyElements and SetElementsInRandomPosition all read it.
    /// </summary>
    CellElement[] elements;

    bool initialized = false;

    public string nextLevel;

    public UIPanel endScenePanel;

    public SpriteText timerText;


    public float gameDuration = 200f;

    float currentTimeInterval;
    float startTime;
    int currentTime;

    public ButtonTimer buttonTimer;

    /// <summary>
    /// Runs from the first Update. startTime marks the zero point that TimerWork measures its
    /// countdown from.
    /// </summary>
    void Initialize ()
    {
        H2Inventory.Instance.HideInventIf ();

        elements = FindObjectsOfType (typeof(CellElement)) as CellElement[];

        startTime = Time.time;
        buttonTimer.StartTimer ();

        initialized = true;
    }

    void Update ()
    {
        if (!initialized)
            Initialize ();

        if (Input.GetButtonUp ("Fire1"))
        {
            int row, col;
            GetMouseClickCell (Camera.main, Input.mousePosition, out row, out col);
        }
    }

    void Start ()
    {


    }

    /// <summary>
    /// Every half second it shows gameDuration minus the elapsed time, truncated to whole seconds.
    /// For example, with 200 and 37.6 s elapsed it shows 162. Truncation makes any remainder under
    /// one second read 0, so the half-second sampling reaches exactly 0. It then waits two seconds,
    /// hands over to nextLevel and ends.
    /// </summary>
    IEnumerator TimerWork()
    {
        while (true)
        {
            currentTimeInterval = Time.time - startTime;
            currentTime = (int)(gameDuration - currentTimeInterval);
            timerText.Text = currentTime.ToString ();

            if (currentTime == 0)
            {
                timerText.Text = "0";
                yield return new WaitForSeconds(2f);
                scn_controller.ControllerInstance.GoToLevel (nextLevel, endScenePanel);
                yield break;
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Shuffles row indices and column indices separately by drawing a random remaining entry each
    /// time; the int Random.Range excludes its upper bound. It pairs them row-major, so element r
    /// gets lNewRows[i] and lNewColumns[j]. It stops after element 14, which means fifteen elements
    /// are placed, then repositions every element.
    /// </summary>
    void SetElementsInRandomPosition()
    {
        int[] rows = new int[numberRows];
        int[] columns = new int[numberColumns];

        for (int i=0; i<numberRows; i++)
            rows[i]=i;

        for (int i=0; i<numberColumns; i++)
            columns[i]=i;

        List<int> rowsList = new List<int>(rows);
        List<int> columnsList = new List<int>(columns);

        List<int> lNewRows = new List<int>();
        List<int> lNewColumns = new List<int>();

        for (int i=0; i<numberRows; i++)
        {
            int index = UnityEngine.Random.Range(0,rowsList.Count);
            int val = rowsList[index];
            rowsList.RemoveAt(index);
            lNewRows.Add(val);
        }

        for (int i=0; i<numberColumns; i++)
        {
            int index = UnityEngine.Random.Range(0,columnsList.Count);
            int val = columnsList[index];
            columnsList.RemoveAt(index);
            lNewColumns.Add(val);
        }

        print (lNewRows.Count);
        print (lNewColumns.Count);

        print (elements.Length+" elements");

        int r=0;
        for (int i=0; i<lNewRows.Count; i++)
        {
            for(int j=0; j<lNewColumns.Count; j++)
            {
                elements[r].row = lNewRows[i];
                elements[r].column = lNewColumns[j];

                if(r==14)
                    break;

                r++;
            }

            if(r==14)
                break;
        }

        SetElements ();
    }

    /// <summary>
    /// Searches the scene on every access. If no CellGrid is found, it creates a GameObject
    /// carrying a new one, so the result is never null.
    /// </summary>
    public static CellGrid Instance
    {
        get
        {
            CellGrid sr = FindObjectOfType(typeof(CellGrid)) as CellGrid;
            if (!sr)
            {
                GameObject go = new GameObject("Cell Grid");
                sr = go.AddComponent<CellGrid>();
            }
            return sr;
        }
    }

    /// <summary>
    /// Example with width 400, four columns and centerX 0: Left is -200 and CellWidth is 100, so
    /// column 2 gives -200 + 200 + 50 = 50. With Top 200 and CellHeight 100, row 1 gives y = 200 -
    /// 150 = 50.
    /// </summary>
    public Vector2 GetCenterOfCell (int row, int col)
    {
        float x = Left + (col * CellWidth + CellWidth / 2f);
        float y = Top - (row * CellHeight + CellHeight / 2f);

        return new Vector2 (x, y);
    }

    /// <summary>
    /// Keeps the element's z so draw order is untouched.
    /// </summary>
    public void SetElement (CellElement element)
    {
        float z = element.gameObject.transform.position.z;
        Vector2 pos = GetCenterOfCell (element.row, element.column);
        element.gameObject.transform.position = new Vector3 (pos.x, pos.y, z);
    }

    void SetElements ()
    {
        for (int i=0; i<elements.Length; i++)
            SetElement (elements[i]);
    }

    /// <summary>
    /// Encodes each piece's cell as row*numberColumns+column and sorts the codes. It returns the
    /// first index i where nums[i] != i, which is the lowest free cell when no cells repeat. For
    /// example, occupied {0,1,3} gives 2, which is row 0, column 2 in a four-column grid. If the
    /// list runs out first, the next index is free. If no index qualifies, both outputs are
    /// int.MinValue.
    /// </summary>
    public void GetEmptyCell (out int row, out int column)
    {
        List<int> nums = new List<int> ();

        foreach (CellElement cell in elements)
            nums.Add (cell.row * numberColumns + cell.column);

        nums.Sort ();

        for (int i=0; i<numberRows*numberColumns; i++)
        {
            if (i<nums.Count)
            {
                if (i != nums[i])
                {
                    row = i / numberColumns;
                    column = i % numberColumns;
                    return;
                }
            }
            else
            {
                row = i/numberColumns;
                column = i % numberColumns;
                return;
            }
        }

        row=column=int.MinValue;
    }

    void PrintList (List<int> lst)
    {
        string s = string.Empty;
        for (int i=0; i<lst.Count; i++)
        {
            s += lst[i].ToString () + " ";
        }
        print (s);
    }

    /// <summary>
    /// Converts the screen point through cam, then tests each cell. A cell includes its left and
    /// bottom edges and excludes its right and top edges. A point outside the grid gives
    /// int.MinValue. A point exactly on the grid's Right or Top edge passes the bounds test but
    /// matches no cell, so it also ends with int.MinValue.
    /// </summary>
    public void GetMouseClickCell (Camera cam, Vector2 mp, out int row, out int col)
    {
        Vector3 v = cam.ScreenToWorldPoint (mp);

        if (v.x > this.Right || v.x < this.Left || v.y < this.Bottom || v.y > this.Top)
        {
            row = col = int.MinValue;
            return;
        }

        for (int j = 0; j < numberRows; j++)
        {
            for (int i = 0; i < numberColumns; i++)
            {
                if (v.x >= Left + i * CellWidth && v.x < Left + (i + 1) * CellWidth &&
                    v.y >= Top - (j + 1) * CellHeight && v.y < Top - j * CellHeight)
                {
                    row = j;
                    col = i;
                    return;
                }   
            }
        }

        row = col = int.MinValue;
    }

    /// <summary>
    /// Same cell test as GetMouseClickCell, except mousePosition is used as a world point without
    /// any camera conversion.
    /// </summary>
    public void GetCellForWorldPoint (Camera cam, Vector3 mousePosition, out int row, out int col)
    {
        if (mousePosition.x > this.Right || mousePosition.x < this.Left || mousePosition.y < this.Bottom || mousePosition.y > this.Top)
        {
            row = col = int.MinValue;
            return;
        }
        
        for (int j = 0; j < numberRows; j++)
        {
            for (int i = 0; i < numberColumns; i++)
            {
                if (mousePosition.x >= Left + i * CellWidth && mousePosition.x < Left + (i + 1) * CellWidth &&
                    mousePosition.y >= Top - (j + 1) * CellHeight && mousePosition.y < Top - j * CellHeight)
                {
                    row = j;
                    col = i;
                    return;
                }   
            }
        }
        
        row = col = int.MinValue;
    }

    /// <summary>
    /// Stops at the first misplaced piece. With no pieces at all, it moves on to the next level.
    /// </summary>
    public void VerifyElements()
    {
        bool allOk = true;

        foreach(CellElement elem in elements)
        {
            if(elem.row != elem.finalRow || elem.column != elem.finalColumn)
            {
                allOk = false;
                break;
            }
        }

        if(allOk)
        {
            scn_controller.ControllerInstance.GoToLevel (nextLevel, endScenePanel);
        }
    }

    public float Left
    {
        get
        {
            return centerX - width/2f;
        }
    }

    public float Top
    {
        get
        {
            return centerY+height/2f;
        }
    }

    public float Right
    {
        get
        {
            return centerX+width/2f;
        }
    }

    public float Bottom
    {
        get
        {
            return centerY-height/2f;
        }
    }

    public float CellWidth
    {
        get
        {
            return width/numberColumns;
        }
    }
    
    public float CellHeight
    {
        get
        {
            return height/numberRows;
        }
    }

    /// <summary>
    /// The cell's y axis grows upward, so Bottom is top minus height.
    /// </summary>
    public Cell GetCell(int row, int col)
    {
        Cell c = new Cell();
        c.left = Left + col * CellWidth;
        c.top = Top - row * CellHeight;
        c.width = CellWidth;
        c.height = CellHeight;

        return c;
    }

    public class Cell
    {
        public float left;
        public float top;
        public float width;
        public float height;

        public float Right
        {
            get
            {
                return left+width;
            }
        }

        public float Bottom
        {
            get
            {
                return top-height;
            }
        }
    }
}
