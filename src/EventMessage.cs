/*
 * Defines the payload classes passed with aggregator events; each derives from EventMessage, and
 * most fill their fields from a server JSON object, usually its options child. playingTime, 4 by
 * default, is the per-message duration that subclasses override, often to 0.1. Some constructors
 * read live state from SlotGame.current or Game.current, so those objects must exist when such a
 * message is built.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventMessage {
	public float playingTime = 4f;
}

// Concrete Messages
public class MessageBonusInfo : EventMessage {
	public int bonusTimer = 0;
	public int dailyBonusTimer = 0;

	public int dailyBonus_id = -1;
	public ECurrencyType dailyBonus_type = ECurrencyType.coin;
	public int dailyBonus_count = 0;

	public int time_interval = 0;
	
	/// <summary>
	/// Reads the bonus and daily_bonus children; the prize fields are filled only when daily_bonus
	/// carries an id, otherwise they keep -1, coin and 0.
	/// </summary>
	public MessageBonusInfo(JSON json) {
		this.playingTime = 0.1f;
		
		JSON bonus = json.ToJSON("bonus");
		bonusTimer = bonus.ToInt("time_left");
		
		JSON daily = json.ToJSON("daily_bonus");
		dailyBonusTimer = daily.ToInt("time_left");
		
		time_interval = bonus.ToInt("time_interval");
		
		if(daily.fields.ContainsKey("id")) {
			dailyBonus_id = daily.ToInt("id");
			string prize_type = daily.ToString("kind");
			// Maps server prize kinds to currency types; an unrecognised kind leaves the coin
			// default.
			switch(prize_type) {
				case "money1": dailyBonus_type = ECurrencyType.coin; break;
				case "money2": dailyBonus_type = ECurrencyType.gem; break;
				case "wild": dailyBonus_type = ECurrencyType.wild; break;
				case "scatter": dailyBonus_type = ECurrencyType.scatter; break;
				case "bonus": dailyBonus_type = ECurrencyType.bonus; break;
				case "extra_package": dailyBonus_type = ECurrencyType.extra_package; break;
				case "stuff_extra_percents": dailyBonus_type = ECurrencyType.extra_percents; break;
			}
			dailyBonus_count = daily.ToInt("amount");
		}
	}
}

public class MessageDialog : EventMessage {
	public DialogBase dialog;
	
	public MessageDialog(DialogBase dialog) {
		this.dialog = dialog;
	}
}

public class MessageEmpty : EventMessage {
	public MessageEmpty(float play_time) {
		playingTime = play_time;
	}
}

public class MessageFreeSpinsResult : EventMessage {
	public int spinsCount;
	public float spinsWin;
	public bool hide_result = false;
	
	public MessageFreeSpinsResult(JSON json) {
		playingTime = 0.1f;
		
		// The spin count and win come from the current game state, not from the JSON.
		spinsCount = SlotGame.current.current_free_spin;
		spinsWin = SlotGame.current.state.m_free_spins_win;
		
		JSON options = json.ToJSON("options");
		if(options.fields.ContainsKey("hide")) {
			hide_result = options.ToBoolean("hide");
		}
		
		// The result is hidden either when options asks for it or when free_spins_win is zero.
		hide_result = hide_result || (SlotGame.current.free_spins_win == 0);
	}
}

public class MessageGameAvailable : EventMessage {
	public int game_id = 0;
	public string fb_image = string.Empty;
	
	public MessageGameAvailable(JSON json) {
		// Refreshes the game list before reading the newly available game's id and image path.
		Game.current.UpdateGameList();
		
		playingTime = 0.2f;
		
		JSON options = json.ToJSON("options");
		game_id = options.ToInt("game_id");
		fb_image = options.ToString("fb_image");
	}
}

public class MessageHighlightCoin : EventMessage {
	public int symbol_id;
	public int reel_id;
	public int pos_on_reel;
	
	public MessageHighlightCoin (JSON json) {
		playingTime = 0.1f;
		
		JSON options = json.ToJSON ("options");
		symbol_id = options.ToInt ("symbol_id");
		
		// pos holds one position list per reel; the first reel with any entry gives reel_id and
		// its first position, and if all are empty both stay 0.
		int[][] win_symbols = options.ToArray<int[]> ("pos");
		for (int r = 0; r < win_symbols.Length; r++) {
			if (win_symbols [r].Length > 0) {
				reel_id = r;
				pos_on_reel = win_symbols [r] [0];
				break;
			}
		}
	}
}

public class MessageHightLightBigSymbols : EventMessage {
	private int[][] win_symbols;
	public int width;
	public int startReelId;
	public int symbol_id = -1;
	
	/// <summary>
	/// playingTime keeps its default of 4 here. startReelId is the first reel with a listed
	/// position, or 0 when there is none.
	/// </summary>
	public MessageHightLightBigSymbols (JSON json) {
		JSON options = json.ToJSON("options");
		
		win_symbols = options.ToArray<int[]>("pos");
		for(int i = 0; i < win_symbols.Length; i++) {
			if(win_symbols[i].Length > 0) {
				startReelId = i;
				break;
			}
		}
		
		symbol_id = options.ToInt("symbol_id");
		width = options.ToInt("width");
	}
}

public class MessageHightLightSymbols : EventMessage {
	public int[][] win_symbols;
	public int symbol_id;
	public float hightLightTime = 4f;
	
	public MessageHightLightSymbols(JSON json) {
		playingTime = 4f;
	
		JSON options = json.ToJSON("options");
		win_symbols = options.ToArray<int[]>("pos");
		symbol_id = options.ToInt("symbol_id");
	}
}

/// <summary>
/// Has no constructor; the sender fills reels and start_positions directly.
/// </summary>
public class MessageInitReels : EventMessage {
	public Dictionary<int, List<SymbolInfo>> reels;
	public int[] start_positions;
}

public class MessageLevelUpWindow : EventMessage {
	public int level = 1;
	public float reward = 0f;
	public float max_level_bet;
	public float max_level_lines;
	
	public MessageLevelUpWindow(JSON json) {
		playingTime = 0.1f;
		
		JSON options = json.ToJSON("options");
		level = options.ToInt("level");
		reward = options.ToFloat("amount");
		max_level_bet = options.ToFloat("max_level_bet");
		// An int value stored in a float field.
		max_level_lines = options.ToInt("max_level_lines");
	}
}

public class MessageLockReels : EventMessage {
	public List<int> lockedReels = new List<int>();
	
	public MessageLockReels(JSON json) {
		playingTime = 0f;

		JSON options = json.ToJSON("options");
		// ids are the indexes of the reels to lock.
		int[] ids = options.ToArray<int>("ids");
		lockedReels = new List<int>(ids);
	}
}

public class MessageOnSlotLoaded : EventMessage {
	public GameResourcesPack pack;
	
	public MessageOnSlotLoaded(GameResourcesPack pack) {
		this.pack = pack;
	}
}

public class MessageReelStop : EventMessage {
	public int reelID;
	
	public MessageReelStop(int id) {
		this.reelID = id;
	}
}

public class MessageShare : EventMessage {
	public string title = string.Empty;
	public string level;
	public string coins;
	public string message = string.Empty;
	public string imageUrl = string.Empty;
	
	public EShareType shareType;
	
	public int game_id = 2;
	
	public MessageShare(EShareType shareType) {
		this.shareType = shareType;
	}
	
	/// <summary>
	/// Fills title and message for the share type, and other types leave them unchanged. For
	/// levelup, level and coins must be set first because they replace the &amp;level_value and
	/// &amp;coins_value tokens; levelup also sets a fixed image address.
	/// </summary>
	public void Prepare() {
		switch(shareType) {
			case EShareType.levelup: 
				title = Localization.Get("TEXT_SHARE_1").Replace("&level_value", level).Replace("&coins_value", coins);
				message = Localization.Get("TEXT_SHARE_2");
				
				imageUrl = "https://scontent-fra3-1.xx.fbcdn.net/t39.2081-0/SHARE_IMAGE_ID_n.png";
				break;
			// Names the game before game_id and game_id itself as the old and new games, both
			// looked up through Game.current.
			case EShareType.location:
				title = Localization.Get("TEXT_SHARE_LOCATION_1");
				message = Localization.Get("TEXT_SHARE_LOCATION_2").
					Replace("&game_old", Game.current.GetGameInfoByID(this.game_id - 1).name).
					Replace("&game_new", Game.current.GetGameInfoByID(this.game_id).name);
				break;
			
			case EShareType.artifact:
				title = Localization.Get("TEXT_SHARE_ARTIFACT_1").
					Replace("&fb_name", FacebookManager.current.fb_player_name).
					Replace("&game_name", Game.current.currentGame.name);
				message = Localization.Get("TEXT_SHARE_ARTIFACT_2");
				break;
		}
	}
}

public class MessageShiftReel : EventMessage {
	public int reel_id = -1;
	public List<SymbolInfo> symbols = new List<SymbolInfo>();
	public int direction = 1;
	
	public MessageShiftReel(JSON json) {
		playingTime = 1f;
		
		JSON options = json.ToJSON("options");
		int[] symIds = options.ToArray<int>("symbols_id");
		
		reel_id = options.ToInt("id");
		direction = options.ToInt("direction");
		
		symbols = new List<SymbolInfo>();
		for(int i = 0; i < symIds.Length; i++) {
			// Each id indexes SlotGame.current.symbols, so the ids must be valid indexes there.
			symbols.Add(SlotGame.current.symbols[symIds[i]]);
		}
	}
}

public class MessageShowAds : EventMessage {
	public EAdsType AdsType;
	
	public MessageShowAds(EAdsType _adsType) {
		AdsType = _adsType;
	}
	
	/// <summary>
	/// The JSON form reads options.kind and leaves parsing to AdsController.ParseAdsType; the other
	/// form keeps the default playingTime of 4.
	/// </summary>
	public MessageShowAds(JSON json) {
		playingTime = 0.1f;
		
		JSON options = json.ToJSON("options");
		string kind = options.ToString("kind");
		AdsType = AdsController.ParseAdsType(kind);
	}
}

public class MessageShowArtefact : EventMessage {
	public string artifactName;
	public int artifact_id;
	public int game_id;
	public string fb_image = string.Empty;
	
	public MessageShowArtefact(JSON json) {
		playingTime = 0.1f;
		
		JSON options = json.ToJSON("options");
		// The server level is offset by 4, then split into groups of four per game. For
		// artefacts_level 3: level 7, game_id (6/4)+1 = 2, 7 % 4 = 3, name game2_3. For 4: level
		// 8, game_id 2, remainder 0 becomes 4, name game2_4.
		int artefact_level = options.ToInt("artefacts_level") + 4;
		fb_image = options.ToString("fb_image");
		
		game_id = Mathf.FloorToInt((artefact_level - 1) / 4) + 1;
		
		int artefact_in_slot = artefact_level % 4;
		      artefact_in_slot = artefact_in_slot == 0 ? 4 : artefact_in_slot;
		      
		artifact_id = artefact_in_slot;
		
		artifactName = "game" + game_id + "_" + artefact_in_slot.ToString();

		if(Game.debug) Debug.LogWarning(artifactName);
	}
}
