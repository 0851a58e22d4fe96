/*
 * Declares the shared enumerations for slot types, symbols, currencies, dialogs, bonus games, reel
 * modes, buttons, platforms, promotions, sharing, animation kinds and ads. Most enums pin only
 * their first member to 0, and the rest count up by one in declaration order. Inserting a member
 * therefore shifts every later value and changes what stored integers mean.
 */
using UnityEngine;

public enum ESlotType
{
    slot5x3 = 0,
    slot5x4
}

public enum ESymbolType
{
    symbol = 0,
    scatter,
    wild,
    bonus,
    coin
}

public enum EMatch3ItemType
{
    item = 0,
    scatter,
    wild
}

public enum ECurrencyType
{
    coin = 0,
    gem,
    wild,
    scatter,
    bonus,
	extra_package,
	extra_percents,
    free_spins
}

public enum EDialogType
{
    invalid = 0,
    BuyDialog,
    SettingsDialog,
    MenuDialog,
    PaytableDialog,
    PayoutsDialog,
    BigWinDialog,
    MegaWinDialog,
    LevelUpDialog,
    ExtraShopDialog,
    BonusGameBoxes,
    BonusGameMatch3,
    BonusGameCoin,
    MapDialog,
    ArtefactDialog,
    WheelResultDialog,
    ErrorDialog,
	RateUsDialog,
    OtherGameDialog,
    LoadGameDialog,
    ConfirmExitSlotDialog,
    NewGameUnlocked,
    GotBonusDialog,
    FirstDoubleDialog,
    SeldatraInterstitialDialog,
    LanguageSelectorDialog,
    FBRatingDialog,
    EarnedVideoRewardDialog,
    WeaponDiscriptionDialog,
    WheelTimerDialog,
    BonusTimerDialog,
    ConfirmExitGameDialog,
    GameIsLockedDialog,
    CongratulationsDialog,
    SpecialOfferDialog,
	FreeSpinsResultDialog
}

public enum EBuyDialogType
{
    coins = 0,
    gems,
	extra
}

public enum EBonusGameType
{
    none = 0,
    match3,
    coin,
    boxes
}

public enum EReelMode
{
    none = 0,
    rotate,
    start_stop,
    stop,
    rotate_back,
    shift,
	shift_back
}

public enum ESpinButtonState
{
    normal = 0,
    pressed,
    disabled
}

/// <summary>
/// The sprite animation components read this: loop wraps back to frame 0 after the last frame,
/// while once stops playing and leaves the last frame shown.
/// </summary>
public enum ESpriteAnimationPlayMode
{
    once = 0, loop
}

public enum ESpinButtonMode
{
    spin = 0, stop, spin_auto
}

public enum EGamePlatform
{
    iPhone = 0,
    Android,
    Amazon,
    WP8
}

public enum EPromoType
{
    none = 0,
    discount,
    sale,
    info
}

public enum EButtonState
{
    normal = 0,
    pressed,
    disabled
}


public enum ECongratulationsType
{
    free_spins = 0,
    bonus_game,
}

public enum EShareType
{
    levelup = 0,
    bigwin,
    megawin,
    location,
    artifact
}

/// <summary>
/// SpriteVideoCache keys its shared animations by this type, and each request takes the first
/// animation entry whose type is equal.
/// </summary>
public enum EAnimationType
{
	none,
	bonus,
	wild,
	scatter,
	bonus_text,
	wild_text,
	scatter_text,
	frame1,
	frame2,
	frame3,
}

public enum ADCVideoZoneType
{
    None,
    Interstitial,
    V4VC,
}

public enum EAdsType
{
    nothing,
    static_interstitial,
    video_interstitial,
    rewardvideo_interstitial,
    banner
}
