/*
 * Runs the play scene: it builds a staggered field of circles, places the cat and plays each turn.
 * A tap on a free (Off) circle blocks it. MoveCat then picks the cat's next cell: the shortest
 * clear straight run to the edge, else a random open neighbour, else the cat is trapped and the
 * stage is cleared. Reaching an edge cell ends the game through Escape and a dialog that leads to
 * the result scene. _mArrFieldCircleObjects serves every lookup, and _mMovingCat locks input while
 * a move plays out. Board, score and cat cell are saved after each settled move so a later load
 * can restore them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayController : MonoBehaviour {
    /// <summary>
    /// Length of odd rows; even rows are built one shorter, with 8 circles.
    /// </summary>
    private const int MAX_CIRCLE_IN_LINE = 9;
    public const int MAX_CIRCLE_IN_ROW = 9;

    private enum Direction
    {
        Left,
        LeftUp,
        RightUp,
        Right,
        RightDown,
        LeftDown
    }

    /// <summary>
    /// Only sets the scan order; ties between equally short directions are shuffled later.
    /// </summary>
    private Direction[] DIRECTION_ALL = new Direction[] {
                                                     Direction.Left,
                                                     Direction.LeftUp,
                                                     Direction.RightUp,
                                                     Direction.Right,
                                                     Direction.RightDown,
                                                     Direction.LeftDown,
                                                 };
    private Canvas _mCanvas;
    private GameObject _mObjectCat;
    /// <summary>
    /// Jagged field indexed [row][line], with 9 rows; even rows have 8 entries and odd rows 9, so
    /// bounds must use each row's own length.
    /// </summary>
    private GameObject[][] _mArrFieldCircleObjects;
    public Text mTextScore;
    public Text mTextBestScore;
    /// <summary>
    /// Set when a tap is accepted. It clears 0.3 s after a move settles or in Clear. After an
    /// escape it stays set, so taps are ignored until the scene changes.
    /// </summary>
    bool _mMovingCat;

	/// <summary>
	/// Order matters: SetUpCat places the cat on a circle of the field, so SetUpFiled must run
	/// first.
	/// </summary>
	void Awake () {
        _mCanvas = FindObjectOfType<Canvas>();

        DrawScore();
        SetUpFiled();
        SetUpCat();
    }

    void Start()
    {
        GAObject.SendScreenView(GAObject.SCREEN_PLAY);

        Singleton<Manager.TransitionManager>.Instance.FadeOut(gameObject, null);
    }
    void Update()
    {
    }

    /// <summary>
    /// Marks a game as in progress and writes each row's circle states, the score and the cat's
    /// cell; SetUpFiled and SetUpCat read these back on the next load.
    /// </summary>
    void SavePlayData()
    {
        Singleton<Manager.PlayDataManager>.Instance.IsPlayData = true;

        for (int i = 0; i < _mArrFieldCircleObjects.Length; i++)
        {
            Circle.kStatus[] status = new Circle.kStatus[_mArrFieldCircleObjects[i].Length];

            for (int j = 0; j < _mArrFieldCircleObjects[i].Length; j++)
            {
                GameObject obj = _mArrFieldCircleObjects[i][j];
                status[j] = obj.GetComponent<Circle>().Status;
            }

            Singleton<Manager.PlayDataManager>.Instance.SetFiledStatus(status, i);
        }

        Singleton<Manager.PlayDataManager>.Instance.SetScore(Singleton<Manager.SceneDataManager>.Instance.Score);

        Cat cat = _mObjectCat.GetComponent<Cat>();
        Singleton<Manager.PlayDataManager>.Instance.SetCatColumn(new Column(cat.Row, cat.Line));
    }

    void SetUpFiled()
    {
        // get guide columns
        List<Column> guideColumns = GetGuideColumns();

        // instantiate
        _mArrFieldCircleObjects = new GameObject[MAX_CIRCLE_IN_ROW][];

        Vector2 circleSize = Singleton<Manager.PrefabManager>.Instance.getCircle().GetComponent<RectTransform>().sizeDelta;
        // Layout values in canvas units. The negative yAdjust makes rows closer together than a
        // circle's height, so the staggered rows nest.
        float margin = 2;
        float yAdjust = -17;
        float xAdjust = 56;
        float yBase = -195;

        for (int row = 0; row < _mArrFieldCircleObjects.Length; row++)
        {
            Circle.kStatus[] status = Singleton<Manager.PlayDataManager>.Instance.GetFiledStatus(row);

            int circlesInLine = 8;
            // Centres a 9-wide row and then shifts it right by xAdjust. Odd rows get an extra
            // shift left of half a circle plus half a margin and one more circle, which gives the
            // staggered layout.
            float xBase = -(circleSize.x * MAX_CIRCLE_IN_LINE) / 2 + xAdjust;
            if (row % 2 > 0)
            {
                xBase -= (circleSize.x / 2) + (margin / 2);
                circlesInLine = MAX_CIRCLE_IN_LINE;
            }

            _mArrFieldCircleObjects[row] = new GameObject[circlesInLine];

            for (int line = 0; line < circlesInLine; line++)
            {
                Column item = new Column(row, line);

                // instantiate
                GameObject obj = Singleton<Manager.PrefabManager>.Instance.getCircle();
                // x grows by circle width plus margin per line, and y by circle height plus
                // yAdjust per row, so larger row numbers sit higher on screen.
                obj.transform.position = new Vector3(xBase + ((circleSize.x + margin) * item.line), ((circleSize.y + yAdjust) * item.row) + yBase, 0);
                obj.transform.SetParent(_mCanvas.transform, false);

                // status
                Circle objCircle = obj.GetComponent<Circle>();
                objCircle.Row = row;
                objCircle.Line = line;
                // Saved state wins wherever the saved row covers this line. A shorter or empty
                // saved row falls back to the random guide cells, and all other cells start Off.
                if (line < status.Length)
                {
                    Circle.kStatus s = status[line];

                    if (s == Circle.kStatus.Goal)
                    {
                        objCircle.Goal();
                    }
                    else if (s == Circle.kStatus.On)
                    {
                        objCircle.On();
                    }
                    else
                    {
                        objCircle.Off();
                    }
                }
                else if (guideColumns.Contains(item))
                {
                    objCircle.On();
                }
                else
                {
                    objCircle.Off();
                }

                // for field array
                _mArrFieldCircleObjects[item.row][item.line] = obj;
            }
        }
    }

    /// <summary>
    /// Rebuilds the board after a clear with a new random set of On cells. The cat's own cell is
    /// forced Off so it is never shown as blocked.
    /// </summary>
    void RefreshField()
    {
        Cat cat = _mObjectCat.GetComponent<Cat>();
        List<Column> guideColumns = GetGuideColumns();

        for (int i = 0; i < _mArrFieldCircleObjects.Length; i++)
        {
            GameObject[] arr = _mArrFieldCircleObjects[i];

            for (int j = 0; j < arr.Length; j++)
            {
                Column item = new Column(i, j);

                GameObject obj = arr[j];
                Circle circle = obj.GetComponent<Circle>();

                if (cat.Row == i && cat.Line == j)
                {
                    circle.Off();
                }
                else if (guideColumns.Contains(item))
                {
                    circle.On();
                }
                else
                {
                    circle.Off();
                }

                _mArrFieldCircleObjects[item.row][item.line] = obj;
            }
        }
    }

    /// <summary>
    /// Picks distinct random cells to start On. The count shrinks as the score rises: 16 below 2,
    /// 14 below 4, 12 below 6, 10 below 8 and 8 below 10. From 10 up it is a random 4 to 6, because
    /// Unity's integer Range excludes its maximum. Cell (4,4), the cat's default start, is skipped,
    /// and duplicates are rejected through Column.Equals. At most 16 are wanted out of 75 eligible
    /// cells, so the loop ends quickly.
    /// </summary>
    List<Column>  GetGuideColumns()
    {
        Column center = new Column(4, 4);
        int score = Singleton<Manager.SceneDataManager>.Instance.Score;
        int countGuideCircle = score < 2 ? 16 :
                               score < 4 ? 14 :
                               score < 6 ? 12 :
                               score < 8 ? 10 :
                               score < 10 ? 8 :
                               UnityEngine.Random.Range(4, 7);
        List<Column> gCols = new List<Column>();
        while(gCols.Count < countGuideCircle)
        {
            // 偶数行は8個、奇数行は9個
            int row = UnityEngine.Random.Range(0, MAX_CIRCLE_IN_ROW);
            Column item = new Column(row, UnityEngine.Random.Range(0, row % 2 > 0 ? MAX_CIRCLE_IN_LINE : 8));

            if (item.Equals(center))
            {
                continue;
            }

            if (!gCols.Contains(item))
            {
                gCols.Add(item);
            }
        }

        return gCols;
    }

    void SetUpCat()
    {
        _mObjectCat = Singleton<Manager.PrefabManager>.Instance.getCat();

        // A null saved column leaves nothing to restore, so the cat starts at (4,4).
        Column defaultColumn = Singleton<Manager.PlayDataManager>.Instance.GetCatColumn();
        if (defaultColumn == null)
        {
            defaultColumn = new Column(4, 4);
        }

        _mObjectCat.transform.SetParent(_mCanvas.transform, false);
        // Without animation, didSetCarPos runs at once. It saves the play data, or starts Escape
        // if the restored cell lies on the edge.
        SetCatPos(defaultColumn, false);
    }

    void DrawScore()
    {
        int score = Singleton<Manager.SceneDataManager>.Instance.Score;
        int bestScore = Singleton<Manager.UserDataManager>.Instance.getBestScore();

        // The score text takes the best colour once the running score passes the stored best.
        if (score > bestScore)
        {
            mTextScore.color = Singleton<Manager.ColorManager>.Instance.TextBest;
        }

        mTextScore.text = score.ToString() + "匹";
        mTextBestScore.text = bestScore.ToString() + "匹";
    }

    /// <summary>
    /// Accepts a tap only when no move is in progress, the circle is Off and it is not the cat's
    /// cell. The circle then turns On (blocked) and the cat takes its turn.
    /// </summary>
    public void OnSelectCircle(GameObject objCircle)
    {
        if (_mMovingCat)
        {
            return;
        }

        Circle circle = objCircle.GetComponent<Circle>();
        if (circle.Status != Circle.kStatus.Off)
        {
            return;
        }

        Cat cat = _mObjectCat.GetComponent<Cat>();
        if (cat.Row == circle.Row && cat.Line == circle.Line)
        {
            return;
        }

        _mMovingCat = true;

        SoundObject.PlaySeCircle();

        circle.On();

        MoveCat();
    }
    void SetCatPos(Column c, bool animation)
    {
        Cat cat = _mObjectCat.GetComponent<Cat>();

        GameObject obj = _mArrFieldCircleObjects[c.row][c.line];
        // Target is the circle's local position raised by 30 units.
        Vector3 pos = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + 30, obj.transform.localPosition.z);

        Column prev = new Column(cat.Row, cat.Line);

        // Row and Line change before the animation, so the edge check and later moves already see
        // the new cell.
        cat.Row = c.row;
        cat.Line = c.line;

        // animation
        if (animation)
        {
            // A smaller line index means the move goes left.
            bool left = prev.line > c.line;

            if (prev.row == c.row)
            {
                cat.AnimationStay(left);
            }
            else
            {
                // Odd rows sit half a cell left of even rows, so a move into an odd row with the
                // same line index goes left. Example: from (4,3) to (5,3), left starts false and
                // flips to true.
                if (c.row % 2 == 1 && prev.line == c.line)
                {
                    left = !left;
                }

                if (prev.row < c.row)
                {
                    cat.AnimationUp(left);
                }
                else
                {
                    cat.AnimationDown(left);
                }
            }

            // After a 0.1 s delay, the cat moves over 0.1 s through SetCatPos_animation, then
            // didSetCarPos runs on this object.
            iTween.ValueTo(gameObject, iTween.Hash("delay", 0.1f,
                                                   "from", _mObjectCat.transform.localPosition,
                                                   "to", pos,
                                                   "time", 0.1f,
                                                   "onupdate", "SetCatPos_animation",
                                                   "oncomplete", "didSetCarPos",
                                                   "oncompletetarget", gameObject));
        }
        else
        {
            _mObjectCat.transform.localPosition = pos;
            didSetCarPos();
        }
    }
    void SetCatPos_animation(Vector3 pos)
    {
        _mObjectCat.transform.localPosition = pos;
    }
    void didSetCarPos()
    {
        Cat cat = _mObjectCat.GetComponent<Cat>();
        GameObject obj = _mArrFieldCircleObjects[cat.Row][cat.Line];

        // escape
        if (cat.Row == 0
            || _mArrFieldCircleObjects.Length == cat.Row + 1
            || cat.Line == 0
            || _mArrFieldCircleObjects[cat.Row].Length == cat.Line + 1)
        {
            Escape();
            return;
        }

        StartCoroutine(DelayMethod(0.3f, () => {
            _mMovingCat = false;
        }));
        SavePlayData();
    }

    /// <summary>
    /// Chooses the next cell. First it takes the neighbour that starts the shortest fully Off
    /// straight run to the edge, with ties shuffled. If no direction is clear, it takes a random
    /// neighbour that is not On, which includes Goal cells. If there is none, the cat is trapped
    /// and CatJump clears the stage.
    /// </summary>
    public void MoveCat()
    {
        Cat cat = _mObjectCat.GetComponent<Cat>();
        Column nextColumn = null;

        // find most near outside
        List<Column> columns = GetMostNearOutsideColumns(cat.Row, cat.Line, false);

        for (int i = 0; i < columns.Count; i++)
        {
            Column item = columns[i];
            if (CanMoveCircle(item))
            {
                nextColumn = item;
                break;
            }
        }
        if (nextColumn == null)
        {
            // find at least one movable circle around
            columns = GetCanMoveColumns(cat.Row, cat.Line, true);

            if (columns.Count == 0)
            {
                CatJump();
                return;
            }
            else
            {
                nextColumn = columns[UnityEngine.Random.Range(0, columns.Count)];
            }
        }

        SetCatPos(nextColumn, true);
    }

    /// <summary>
    /// Win effect: the jump animation plays during a 0.3 s wait, then DidCatJump adds a star over
    /// the cat's circle and calls Clear.
    /// </summary>
    void CatJump()
    {
        SoundObject.PlaySeClear();

        Cat cat = _mObjectCat.GetComponent<Cat>();
        cat.AnimationJump();
        StartCoroutine(DelayMethod(0.3f, () => {
            DidCatJump();
        }));
    }
    void DidCatJump()
    {
        Cat cat = _mObjectCat.GetComponent<Cat>();
        GameObject obj = _mArrFieldCircleObjects[cat.Row][cat.Line];

        GameObject star = Singleton<Manager.PrefabManager>.Instance.getStar();
        star.transform.localPosition = obj.transform.localPosition;
        star.transform.SetParent(_mCanvas.transform, false);
        star.GetComponent<Star>().Show();

        Clear();
    }

    public List<Column> GetMostNearOutsideColumns(int targetRow, int targetLine, bool ignoreCircleStatus)
    {
        List<Column> mostNear = new List<Column>();
        List<KeyValuePair<Direction, int>> counts = new List<KeyValuePair<Direction, int>>();

        foreach (Direction direction in DIRECTION_ALL)
        {
            int lineCount = 0;

            int row = targetRow;
            int line = targetLine;
            while (true)
            {
                Column column = GetColumnFromDirection(direction, row, line);
                if (column.row < 0 || column.row >= _mArrFieldCircleObjects.Length)
                {
                    break;
                }
                if (column.line < 0 || column.line >= _mArrFieldCircleObjects[column.row].Length)
                {
                    break;
                }

                if (!ignoreCircleStatus)
                {
                    if (!CanMoveCircle(column))
                    {
                        // -1 marks the direction as blocked, so it is left out of counts.
                        lineCount = -1;
                        break;
                    }
                }

                row = column.row;
                line = column.line;

                lineCount++;
            }

            if (lineCount >= 0)
            {
                counts.Add(new KeyValuePair<Direction, int>(direction, lineCount));
            }
        }

        if (counts.Count == 0)
        {
            return mostNear;
        }

        // 最短の方向を取得する
        counts.Sort((a, b) => {
            // Counts are small step totals, so subtracting them is enough for an ascending order.
            return a.Value - b.Value;
        });

        int minCount = counts[0].Value;
        counts.RemoveAll(a => (a.Value != minCount));

        foreach (KeyValuePair<Direction, int> pair in counts)
        {
            Column c = GetColumnFromDirection(pair.Key, targetRow, targetLine);
            mostNear.Add(c);
        }

        ShuffleColumns(mostNear);

        return mostNear;
    }
    /// <summary>
    /// Checks bounds against the jagged array, so the line limit follows the row's own length.
    /// </summary>
    bool ValidateColumn(Column c)
    {
        if (c.row < 0 || c.row >= _mArrFieldCircleObjects.Length)
        {
            return false;
        }
        if (c.line < 0 || c.line >= _mArrFieldCircleObjects[c.row].Length)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Lists the neighbours the cat could step to. With ignoreGoal, any in-grid neighbour that is
    /// not On qualifies, so Goal cells count; without it, only in-grid Off cells do.
    /// </summary>
    public List<Column> GetCanMoveColumns(int targetRow, int targetLine, bool ignoreGoal)
    {
        List<Column> canMove = new List<Column>();

        foreach (Direction direction in DIRECTION_ALL)
        {
            Column column = GetColumnFromDirection(direction, targetRow, targetLine);
            if (ignoreGoal)
            {
                if (ValidateColumn(column))
                {
                    if (GetCircleStatus(column) != Circle.kStatus.On)
                    {
                        canMove.Add(column);
                    }
                }
            }
            else
            {
                if (CanMoveCircle(column))
                {
                    canMove.Add(column);
                }
            }
        }

        return canMove;
    }
    Circle.kStatus GetCircleStatus(Column column)
    {
        GameObject obj = _mArrFieldCircleObjects[column.row][column.line];
        return obj.GetComponent<Circle>().Status;
    }
    /// <summary>
    /// Bounds are checked first so GetCircleStatus never indexes outside the array.
    /// </summary>
    bool CanMoveCircle(Column column)
    {
        if (!ValidateColumn(column))
        {
            return false;
        }

        return GetCircleStatus(column) == Circle.kStatus.Off;
    }
    /// <summary>
    /// Neighbour in offset coordinates, where up means a larger row number. Even rows sit half a
    /// cell right of odd rows, so a diagonal step changes the line on one parity only. Example:
    /// LeftUp from (4,3) gives (5,3), and LeftUp from (5,3) gives (6,2). An unknown direction gives
    /// (-1,-1), which the bounds checks reject.
    /// </summary>
    Column GetColumnFromDirection(Direction direction, int row, int line)
    {
        if (Direction.Left == direction)
        {
            return new Column(row, line - 1);
        }
        else if (Direction.LeftUp == direction)
        {
            if (row % 2 == 0)
            {
                return new Column(row + 1, line);
            }
            return new Column(row + 1, line - 1);
        }
        else if (Direction.RightUp == direction)
        {
            if (row % 2 == 0)
            {
                return new Column(row + 1, line + 1);
            }
            return new Column(row + 1, line);
        }
        else if (Direction.Right == direction)
        {
            return new Column(row, line + 1);
        }
        else if (Direction.RightDown == direction)
        {
            if (row % 2 == 0)
            {
                return new Column(row - 1, line + 1);
            }
            return new Column(row - 1, line);
        }
        else if (Direction.LeftDown == direction)
        {
            if (row % 2 == 0)
            {
                return new Column(row - 1, line);
            }
            return new Column(row - 1, line - 1);
        }

        return new Column(-1, -1);
    }

    /// <summary>
    /// Stage clear: the score goes up before RefreshField so GetGuideColumns uses the new score.
    /// Input then unlocks and the new board is saved.
    /// </summary>
    void Clear()
    {
        Singleton<Manager.SceneDataManager>.Instance.Score++;

        DrawScore();
        RefreshField();

        _mMovingCat = false;
        SavePlayData();
    }

    void Escape()
    {
        Singleton<Manager.PlayDataManager>.Instance.IsPlayData = false;

        StartCoroutine(DelayMethod(0.5f, () => {
            Cat cat = _mObjectCat.GetComponent<Cat>();

            float lr = 75;
            float ud = 75;
            if (cat.Row == 0 || cat.Row == _mArrFieldCircleObjects.Length - 1)
            {
                if (cat.Row == 0)
                {
                    ud = -ud;
                    cat.AnimationDown(false);
                }
                else
                {
                    cat.AnimationUp(false);
                }
            }
            else if (cat.Line == 0)
            {
                lr = -lr;
                ud = 0;
                cat.AnimationStay(true);
            }
            else
            {
                ud = 0;
                cat.AnimationStay(false);
            }
            Vector3 pos = new Vector3(_mObjectCat.transform.localPosition.x + lr, _mObjectCat.transform.localPosition.y + ud, _mObjectCat.transform.localPosition.z);

            // 走って画面の外に移動
            iTween.ValueTo(gameObject, iTween.Hash("delay", 0.1f,
                                                   "from", _mObjectCat.transform.localPosition,
                                                   "to", pos,
                                                   "time", 0.1f,
                                                   "onupdate", "SetCatPos_animation",
                                                   "oncomplete", "didEscape",
                                                   "oncompletetarget", gameObject));
        }));
    }
    /// <summary>
    /// Fades the cat and shows the game-over dialog. Any button hides it, and once it is hidden the
    /// screen fades and the result scene loads.
    /// </summary>
    void didEscape()
    {
        Cat cat = _mObjectCat.GetComponent<Cat>();
        cat.FadeOut();

        SoundObject.PlaySeGameOver();

        DialogBase dialog = DialogGameoverEscape.Create(gameObject);
        dialog.delegateClickDialog = OnClickGameOverDialog;
        dialog.delegateDidHide = DidHideGameOverDialog;
        dialog.Show();
    }
    public void OnClickGameOverDialog(DialogBase dialog, int index)
    {
        dialog.Hide();
    }
    public void DidHideGameOverDialog(DialogBase dialog)
    {
        Singleton<Manager.TransitionManager>.Instance.FadeIn(gameObject, (GameObject obj) => {
            SceneManager.LoadScene(SceneNames.Result);
        });
    }

    /// <summary>
    /// Swaps each position with a random position anywhere in the list; an empty list is left
    /// unchanged.
    /// </summary>
    void ShuffleColumns(List<Column> deck)
    {
        for (int i = 0; i < deck.Count; i++)
        {
            Column k = deck[i];
            int r = UnityEngine.Random.Range(0, deck.Count);
            deck[i] = deck[r];
            deck[r] = k;
        }
    }

    // onclick
    public void OnClickRetire()
    {
        SoundObject.PlaySeClick();

        DialogBase dialog = DialogGiveup.Create(gameObject);
        dialog.delegateClickDialog = OnClickDialogRetire;
        dialog.Show();
    }
    /// <summary>
    /// Button 0 confirms giving up: the save is dropped and the title scene loads after the fade.
    /// Every button closes the dialog.
    /// </summary>
    public void OnClickDialogRetire(DialogBase dialog, int index)
    {
        if (index == 0)
        {
            Singleton<Manager.PlayDataManager>.Instance.IsPlayData = false;

            Singleton<Manager.TransitionManager>.Instance.FadeIn(gameObject, (obj) => {
                SceneManager.LoadScene(SceneNames.Title);
            });
        }

        dialog.Hide();
    }

    // common
    IEnumerator DelayMethod(float waitTime, Action action)
    {
        yield return new WaitForSeconds(waitTime);
        action();
    }
}
