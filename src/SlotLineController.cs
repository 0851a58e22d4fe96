/*
 * Builds payline renderers for a slot reel grid from JSON text and fades them in response to game
 * events. In play mode Awake calls CreateLines, which replaces every UILineRenderer child with one
 * per JSON line; it then registers three listeners, which OnDestroy removes. Messages name lines
 * by a 1-based id that maps to index id-1 in lines. GetDeltaY offsets lines that start on the same
 * row so they do not overlap, and alpha tweens show and hide them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SlotLineController : MonoBehaviour {
	public Texture2D blankTexture=null;

    public int LinesCount;
    public int ReelsCount;


    public Vector2 ZeroPosition = new Vector2(-428,220f);
    public Vector2 DeltaPosition = new Vector2(214,-220f);



    public int[] x_positions = new int[]{-428,-214,0,214,428};
    public int[] y_positions = new int[]{220,0,-220};

    /// <summary>
    /// Set in Awake; GetLineColor reads it.
    /// </summary>
    public static SlotLineController current;

    /// <summary>
    /// Expects x_positions, y_positions and lines (each with number and cells), plus optional
    /// startX and finishX.
    /// </summary>
    public string jsonText=string.Empty;
	

    [SerializeField]
    public LineInfo[] lines = new LineInfo[0];


    #region Events

    void Awake()
    {
        if (Application.isPlaying)
        {
            CreateLines();
        }
      

        current = this;
		EventAggregator.AddListener(ESlotEvent.SlotEventShowLines,ShowWinLines);
        EventAggregator.AddListener(ESlotEvent.SlotEventShowWinCombination, ShowWinCombination);
        EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation, SkipWinAnimation);
    }

    void OnDestroy()
    {
        EventAggregator.RemoveListener(ESlotEvent.SlotEventShowLines, ShowWinLines);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventShowWinCombination, ShowWinCombination);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation, SkipWinAnimation);
    }
    

    void ShowWinLines(EventMessage mes)
    {
        MessageShowLines message = (MessageShowLines)mes;
        Dictionary<int, int> dy = new Dictionary<int, int>();
        // The dy map is shared across the message's lines, so lines starting on the same row get
        // successive offsets; ids above the line count are skipped.
        for (int i = 0; i < message.lines.Length; i++)
            if (message.lines[i] <= lines.Length)
                lines[message.lines[i] - 1].lineObject.ShowLineBlink(message.playingTime, GetDeltaY(ref dy, lines[message.lines[i] - 1]));
    }

    
    private int GetDeltaY(ref Dictionary<int, int> dy, LineInfo line)
    {
        if (!dy.ContainsKey(line.points[0]))
            dy.Add(line.points[0], 0);

        dy[line.points[0]] += 1;

        // Keyed by the first reel's row, the nth line gets (n/2) times 9 or -9, so offsets run 0,
        // 9, -9, 18, -18.
        return (dy[line.points[0]] / 2) * ((((dy[line.points[0]] - 1) % 2) != 0) ? 9 : -9);
    }

    void ShowWinCombination(EventMessage mes)
    {
        MessageWinCombination message = (MessageWinCombination)mes;
        // Only ids from 1 to lines.Length are shown.
        if (message.combination.line_id <= lines.Length && message.combination.line_id > 0)
        {
            lines[message.combination.line_id - 1].lineObject.ShowLine(message.playingTime);

        }
    }
    void SkipWinAnimation(EventMessage mes)
    {
        HideAllLines(0f);
    }
    #endregion

    void Start()
    {
        HideAllLines(0f);
    }

    #region Private Functions
    public void ShowLines(int count)
    {
        Dictionary<int, int> dy = new Dictionary<int, int>();
        
        // All lines are reset first; count must not exceed lines.Length.
        HideAllLines(0f);
        for (int i = 0; i < count; i++)
        {
            if (lines[i].lineObject != null)
            {
                lines[i].lineObject.StopAllCoroutines();
                float delta = GetDeltaY(ref dy, lines[i]);
                lines[i].lineObject.transform.localPosition = new Vector3(0, delta, 0);
                // Each line is offset, then faded from alpha 1 to 0 over 1.8 seconds.
                TweenAlpha alpha = TweenAlpha.Begin(lines[i].lineObject.gameObject, 1.8f, 0);
                alpha.method = UITweener.Method.EaseIn;
                alpha.from = 1f;
            }
        }
    }

    private void HideAllLines(float timeHide)
    {
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].lineObject != null)
            {
                lines[i].lineObject.StopAllCoroutines();
                // Tweens alpha to 0 over timeHide seconds; Start and SkipWinAnimation pass 0.
                TweenAlpha.Begin(lines[i].lineObject.gameObject,  timeHide, 0);
            }
        }
    }

    #endregion

	#region Public Functions
    /// <summary>
    /// Gets the color of the line.
    /// </summary>
    /// <returns>The line color.</returns>
    /// <param name="line_id">Line identifier.</param>
    public static Color GetLineColor(int line_id)
    {
		// Returns white when no instance exists or the id is out of range.
		if (current == null || line_id <= 0)
			return Color.white;
	
		if (line_id <= current.lines.Length)
			return current.lines[line_id-1].color;
		else
			return Color.white;
    }
	
    public void CreateLines()
    {
        // Existing renderer children are destroyed before the new ones are added.
        lines = new LineInfo[0];
        List<LineInfo> linesList = new List<LineInfo>();
        UILineRenderer[] childs = gameObject.GetComponentsInChildren<UILineRenderer>();
        foreach (UILineRenderer child in childs)
        {
            Destroy(child.gameObject);
        }


        JSON json = new JSON(jsonText);

        float horizontalStart = !json.fields.ContainsKey("startX") ? -580f : json.ToFloat("startX");
        float horizontalFinish= !json.fields.ContainsKey("finishX") ? 580f : json.ToFloat("finishX");
        // These locals take grid coordinates from the JSON and shadow the serialized x_positions
        // and y_positions fields.
        int[] x_positions = json.ToArray<int>("x_positions");
        int[] y_positions = json.ToArray<int>("y_positions");
        JSON[] jsonLines = json.ToArray<JSON>("lines");
        foreach (var jsonLine in jsonLines)
        {
            LineInfo line = new LineInfo();
            line.id = jsonLine.ToInt("number");
            line.points = jsonLine.ToArray<int>("cells");
            line.color = Color.white;

            line.lineObject = NGUITools.AddChild<UILineRenderer>(this.gameObject);


            // A sprite is used only if the cache holds an entry at index id-1.
            if (LinesTexturesCache.current!=null && line.id > 0 && LinesTexturesCache.current.cache.Count>=line.id)
            {
                line.sprite = LinesTexturesCache.current.cache[line.id - 1];
                line.lineObject.sprite2D = line.sprite;
            }

            line.lineObject.name = "Line " + line.id;
            line.lineObject.color = line.color;

            List<Vector3> points = new List<Vector3>();
            Vector3 point = Vector3.zero;
            // Point i uses reel i's x and the y of the row named in cells; with y_positions
            // [220,0,-220], cells [1,1,0] give y values 0, 0, 220.
            for (int i = 0; i < line.points.Length; i++)
            {
                point = new Vector3(x_positions[i], y_positions[line.points[i]]);
                
                points.Add(point);
            }
            //add line finish
            point.x = horizontalFinish;
            // The end point copies the last point's y at finishX.
            points.Add(point);
            //add line start
            point = points[0];
            point.x = horizontalStart;
            // The start point copies the first point's y at startX, so with the defaults the line
            // runs from x -580 to 580.
            points.Insert(0, point);
            line.lineObject.points = points.ToArray();
            linesList.Add(line);
        }

        lines = linesList.ToArray();
    }

	public string ColorToHex(Color32 color)
	{
		// Drops alpha; red (255,0,0) gives "0xFF0000".
		return "0x" + color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
	}

	public Color HexToColor(string hex)
	{
		// Accepts the hex with or without 0x, needs at least six digits, and always sets alpha to
		// 255.
		if (hex.StartsWith ("0x"))
			hex = hex.Replace ("0x", string.Empty);

		byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		return new Color32(r,g,b,255);
	}
    #endregion
}

[Serializable]
public class LineInfo
{
    /// <summary>
    /// A 1-based id read from the JSON number field; points holds one row index per reel.
    /// </summary>
    public int id;
    public Color color = Color.white;
    public Sprite sprite;
    public UILineRenderer lineObject;
    public int[] points = new int[5];
}
