/*
 * Maps options.game of a bonus-game command to the dialog and event to start. "boxes",
 * "money_boxes" and "fs_boxes" all open the boxes dialog, and "match3" and "coins" pick their own
 * dialogs. "double" keeps the default dialog but switches the event to SlotEventStartDouble, sets
 * isDoubleGame and clears needPause. Any other value keeps every default.
 */
using UnityEngine;

public class MessageStartBonusGame : EventMessage {
	public EDialogType gameType = EDialogType.BonusGameBoxes;
	public JSON jsonBonusGameData;
	public bool needPause = true;
	public ESlotEvent eventType = ESlotEvent.SlotEventStartBonusGame;
    public bool isDoubleGame;

	public MessageStartBonusGame (JSON json) {
		jsonBonusGameData = json.ToJSON("options");
		string startDataGame = jsonBonusGameData.ToString("game");
        switch (startDataGame)
        {
            case "boxes":
                gameType = EDialogType.BonusGameBoxes;
                break;
            case "money_boxes":
                gameType = EDialogType.BonusGameBoxes;
                break;
            case "fs_boxes":
                gameType = EDialogType.BonusGameBoxes;
                break;
            case "match3":
                gameType = EDialogType.BonusGameMatch3;
                break;
            case "coins":
                gameType = EDialogType.BonusGameCoin;
                break;
            case "double":
                eventType = ESlotEvent.SlotEventStartDouble;
                this.isDoubleGame = true;
                needPause = false;
                break;
        }
		
		playingTime = 0.1f;
	}
}
