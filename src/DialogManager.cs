/*
 * Keeps the list of open dialogs and creates new ones. ShowDialog and ShowCustomDialog instantiate
 * a prefab, give its panel a depth above every existing panel, call Init, then ShowDialog, and
 * record it. CloseDialog handles a back press for the most recently added dialog. Destroyed
 * dialogs leave the list through DialogBase.OnCloseDialog or the null sweep.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
    public static DialogManager current;

    public List<DialogBase> dialogsList = new List<DialogBase>();
    
    void Awake()
    {
        current = this;
        DialogBase.OnCloseDialog += UnregisterDialog;
    }

    void OnDestroy()
    {
        DialogBase.OnCloseDialog -= UnregisterDialog;
    }

    public void ClearNullDialogs()
    {
        // Walks backwards so RemoveAt never shifts an unvisited entry; destroyed Unity objects
        // compare equal to null.
        for (int i = current.dialogsList.Count-1; i>=0; --i)
        {
            if (current.dialogsList[i] == null)
                current.dialogsList.RemoveAt(i);
        }
    }

	public static DialogBase ShowDialog(EDialogType dialogType, System.Collections.Generic.Dictionary<string, object> parameters)
	{
        current.ClearNullDialogs();
		// Only one dialog of each type can be open; if one already is, nothing is created and null
		// is returned.
		DialogBase dialog = current.dialogsList.Find (d=> d != null && d.GetDialogType() == dialogType);
		if (dialog != null)
			return null;

        int sortingOrder = GetSortingOrderForNewDialog();
		// The prefab path is the enum member's name, so an ErrorDialog loads
		// "Dialogs/ErrorDialog".
		GameObject prefab = Resources.Load<GameObject>("Dialogs/" + dialogType);
		GameObject dialogObj = Instantiate(prefab, Vector3.zero, Quaternion.identity);
		DialogBase dialogComponent = dialogObj.GetComponent<DialogBase>();
        if (dialogComponent.dialogPanel != null)
            dialogComponent.dialogPanel.depth = sortingOrder;

		// Init runs before ShowDialog, so the dialog is set up from its parameters before it is
		// shown and announced.
		dialogComponent.Init(parameters);
		dialogComponent.ShowDialog();
		current.dialogsList.Add(dialogComponent);
        return dialogComponent;
    }

    public static DialogBase ShowCustomDialog(GameObject dialogPrefab, EDialogType dialogType, System.Collections.Generic.Dictionary<string, object> parameters)
    {
        current.ClearNullDialogs();
        DialogBase dialog = current.dialogsList.Find(d => d != null && d.GetDialogType() == dialogType);
        if (dialog != null)
            return null;

        int sortingOrder = GetSortingOrderForNewDialog();
        GameObject dialogObj = Instantiate(dialogPrefab, Vector3.zero, Quaternion.identity);
        DialogBase dialogComponent = dialogObj.GetComponent<DialogBase>();
        if (dialogComponent.dialogPanel != null)
            dialogComponent.dialogPanel.depth = sortingOrder;

        dialogComponent.Init(parameters);
        dialogComponent.ShowDialog();
        current.dialogsList.Add(dialogComponent);
        return dialogComponent;
    }

    /// <summary>
    /// Returns the highest depth among all panels, floored at 0, plus 5; depths 0, 3 and 10 give
    /// 15, and no panels give 5.
    /// </summary>
    public static int GetSortingOrderForNewDialog()
    {
        int soResult = 0;
        UIPanel[] panels = FindObjectsOfType<UIPanel>();
        if (panels.Length > 0)
        {
            for (int i = 0; i < panels.Length; ++i)
            {
                if (panels[i].depth > soResult)
                    soResult = panels[i].depth;
            }
        }
        return soResult + 5;
    }

    /// <summary>
    /// Returns true only when no dialog is open, leaving the back press to the caller. Otherwise
    /// the last-added dialog decides through OnBackPress, and the result is false either way.
    /// </summary>
    public bool CloseDialog()
    {
        current.ClearNullDialogs();
        if (dialogsList.Count == 0)
        {
            return true;
        }
        if (dialogsList[dialogsList.Count - 1].OnBackPress())
        {
            dialogsList[dialogsList.Count - 1].HideDialog();
            return false; //закрываем окно
        }
        return false;
    }

    private void UnregisterDialog(DialogBase sender)
    {
        if (dialogsList.Contains(sender))
        {
            dialogsList.Remove(sender);
        }
    }

}
