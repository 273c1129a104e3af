/*
 * Touch version of the sliding-tile drag on a CellGrid. It acts only in frames with exactly one
 * touch. A touch that begins over an object named like this one records the finger id, the start
 * point and the direction toward the empty cell. Moves of that finger shift the tile along one
 * axis within the current cell and its neighbour toward the empty cell. Ended or Canceled for that
 * finger maps the position to a cell, updates row and column when the cell is in the grid and
 * differs, calls SetElement and plays the move sound. Grid values and the sound source are cached
 * on the first Update.
 */
using UnityEngine;

public class TouchCellDraggableObject : DraggableObject {
    

    public  Camera worldCamera;


    CellElement cellElement;

    bool dragEnabled = false;
    Vector3 previousPosition;
    Vector3 newPosition;

    Vector3 offsetVector;

    MoveDirection moveDirection;
    float leftBorder = 0;
    float rightBorder = 0;
    float upBorder = 0;
    float downBorder = 0;

    CellGrid.Cell currCell;
    CellGrid.Cell rightCell;
    CellGrid.Cell leftCell;
    CellGrid.Cell bottomCell;
    CellGrid.Cell topCell;

    int nRow;
    int nCol;

    int numRows;
    int numCols;

    CellGrid cellGrid;

    /// <summary>
    /// Id of the touch that started the drag; moves and ends from other fingers are ignored.
    /// </summary>
    int fingerId;
    /// <summary>
    /// Never read; dragging state is carried by dragEnabled.
    /// </summary>
    bool touchStarted = false;



    AudioSource soundSource;
    public AudioClip moveClip;

    /// <summary>
    /// False until Initialize has cached the grid, cell element and sound source.
    /// </summary>
    bool initialized;


    public override event DropDelegate Drop;

    void Initialize() {
        cellElement = GetComponent<CellElement>();
        if (worldCamera == null) worldCamera = Camera.main;
        numRows = CellGrid.Instance.numberRows;
        numCols = CellGrid.Instance.numberColumns;
        cellGrid = CellGrid.Instance;

        GameObject src = GameObject.FindGameObjectWithTag("soundsSource");
        if (src != null) soundSource = src.GetComponent<AudioSource>();
        initialized = true;
    }

    public void PlayIfNotNull(AudioClip sclip) {
        PlayIfNotNull(soundSource, sclip);
    }

    void PlayIfNotNull(AudioSource source, AudioClip sclip) {
        if (source != null && sclip != null) {
            source.PlayOneShot(sclip);
        }
    }

