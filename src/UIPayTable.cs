/*
 * Paged pay table dialog that shows one page at a time and enables the previous and next buttons
 * according to the page's position. It fills its mark images with the normal sprites of the
 * current game's symbols.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPayTable : DialogBase {

    private int current_page = 0;

    public Transform[] pages;
    public UIButton buttonNext;
    public UIButton buttonPrev;

    public List<UI2DSprite> marksContainers = new List<UI2DSprite>();

    void Start() {
        SetPage(0);
    }

    public override void Init(Dictionary<string, object> parameters)
    {
        if (marksContainers.Count > 0 && SlotGame.current != null)
        {
            int key = 1; // first element is blank
            // Containers take symbol ids 1, 2, 3 in order, so the game needs at least as many
            // symbols from id 1 upward as there are containers.
            foreach (UI2DSprite marksContainer in marksContainers)
            {
                marksContainer.sprite2D = SlotGame.current.symbols[key++].normalSprite;
            }
        }
    }

	void SetPage(int id) {
		if(id >= pages.Length) {
			id = pages.Length - 1;
		}
		if(id < 0) {
			id = 0;
		}
		buttonPrev.GetComponent<UIButton>().isEnabled = (id != 0);
		buttonNext.GetComponent<UIButton>().isEnabled = (id != pages.Length - 1);
		for(int i = 0; i < pages.Length; i++) {
			pages[i].gameObject.SetActive(i == id);
		}

		current_page = id;
	}


	public void OnPrevClick() {
		// The page is stepped before clamping, so a press past either end is clamped back and
		// leaves the page unchanged.
		SetPage(--current_page);
	}

	public void OnNextClick() {
		SetPage(++current_page);
	}

	public void OnReturnToGameClick() {
		HideDialog();
	}

	void OnFinishAlpha() {
		Destroy(gameObject);
	}

	public override bool OnBackPress() {
		HideDialog();
		return false;
	}
}
