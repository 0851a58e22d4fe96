/*
 * Runs a timed 5 by 5 match-three board whose payouts scale with the current slot bet. Awake reads
 * bet and lines and fills the symbol cache, Start shows the clock and drops in a board built with
 * no ready-made runs, and the clock only counts down once gameProcess is set. Each accepted swap
 * starts SwapProcess, which finds runs, scores and removes them, drops survivors and refills gaps
 * until none are left, then rebuilds the board if no swap could make a run. The shared
 * containsWonCombination flag lets WaitAndFinish hold the result dialog until a cascade ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMatchDesk : MonoBehaviour {
  /// <summary>
  /// Set in Awake; isGame and the cell input handlers reach the board through it.
  /// </summary>
  public static UIMatchDesk current;

  public UILabel scatterText;
  public UILabel wildText;
  public UI2DSprite scatterProgress;
  public UI2DSprite wildProgress;	
  public UILabel timerText;
  public UILabel coinsText;

  public Transform gridTranform;

  [Space(5)]
  public Sprite wildTextSprite;
  public Sprite scatterTextSprite;

  [Space(5)]
  public AudioClip swapSound;
  public AudioClip lineSound;

  /// <summary>
  /// Side length of the square board; every loop and the clamps in ContainsConbinationForSymbol use
  /// it.
  /// </summary>
  public const int desckSize = 5;
  [Space(5)]
  private float timer = 60f;
  /// <summary>
  /// Set in Awake to bet * lines / 30: bet 1 on 30 lines gives 1, bet 2 on 30 lines gives 2 and
  /// doubles every payout.
  /// </summary>
  private float betCoeff = 1f;
  /// <summary>
  /// Time.time when the clock starts; TimerTick measures elapsed time from it.
  /// </summary>
  private float startTime;

  public bool gameProcess = false;

  private int m_score;
  private int m_wilds;
  private int m_scatters;

  public Transform deskTransform;

  /// <summary>
  /// Indexed [column, row] with row 0 at the top, matching GetItemPosition.
  /// </summary>
  public MatchItem[,] matrix = new MatchItem[UIMatchDesk.desckSize, UIMatchDesk.desckSize];

  Dictionary<int, GeneratedItem> itemCache = new Dictionary<int, GeneratedItem>();

  /// <summary>
  /// Board height in pixels; items are spawned or lifted by this much so they sit above the board.
  /// </summary>
  private Vector2 pxlSize = new Vector2(784, 784);
  /// <summary>
  /// 156.8 is 784 divided by the five columns.
  /// </summary>
  internal Vector2 celSize = new Vector2(156.8f, 149.6f);
  Vector2 sprSize = new Vector2(142.54546f, 136);

  public static float scoreCoef = 1f;

  public int score
  {
    get { return m_score; }
    // Each change tweens the coins label from the old to the new value over 0.3 s; setting the
    // same value starts no tween.
    set {
      if (m_score != value)
      { 
        TweenValue.BeginLabel(coinsText, 0.3f, m_score, value, "{0:0}");
        m_score = value;
      }
    }
  }

  public int wilds
  {
    get { return m_wilds; }
    set
    {
      if (m_wilds != value)
      { 
        TweenValue.BeginLabel(wildText, 0.3f, (float)m_wilds, (float)value, "{0:0}");
        // The bars are full at 50: going from 10 to 25 wilds tweens the fill from 0.2 to 0.5.
        TweenValue.BeginFill(wildProgress, 0.3f, (float)m_wilds / 50f, (float)value / 50f);
        m_wilds = value;
      }
    }
  }

  public int scatters
  {
    get { return m_scatters;}
    set
    {
      if (m_scatters != value)
      { 
        TweenValue.BeginLabel(scatterText, 0.3f, (float)m_scatters, (float)value, "{0:0}");
        TweenValue.BeginFill(scatterProgress, 0.3f, (float)m_scatters / 50f, (float)value / 50f);
        m_scatters = value;
      }
    }
  }

  public static bool isGame
  {
    // Requires Awake to have set current.
    get { return current.gameProcess; }
  }

  public void Awake()
  {
    betCoeff = SlotGame.current.bet * SlotGame.current.lines / 30f;
    current = this;
    FillSpriteList();
  }

  private void FillSpriteList()
  {
    GameResourcesPack res = SlotGame.current.resourcesPack;
    // Ids 0 to 3 are plain symbols; 4 and 5 use the wild and scatter art as ordinary items. Keys 6
    // and 7 reuse ids 4 and 5 with the wild and scatter types, so they match plain pieces by id
    // while CalcWonResult counts them by type.
    itemCache.Add(0, new GeneratedItem(0, EMatch3ItemType.item, res.mark_1));
    itemCache.Add(1, new GeneratedItem(1, EMatch3ItemType.item, res.mark_2));
    itemCache.Add(2, new GeneratedItem(2, EMatch3ItemType.item, res.mark_3));
    itemCache.Add(3, new GeneratedItem(3, EMatch3ItemType.item, res.mark_4));
    itemCache.Add(4, new GeneratedItem(4, EMatch3ItemType.item, res.mark_wild));
    itemCache.Add(5, new GeneratedItem(5, EMatch3ItemType.item, res.mark_scatter));

    itemCache.Add(6, new GeneratedItem(4, EMatch3ItemType.wild, res.mark_wild));
    itemCache.Add(7, new GeneratedItem(5, EMatch3ItemType.scatter, res.mark_scatter));
  }

  void Start ()
  {
    // The 60 s round becomes 1 minute 0 seconds, shown as "01:00".
    System.TimeSpan ts = new System.TimeSpan(0, 0, (int)timer);
    timerText.text = ts.Minutes.ToString().PadLeft(2, '0') + ":" + ts.Seconds.ToString().PadLeft(2, '0');
    StartCoroutine(StartGame());
  }

  IEnumerator StartGame()
  {
    GenerateMatrix();
    yield return new WaitForSeconds(0.5f);
    // The tick loop starts here but shows nothing new until StartMatch3 or RestartGame sets
    // gameProcess.
    StartCoroutine(TimerTick());
  }

  public void StartMatch3()
  {
    startTime = Time.time;
    gameProcess = true;
  }
    
  IEnumerator RestartGame()
  {
    StartCoroutine(Regenerate());
    // Resumes 1 s after Regenerate starts; Regenerate builds the new board after 0.7 s.
    yield return new WaitForSeconds(1f);
    startTime = Time.time;
    gameProcess = true;
    StartCoroutine(TimerTick());
  }

  IEnumerator TimerTick()
  {
    while(gameObject)
    {
      if (gameProcess)
      {
        // Time left comes from startTime, not from summing ticks, so the 0.5 s waits cannot drift
        // the clock.
        float deltaTime = Time.time - startTime;
        float timeLeft = timer - deltaTime;
        // On expiry the clock shows 00:00, and clearing gameProcess blocks input through isGame
        // and keeps WaitAndFinish from starting twice.
        if (timeLeft < 0)
        {
          timeLeft = 0;
          gameProcess = false;
          StartCoroutine(WaitAndFinish());
        }
        System.TimeSpan ts = new System.TimeSpan(0, 0, (int)timeLeft);
        timerText.text = ts.Minutes.ToString().PadLeft(2, '0') + ":" + ts.Seconds.ToString().PadLeft(2, '0');
      }
      yield return new WaitForSeconds(0.5f);
    }
  }

  bool containsWonCombination = false;
  IEnumerator WaitAndFinish()
  {
    yield return new WaitForSeconds(0.5f);
    // Keeps waiting only while MatchItem.CanMove is false and a cascade is active; once either
    // ends, the dialog opens.
    while(!MatchItem.CanMove && containsWonCombination)
    {
      yield return new WaitForSeconds(0.5f);
    }
    int cost = 0;
    Mach3Dialog.current.ShowWinDialog(score, wilds, scatters, cost);
  }
    
  private void GenerateMatrix()
  {
    matrix = new MatchItem[UIMatchDesk.desckSize, UIMatchDesk.desckSize];
    for (int x = 0; x < UIMatchDesk.desckSize; x++)
    {
      for (int y = 0; y < UIMatchDesk.desckSize; y++)
      {
        // Despite the names, endPos is lifted one board height and used as the spawn point, while
        // startPos is the cell the item drops to in 0.4 s.
        Vector3 endPos = GetItemPosition(x, y);
        Vector3 startPos = endPos;
        endPos.y += pxlSize.y;
        GeneratedItem item = GenerateItem();
        bool isCorrectGenerate = CheckSpriteOnGenerate(item.id, x, y);
        // Rerolls until the symbol passes the check against cells to its left and above; x-major
        // order means those cells are already filled.
        while (!isCorrectGenerate)
        {
          item = GenerateItem();
          isCorrectGenerate = CheckSpriteOnGenerate(item.id, x, y);
        }
        MatchItem mItem = new MatchItem(item, endPos, deskTransform, sprSize);
        matrix[x, y] = mItem;
        mItem.MoveToPosition(startPos, 0.4f);
      }
    }
  }

  public Vector2 GetItemPosition(int x, int y)
  {
    Vector2 pos = Vector2.zero;
    // Cell centres: (0,0) gives (78.4, -74.8) and (4,4) gives (705.6, -673.2), so higher rows sit
    // lower on screen.
    pos.x = (celSize.x * x) + celSize.x * 0.5f;
    pos.y = -(celSize.y * y) - celSize.y * 0.5f;
    return pos;
  }

  private GeneratedItem GenerateItem()
  {
    int id = Random.Range(0, 6);
    // Range(0, 6) yields 0 to 5; a wild or scatter roll (one third of rolls) becomes the typed
    // variant 20% of the time, so about 1 item in 15 is typed.
    if (id >= 4)
    {
      int rnd = Random.Range(0, 100);
      if (rnd < 20)
      {
        id += 2;
      }
    }
    return itemCache[id];
  }

  /// <summary>
  /// Counts id among up to three earlier cells in the row and then in the column, rejecting at two.
  /// This blocks any run of three and also cases like A, B, A before another A.
  /// </summary>
  private bool CheckSpriteOnGenerate(int id, int x, int y)
  {
    int count = 0;
    for (int prevX = x - 1; prevX >= 0 && prevX >= x - 3; prevX--)
    {
      if (this.matrix[prevX, y].id == id)
      {
        count++;
      }
    }
    if (count > 1)
    {
      return false;
    }
    count = 0;
    for (int prevY = y - 1; prevY >= 0 & prevY >= y - 3; prevY--)
    {
      if (this.matrix[x, prevY].id == id)
      {
        count++;
      }
    }
    if (count > 1)
    {
      return false;
    }
    return true;
  }
    
  /// <summary>
  /// Accepts Manhattan distance 0 or 1, so orthogonal neighbours pass and diagonals never do.
  /// </summary>
  public bool CanSwap(MatchItem item1, MatchItem item2)
  {
    Position pos1 = item1.GetMatrixPosition();
    Position pos2 = item2.GetMatrixPosition();

    int dx = Mathf.Abs(pos1.x - pos2.x);
    int dy = Mathf.Abs(pos1.y - pos2.y);
    if (dx + dy > 1)
    {
      return false;
    }
    return true;
  }

  public void Swap(MatchItem item1, MatchItem item2)
  {
    Position pos1 = item1.GetMatrixPosition();
    Position pos2 = item2.GetMatrixPosition();
    GameSound.PlayFX(swapSound);
    item1.MoveToPosition(GetItemPosition(pos2.x, pos2.y), 0.2f);
    item2.MoveToPosition(GetItemPosition(pos1.x, pos1.y), 0.2f);
    // The matrix is swapped before the check because ContainsConbinationForSymbol reads neighbours
    // from it.
    matrix[pos1.x, pos1.y] = item2;
    matrix[pos2.x, pos2.y] = item1;

    if (SwapContainsCombination(item1, pos2, item2, pos1))
    {
      StartCoroutine(SwapProcess());
    }
    else
    {
      GameSound.PlayFX(swapSound);
      // A swap with no run is undone: both items animate back and the matrix is restored.
      item1.ReturnToPosition(GetItemPosition(pos1.x, pos1.y), 0.2f);
      item2.ReturnToPosition(GetItemPosition(pos2.x, pos2.y), 0.2f);
      matrix[pos1.x, pos1.y] = item1;
      matrix[pos2.x, pos2.y] = item2;
    }
  }

  public void SwapOnDirection(MatchItem item1, Vector2 dir)
  {
    Position pos = item1.GetMatrixPosition();
    // The horizontal part is tried first; the vertical part is used only when it is zero or points
    // off the board. Components are cast to int, so they are expected as -1, 0 or 1.
    if (dir.x != 0)
    {
      int newX = pos.x + (int)dir.x;
      if (newX >= 0 && newX < UIMatchDesk.desckSize)
      {
        Swap(item1, matrix[newX, pos.y]);
        return;
      }
    }
    if (dir.y != 0)
    {
      int newY = pos.y + (int)dir.y;
      if (newY >= 0 && newY < UIMatchDesk.desckSize)
      {
        Swap(item1, matrix[pos.x, newY]);
      }
    }
  }

  private bool SwapContainsCombination(MatchItem item1, Position pos1, MatchItem item2, Position pos2)
  {
    return ContainsConbinationForSymbol(item1, pos1) || ContainsConbinationForSymbol(item2, pos2);
  }

  /// <summary>
  /// Scans up to two cells either side of pos in its row, then its column, for a run of three or
  /// more with item's id. The item must already sit at pos, so it counts itself; at pos.x 0 the row
  /// window is columns 0 to 2. count &gt; 2 is checked when a run breaks and again after the loop,
  /// since a run can reach the window's edge.
  /// </summary>
  private bool ContainsConbinationForSymbol(MatchItem item, Position pos)
  {
    int count = 0;
    int xmin = Mathf.Clamp(pos.x - 2, 0, UIMatchDesk.desckSize - 1);
    int xmax = Mathf.Clamp(pos.x + 2, 0, UIMatchDesk.desckSize - 1);
    int ymin = Mathf.Clamp(pos.y - 2, 0, UIMatchDesk.desckSize - 1);
    int ymax = Mathf.Clamp(pos.y + 2, 0, UIMatchDesk.desckSize - 1);
    for (int i = xmin; i <= xmax; i++)
    {
      MatchItem checkItem = matrix[i, pos.y];
      if (checkItem.id == item.id)
      {
        count++;
        continue;
      }
      if (count > 2)
      {
        return true;
      }
      count = 0;
    }
    if (count > 2)
    {
      return true;
    }

    count = 0;
    for (int i = ymin; i <= ymax; i++)
    {
      MatchItem checkItem = matrix[pos.x, i];
      if (checkItem.id == item.id)
      {
        count++;
        continue;
      }
      if (count > 2)
      {
        return true;
      }
      count = 0;
    }
    if (count > 2)
    {
      return true;
    }
    return false;
  }

  IEnumerator SwapProcess()
  {
    yield return new WaitForSeconds(0.3f);
    // Set before the loop so a timer expiry mid-cascade makes WaitAndFinish wait.
    containsWonCombination = true;
    // Multiplies each step's payout: the swap's own runs pay x1, runs from the first refill x2,
    // and so on.
    int combo = 1;
    while(containsWonCombination)
    {
      List<List<MatchItem>> wonComb = GetWonCombinations();
      containsWonCombination = wonComb.Count > 0;
      if (containsWonCombination)
      {
        wonComb = CalcWonResult(wonComb, combo);
        GameSound.PlayFX(lineSound);
        RemoveWonCombinations(wonComb);
        yield return new WaitForSeconds(0.3f);
        // Refills use GenerateItem without the generation check, so new pieces can form runs that
        // the next pass scores.
        GenerateNewItems();
        yield return new WaitForSeconds(0.3f);
        combo++;
      }
    }
    // If no adjacent swap anywhere would make a run, the whole board is replaced.
    if (!ContainsSwapCombination())
    {
      if (Game.debug)
      {
        Debug.LogWarning("NO MORE MOVES!!!");
      }
      StartCoroutine(Regenerate());
    }
  }

  IEnumerator Regenerate()
  {
    // Lifts every item one board height in 0.4 s, removes them all after 0.6 s, then builds a
    // fresh matrix that drops into place.
    for (int x = 0; x < UIMatchDesk.desckSize; x++)
    {
      for (int y = 0; y < UIMatchDesk.desckSize; y++)
      {
        Vector3 pos = GetItemPosition(x, y);
        pos.y += pxlSize.y;
        matrix[x, y].MoveToPosition(pos, 0.4f);
      }
    }
    yield return new WaitForSeconds(0.6f);
    for (int x = 0; x < UIMatchDesk.desckSize; x++)
    {
      for (int y = 0; y < UIMatchDesk.desckSize; y++)
      {
        matrix[x, y].RemoveItem(0.05f);
      }
    }
    yield return new WaitForSeconds(0.1f);
    GenerateMatrix();
  }

  /// <summary>
  /// Merges runs sharing an item, such as the row and column halves of an L or T, until no pair
  /// overlaps; absorbed lists are nulled in lstAll, which is changed in place.
  /// </summary>
  private List<List<MatchItem>> CalcWonResult(List<List<MatchItem>> lstAll, int combo)
  {
    List<List<MatchItem>> wonComb = new List<List<MatchItem>>();
    bool mergeFlag = true;

    while (mergeFlag)
    {
      mergeFlag = false;
      for (int lstInd1 = lstAll.Count - 1; lstInd1 >= 0; lstInd1--)
      {
        if (lstAll[lstInd1] != null)
        {
          for (int lstInd2 = lstAll.Count - 1; lstInd2 >= 0; lstInd2--)
          {
            if ((lstAll[lstInd2] != null) && (lstInd1 != lstInd2) && CompareLists(lstAll[lstInd1], lstAll[lstInd2]))
            {
              List<MatchItem> newerList = new List<MatchItem>();
              foreach (MatchItem currItem in lstAll[lstInd1])
              {
                if (!newerList.Contains(currItem))
                {
                  newerList.Add(currItem);
                }
              }
              foreach (MatchItem currItem in lstAll[lstInd2])
              {
                if (!newerList.Contains(currItem))
                {
                  newerList.Add(currItem);
                }
              }
              lstAll[lstInd1] = newerList;
              lstAll[lstInd2] = null;
              mergeFlag = true;
            }
          }
        }
      }
    }
    foreach (List<MatchItem> currIt in lstAll)
    {
      if ((currIt != null) && (currIt.Count > 0))
      {
        wonComb.Add(currIt);
      }
    }
    if (wonComb.Count > 1)
    {
      // Largest groups come first.
      wonComb.Sort( (l1, l2) => l2.Count.CompareTo(l1.Count));
    }

    int wildCount = 0;
    int scatterCount = 0;
    foreach (List<MatchItem> l in wonComb)
    {
      // Payout is round((n - 2)^1.5) * 3 * scoreCoef * betCoeff, at least 1, times combo. With
      // both coefficients 1: 3 items pay 3, 4 items round(2.83) = 3 so 9, 5 items round(5.20) = 5
      // so 15.
      int count = (int)(Mathf.Round(Mathf.Pow(l.Count - 2, 1.5f)) * (scoreCoef * 3f) * betCoeff);
      count = Mathf.Max(1, count) * combo;
      score += count;
      
      foreach (MatchItem i in l)
      {
        if (i.itemType == EMatch3ItemType.scatter)
        {
          scatterCount++;
        }
        if (i.itemType == EMatch3ItemType.wild)
        {
          wildCount++;
        }
      }
    }
    // Totals are applied once, so each counter tweens once per step.
    scatters += scatterCount;
    wilds += wildCount;
    return wonComb;
  }
    
  /// <summary>
  /// Compares items by reference; on the first shared item it marks that item isCenterScore before
  /// returning true.
  /// </summary>
  private bool CompareLists(List<MatchItem> list1, List<MatchItem> list2)
  {
    if ((list1 == null) || (list2 == null))
    {
      return false;
    }

    foreach (MatchItem itemI1 in list1)
    {
      foreach (MatchItem itemI2 in list2)
      {
        if (itemI1 == itemI2)
        {
          itemI1.isCenterScore = true;
          return true;
        }
      }
    }
    return false;
  }

  /// <summary>
  /// The first loop walks each column (fixed x, rising y), the second each row. A cell in both a
  /// column run and a row run lands in two lists, which CalcWonResult merges.
  /// </summary>
  private List<List<MatchItem>> GetWonCombinations()
  {
    List<List<MatchItem>> lstWon = new List<List<MatchItem>>();
    List<MatchItem> lstTemp = new List<MatchItem>();

    for (int i = 0; i < UIMatchDesk.desckSize; i++)
    {
      lstTemp.Add(matrix[i, 0]);
      for (int j = 1; j < UIMatchDesk.desckSize; j++)
      {
        // Matches against the run's first item; a mismatch keeps the run only at three or more and
        // starts a new run at this cell.
        if (lstTemp[0].id == matrix[i, j].id)
        {
          lstTemp.Add(matrix[i, j]);
        }
        else
        {
          if (lstTemp.Count > 2)
          {
            lstWon.Add(lstTemp);
          }
          lstTemp = new List<MatchItem>();
          lstTemp.Add(matrix[i, j]);
        }
      }
      if (lstTemp.Count > 2)
      {
        lstWon.Add(lstTemp);
      }
      lstTemp = new List<MatchItem>();
    }

    for (int i = 0; i < UIMatchDesk.desckSize; i++)
    {
      lstTemp.Add(matrix[0, i]);
      for (int j = 1; j < UIMatchDesk.desckSize; j++)
      {
        if (lstTemp[0].id == matrix[j, i].id)
        {
          lstTemp.Add(matrix[j, i]);
        }
        else
        {
          if (lstTemp.Count > 2)
          {
            lstWon.Add(lstTemp);
          }
          lstTemp = new List<MatchItem>();
          lstTemp.Add(matrix[j, i]);
        }
      }
      if (lstTemp.Count > 2)
      {
        lstWon.Add(lstTemp);
      }
      lstTemp = new List<MatchItem>();
    }
    return lstWon;
  }

  private void RemoveWonCombinations(List<List<MatchItem>> list)
  {
    foreach (List<MatchItem> combination in list)
    {
      foreach (MatchItem item in combination)
      {
        if (item != null)
        {
          item.RemoveItem(0.2f);
        }
      }
    }
  }

  /// <summary>
  /// Per column, scans bottom to top counting null cells and moves each item down by the nulls
  /// below it. Example: nulls at rows 1 and 3 move row 2 to 3 and row 0 to 2. New items start at
  /// rows -2, -3 and so on, and fall to rows removeCount-1 down to 0.
  /// </summary>
  private void GenerateNewItems()
  {
    for (int x = 0; x < UIMatchDesk.desckSize; x++)
    {
      int removeCount = 0;
      for (int y = UIMatchDesk.desckSize - 1; y >= 0; y--)
      {
        if (matrix[x, y] == null)
        {
          removeCount++;
          continue;
        }
        if (removeCount > 0)
        {
          matrix[x, y].MoveToPosition(GetItemPosition(x, y + removeCount), 0.2f);
          // The old cell is not cleared; a later shift or a new item overwrites it.
          matrix[x, y + removeCount] = matrix[x, y];
        }
      }
      if (removeCount > 0)
      {
        for (int i = 1; i <= removeCount; i++)
        {
          GeneratedItem item = GenerateItem();
          MatchItem mItem = new MatchItem(item, GetItemPosition(x, -i - 1), deskTransform, sprSize);
          matrix[x, removeCount - i] = mItem;
          mItem.MoveToPosition(GetItemPosition(x, removeCount - i), 0.2f);
        }
      }
    }
  }

  /// <summary>
  /// Tries every vertical and then every horizontal neighbour swap directly in matrix, restoring
  /// both cells before any return so the board is left unchanged.
  /// </summary>
  private bool ContainsSwapCombination()
  {
    for (int x = 0; x < UIMatchDesk.desckSize; x++)
    {
      for (int y = 0; y < UIMatchDesk.desckSize - 1; y++)
      {
        MatchItem item1 = matrix[x, y];
        MatchItem item2 = matrix[x, y + 1];

        matrix[x, y] = item2;
        matrix[x, y+ 1] = item1;

        bool contains = SwapContainsCombination(item1, new Position(x, y + 1), item2, new Position(x, y));
        matrix[x, y + 1] = item2;
        matrix[x, y] = item1;
        if (contains)
        {
          return true;
        }
      }
    }

    for (int y = 0; y < UIMatchDesk.desckSize; y++)
    {
      for (int x = 0; x < UIMatchDesk.desckSize - 1; x++)
      {
        MatchItem item1 = matrix[x, y];
        MatchItem item2 = matrix[x + 1, y];

        matrix[x, y] = item2;
        matrix[x + 1, y] = item1;

        bool contains = SwapContainsCombination(item1, new Position(x + 1, y), item2, new Position(x, y));
        matrix[x + 1, y] = item2;
        matrix[x, y] = item1;
        if (contains)
        {
          return true;
        }
      }
    }
    return false;
  }
}

/// <summary>
/// Template shared through itemCache: id decides matching, type decides wild and scatter counting.
/// </summary>
public class GeneratedItem
{
  public int id;
  public EMatch3ItemType type;
  public Sprite sprite;

  public GeneratedItem(int id, EMatch3ItemType type, Sprite sprite)
  {
    this.id = id;
    this.type = type;
    this.sprite = sprite;
  }
}