    void Update() {
        if (!initialized) Initialize();
        // Once a drag is active the pick test is skipped, so the tile keeps receiving this
        // finger's phases. Frames with zero or several touches are skipped entirely, including any
        // phase reported in them.
        if (Input.touchCount == 1 && (dragEnabled || Globals.GetObjectNameFromScreenPoint(Camera.main, Input.touches[0].position) == gameObject.name)) {

            foreach (Touch touch in Input.touches) {
                // Each beginning touch that passes the outer test restarts the drag and recomputes
                // the direction.
                if (touch.phase == TouchPhase.Began) {
                    fingerId = touch.fingerId;
                    dragEnabled = true;

                    previousPosition = ConvertPosition(worldCamera, touch.position);
                    offsetVector = gameObject.transform.position - previousPosition;
                    moveDirection = GetDirection();
                }

                if (touch.phase == TouchPhase.Moved && touch.fingerId == fingerId) {

                    // Moves count only while the finger is still over this object.
                    // previousPosition is not updated while the finger is elsewhere, so on its
                    // return the whole delta since the last accepted point is applied at once. The
                    // border test may then reject it.
                    if (Globals.GetObjectNameFromScreenPoint(worldCamera, touch.position) == gameObject.name) {
                        if (dragEnabled) {
                            Vector3 newPosition = ConvertPosition(worldCamera, touch.position);
                            Vector3 deltaPosition = newPosition - previousPosition;

                            // Borders come from the stored row and column, which change only at
                            // touch end.
                            switch (moveDirection) {
                                case MoveDirection.Down:
                                    currCell = cellGrid.GetCell(cellElement.row, cellElement.column);
                                    bottomCell = cellGrid.GetCell(cellElement.row + 1, cellElement.column);
                                    // For Down, the range is from the current cell's top to the
                                    // lower cell's bottom.
                                    upBorder = currCell.top;
                                    downBorder = bottomCell.Bottom;
                                    break;
                                case MoveDirection.Up:
                                    currCell = cellGrid.GetCell(cellElement.row, cellElement.column);
                                    topCell = cellGrid.GetCell(cellElement.row - 1, cellElement.column);
                                    upBorder = topCell.top;
                                    downBorder = currCell.Bottom;
                                    break;
                                case MoveDirection.Right:
                                    currCell = cellGrid.GetCell(cellElement.row, cellElement.column);
                                    rightCell = cellGrid.GetCell(cellElement.row, cellElement.column + 1);
                                    leftBorder = currCell.left;
                                    rightBorder = rightCell.Right;
                                    break;
                                case MoveDirection.Left:
                                    currCell = cellGrid.GetCell(cellElement.row , cellElement.column);
                                    leftCell = cellGrid.GetCell(cellElement.row, cellElement.column - 1);
                                    leftBorder = leftCell.left;
                                    rightBorder = currCell.Right;
                                    break;
                                case MoveDirection.None:
                                    break;
                            }

                            if (moveDirection == MoveDirection.Left || moveDirection == MoveDirection.Right) {
                                currCell = cellGrid.GetCell(cellElement.row, cellElement.column);
                                // The delta is applied fully or not at all. With leftBorder 0 and
                                // the tile's Left at 0.3, a delta of -0.2 keeps Left at 0.1 ≥ 0
                                // and moves the tile. A delta of -0.4 gives -0.1 and the tile
                                // stays.
                                if (cellElement.Left + deltaPosition.x >= leftBorder && cellElement.Right + deltaPosition.x < rightBorder) {
                                    gameObject.transform.position += new Vector3(deltaPosition.x, 0, 0);
                                }
                            }
                            if (moveDirection == MoveDirection.Up || moveDirection == MoveDirection.Down) {
                                currCell = cellGrid.GetCell(cellElement.row, cellElement.column);
                                
                                // Vertical moves must keep Bottom above downBorder and Top below
                                // upBorder, both strictly.
                                if (cellElement.Bottom + deltaPosition.y > downBorder && cellElement.Top + deltaPosition.y < upBorder) {
                                    gameObject.transform.position += new Vector3(0, deltaPosition.y, 0);
                                }
                            }
                            // Recorded only for accepted frames inside the pick test.
                            previousPosition = newPosition;
                        }

                    }
                }

                // A cancelled touch commits the position exactly as a lifted finger does.
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                    if (touch.fingerId == fingerId) {
                        if (dragEnabled) {
                            dragEnabled = false;

                            // Indices outside the grid are ignored and keep the old row and
                            // column.
                            cellGrid.GetCellForWorldPoint(worldCamera, gameObject.transform.position, out nRow, out nCol);
                            if (nRow >= 0 && nRow < numRows && nCol >= 0 && nCol < numCols) {
                                if (nRow != cellElement.row || nCol != cellElement.column) {
                                    cellElement.row = nRow;
                                    cellElement.column = nCol;
                                    cellGrid.VerifyElements();
                                }
                            }
                            // Called on every completed drag, whether or not the cell changed.
                            cellGrid.SetElement(cellElement);

                            // The sound plays after the grid has been updated.
                            PlayIfNotNull(moveClip);
                        }
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Compares the tile's row and column with the empty cell. With the empty cell at (1,1), a tile
    /// at (1,0) gets Right and one at (0,1) gets Down. Any tile not next to it gets None, which
    /// blocks all movement.
    /// </summary>
    public MoveDirection GetDirection() {
        int emptyRow,
            emptyColumn;
        CellGrid.Instance.GetEmptyCell(out emptyRow, out emptyColumn);
        if (cellElement.row == emptyRow + 1 && cellElement.column == emptyColumn)
            return MoveDirection.Up;
        if (cellElement.row == emptyRow - 1 && cellElement.column == emptyColumn)
            return MoveDirection.Down;
        if (cellElement.row == emptyRow && cellElement.column == emptyColumn - 1)
            return MoveDirection.Right;
        if (cellElement.row == emptyRow && cellElement.column == emptyColumn + 1)
            return MoveDirection.Left;
        return MoveDirection.None;
    }

    /// <summary>
    /// Used with touch positions here; the tile's z is kept so deltas stay in its plane.
    /// </summary>
    public Vector3 ConvertPosition(Camera cam, Vector2 mousePosition) {
        float zCam = gameObject.transform.position.z;
        Vector3 position = cam.ScreenToWorldPoint(mousePosition);
        Vector3 result = new Vector3(position.x, position.y, zCam);

        return result;
    }

    /// <summary>
    /// None marks a tile that is not beside the empty cell.
    /// </summary>
    public enum MoveDirection {
        Right,
        Left,
        Up,
        Down,
        None
    };
}
