/*
 * Turns taps and drags on one board cell into swaps on UIMatchDesk.current, with a static
 * selection shared by all cells. A first tap marks a cell with a pulsing scale; a tap on a
 * neighbour swaps the pair, a tap elsewhere moves the selection. A drag past 40 units swaps toward
 * its main axis, once per press. Input is ignored while MatchItem.CanMove is false or the round
 * isn't running.
 */
using UnityEngine;

[RequireComponent(typeof(UI2DSprite), typeof(BoxCollider2D))]
public class UIMatchItem : MonoBehaviour {
  Vector2 dragDelta;
  public static UIMatchItem selected;
  public MatchItem item;

  private bool touchProcess = true;
  
  void Start () {
    BoxCollider2D collider = gameObject.GetComponent<BoxCollider2D>();
    collider.size = new Vector2(100, 100);
  }

  void Update () {
	}

  public void OnPress(bool pressed)
  {
    if (pressed == false)
    {
      return;
    }
    if (MatchItem.CanMove == false || UIMatchDesk.isGame == false)
    {
      return;
    }
    // Reset on each press so each press allows one drag swap.
    touchProcess = true;
    dragDelta = Vector2.zero;
    if (selected == null)
    {
      SetSelection(this);
    }
    else
    {
      if (selected != this)
      {
        if (UIMatchDesk.current.CanSwap(selected.item, item))
        {
          UIMatchDesk.current.Swap(selected.item, item);
          selected.SkipSelection();
        }
        else
        {
          SetSelection(this);
        }
      }
    }
  }

  public void OnDrag(Vector2 delta)
  {
    if (MatchItem.CanMove == false || UIMatchDesk.isGame == false)
    {
      return;
    }
    if (touchProcess == false)
    {
      return;
    }
    dragDelta += delta;
    float distance = 40;
    if (dragDelta.magnitude > distance)
    {
      touchProcess = false;
      Vector2 newDir = Vector2.zero;
      newDir.x = Mathf.Abs(dragDelta.x) > Mathf.Abs(dragDelta.y) ? dragDelta.x : 0;
      // Screen y points up while rows grow downward, so y is negated; equal components give a zero
      // direction and no swap.
      newDir.y = Mathf.Abs(dragDelta.x) < Mathf.Abs(dragDelta.y) ? -dragDelta.y : 0;
      newDir = newDir.normalized;
      UIMatchDesk.current.SwapOnDirection(item, newDir);
      SkipSelection();
    }
  }

  private void SetSelection(UIMatchItem selection)
  {
    if ((selected != null) && (selected != selection))
    {
      selected.SkipSelection();
    }
    selected = selection;
    // The scale runs back and forth between normal size and 1.1x until SkipSelection.
    TweenScale ts = TweenScale.Begin(selection.gameObject, 0.5f, Vector3.one * 1.1f);
    ts.style = UITweener.Style.PingPong;
  }

  public void SkipSelection()
  {
    selected = null;
    TweenScale ts = gameObject.GetComponent<TweenScale>();
    // Removing the tween and resetting the scale ends the pulse.
    DestroyObject(ts);
    transform.localScale = Vector2.one;
  }
}
