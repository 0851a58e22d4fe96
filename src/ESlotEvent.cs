using UnityEngine;

/// <summary>
/// Event identifiers for EventAggregator listeners. SpriteVideoCache, for example, listens for
/// SlotEventSkipWinAnimation. Members are numbered in declaration order, so inserting one shifts
/// every later value.
/// </summary>
public enum ESlotEvent
{
    /// <summary>
    /// none is 0, the value of an unset field, such as eventType in default(EventInQueue).
    /// </summary>
    none,
    SlotEventPlayerInited,

    /// <summary>
    /// Бонусный таймер запущен
    /// </summary>
    SlotEventBonusTimerStarted,

    /// <summary>
    /// Бонусный таймер закончился
    /// </summary>
    SlotEventBonusTimerFinished,

    /// <summary>
    /// Бонусного таймера пошло на зачисление бонуса
    /// </summary>
    SlotEventBonusCollect,


	/// <summary>
	/// Бонусный таймер запущен
	/// </summary>
	SlotEventDailyBonusTimerStarted,
	
	/// <summary>
	/// Бонусный таймер закончился
	/// </summary>
	SlotEventDailyBonusTimerFinished,
	
	SlotEventDailyBonusCollect,


    /// <summary>
    /// Получены данные о бонусной сумме.
    /// </summary>
    SlotEventOnGetBonusInfo,


	SlotEventButtonClick,
	

    /// <summary>
    /// Изменилось количество линий
    /// </summary>
    SlotEventLinesChange,

    /// <summary>
    /// Нажата кнопка выбора линий
    /// </summary>
    SlotEventLinesClick,
    
    /// <summary>
    /// Нажата кнопка уменьшения ставки
    /// </summary>
    SlotEventBetClick,
    
    /// <summary>
    /// Нажата кнопка установки максимальной ставки
    /// </summary>
    SlotEventMaxBetClick,

    /// <summary>
    /// Нажата кнопка запуска барабанов
    /// </summary>
    SlotEventSpinClick,

    /// <summary>
    /// Нажата кнопка остановки
    /// </summary>
    SlotEventStopClick,

    /// <summary>
    /// Фактически нажата кнопка остановки
    /// </summary>
    SlotEventRealStopClick,

    /// <summary>
    /// Наступил новый уровень
    /// </summary>
    SlotEventLevelUp,

    /// <summary>
    /// Получен ответ от сервера с визуальной конфигурацией
    /// </summary>
    SlotEventReceiveReels,

    /// <summary>
    /// Получен ответ от сервера с результатом спина
    /// </summary>
    SlotEventReceiveSpinResult,

    /// <summary>
    /// Начинается вращение барабанов
    /// </summary>
    SlotEventSpin,

    SlotEventStop,

    /// <summary>
    /// Событие: останавливается один барабан
    /// </summary>
    SlotEventReelStopSingle,
    
    /// <summary>
    /// Событие: останавливается один барабан (звук)
    /// </summary>
    SlotEventReelStopSingleSound,
    
    /// <summary>
    /// Событие: остановился хоть один барабан
    /// </summary>
    SlotEventReelStop,
    
    /// <summary>
    /// Остановились все барабаны
    /// </summary>
    SlotEventAllReelsStop,

    SlotEventWin,
    
    /// <summary>
    /// Показать линии
    /// </summary>
    SlotEventShowLines,
    
    /// <summary>
    /// Показать выигрышные комбинации
    /// </summary>
    SlotEventShowWinCombination,
    
    /// <summary>
    /// Пропустить анимацию
    /// </summary>
    SlotEventSkipWinAnimation,

    /// <summary>
    /// Пропустить анимацию для бонус-игры
    /// </summary>
    SlotEventSkipWinAnimationForBonusGame,

    /// <summary>
    /// The queue events share this enum with the slot events, so both kinds can be stored in
    /// EventInQueue.eventType.
    /// </summary>
    QueueEventStartLoop,
    QueueEventFinishLoop,
    QueueEventPause,
    QueueEventResume,
    QueueEventEmptyEvent,

    /// <summary>
    /// Крупный выигрыш
    /// </summary>
    SlotEventBigWin,
    
    SlotEventMegaWin,
    
    /// <summary>
    /// Начать бонус-игру
    /// </summary>
    SlotEventStartBonusGame,

    /// <summary>
    /// Нужно приготовиться к бонус-игре
    /// </summary>
    SlotEventPrepareStartBonusGame,
    
    /// <summary>
    /// Событие: закончена бонус-игра
    /// </summary>
    SlotEventFinishBonusGame,

    SlotEventHighlightSymbols,
    SlotEventHighlightBigSymbolStart,
    SlotEventHighlightBigSymbolFinish,

    /// <summary>
    /// Начать бесплатные вращения
    /// </summary>
    SlotEventStartFreeSpins,

    /// <summary>
    /// Нужно приготовиться к бесплатным вращениям
    /// </summary>
    SlotEventPrepareStartFreeSpins,

    /// <summary>
    /// Закончены бесплатные вращения
    /// </summary>
    SlotEventFinishFreeSpins,

    /// <summary>
    /// Заблокировать кнопку начала вращения (не прекращая анимацию выигрышей)
    /// </summary>
    SlotEventLockSpinButton,
    
    /// <summary>
    /// Показывается коэффициент
    /// </summary>
    SlotEventShowBoostMultiplier,
    
    /// <summary>
    /// Начать вращение колеса фортуны
    /// </summary>
    SlotEventStartWheelOfFortune,
    
    /// <summary>
    /// Получили результат с сервера - включаем таймер
    /// </summary>
    SlotEventFinishWheelOfFortune,

    /// <summary>
    /// Бысстрая проверка возможности начала вращения барабана
    /// </summary>
    SlotEventTrySpin,

    // возможность быстрого вращения
    SlotEventCanSpin,
    SlotEventCanStop,
	

    /// <summary>
    /// Нельзя делать новый спин
    /// </summary>
    SlotEventLockButtons,

    /// <summary>
    /// Можно делать новый спин
    /// </summary>
    SlotEventUnlockButtons,


    SlotEventFBInited,
    SlotEventFBLoggedIn,
    SlotEventFBLoggedOut,
    SlotEventFBLoginFiled,
    SlotEventFBShareClick,


    /// <summary>
    /// Нажатие кнопки Удвоить
    /// </summary>
    SlotEventOnDoubleClick,
    
    /// <summary>
    /// Нажатие кнопки "сыграть в Удвоить"
    /// </summary>
    SlotEventStartDouble,

    /// <summary>
    /// Пользователь выиграл в удвоитель
    /// </summary>
    SlotEventDoubleWin,
    
    /// <summary>
    /// Пользователь проиграл в удвоитель
    /// </summary>
    SlotEventDoubleLoose,


    /// <summary>
    /// Нажата кнопка магазина
    /// </summary>
    SlotEventHUDBuyButtonClick,


    /// <summary>
    /// Нажата кнопка магазина со скидкой
    /// </summary>
    SlotEventHUDSaleButtonClick,

    /// <summary>
    /// Запущен таймер до конца скидки
    /// </summary>
    SlotEventSaleTimerStarted,
    
    /// <summary>
    /// Таймер до конца скидки закончился
    /// </summary>
    SlotEventSaleTimerFinished,

    /// <summary>
    /// Открылся попап настроек, проиграть звук
    /// </summary>
    SlotEventSettingsClick,

    /// <summary>
    /// Включен звук
    /// </summary>
    SlotEventSettingsSoundOn,

    /// <summary>
    /// Отключен звук
    /// </summary>
    SlotEventSettingsSoundOff,
    
    /// <summary>
    /// Включена музыка
    /// </summary>
    SlotEventSettingsMusicOn,

    /// <summary>
    /// Отключена музыка
    /// </summary>
    SlotEventSettingsMusicOff,

    /// <summary>
    /// Изменился режим прокрутки
    /// </summary>
    SlotEventSpinModeChanged,

    /// <summary>
    /// Показать промоушн - анимация свечения линий и значка
    /// </summary>
    SlotEventShowPromotion,
    
    /// <summary>
    /// Обновить цены для лобби
    /// </summary>
    SlotEventReinitLobbyGameItem,

    /// <summary>
    /// Цены обновились
    /// </summary>
    SlotEventPriceUpdated,

    /// <summary>
    /// Совершилась покупка или начался таймер
    /// </summary>
    SlotEventOnPurchaseEvent,

    /// <summary>
    /// Обновить цену в магазине
    /// </summary>
    SlotEventNeedRefreshPrice,

    /// <summary>
    /// Обновилась информация об игроке (пересоздался объект)
    /// </summary>
    SlotEventPlayerReinited,

    /// <summary>
    /// Показ попапа с выигрышем во фриспинах
    /// </summary>
    SlotEventShowFreeSpinsWin,

    /// <summary>
    /// Показ попапа Level up
    /// </summary>
    SlotEventShowLevelUpWin,

    /// <summary>
    /// Показ попапа "Открылся новый слот"
    /// </summary>
    SlotEventShowGameAvailableWin,

    /// <summary>
    /// Показ попапа "Оцените нас"
    /// </summary>
    SlotEventShowRateUsWin,


    /// <summary>
    /// Подсветить монету
    /// </summary>
    SlotEventHighlightCoin,

    /// <summary>
    /// Сдвинуть барабан
    /// </summary>
    SlotEventShiftReel,

    /// <summary>
    /// Закрыть барабаны
    /// </summary>
    SlotEventLockReels,

    /// <summary>
    /// Звук открывания артефакта
    /// </summary>
    SlotEventShowArtefact,


    /// <summary>
    /// Загружены все ресурсы слота
    /// </summary>
    SlotEventOnSlotResourcesLoaded,
    
    /// <summary>
    /// Запущен слот
    /// </summary>
    SlotEventOnSlotLoaded,
    
    /// <summary>
    /// Закрылся слот
    /// </summary>
    SlotEventOnSlotUnloaded,


    /// <summary>
    /// Остановка режима авто-вращения
    /// </summary>
    SlotEventStopAutoSpin,
	
    
    /// <summary>
    /// Логин в соцсети
    /// </summary>
    SlotEventSocialLogin,
    
    /// <summary>
    /// Выход из соцсети
    /// </summary>
    SlotEventSocialLogout,
    
    /// <summary>
    /// Соцшаринг
    /// </summary>
    SlotEventSocialShare,

    /// <summary>
    /// Обновился профиль в соцсетях
    /// </summary>
    SlotEventSocialProfileChanged,

    /// <summary>
    /// Показать кубок пропуска анимации
    /// </summary>
    SlotEventShowExtraSymbol,
	

    SlotEventShowWildFlash,

    /// <summary>
    /// выигрыш Бонуса
    /// </summary>
    SlotEventShowBonusFlash,

    /// <summary>
    /// выигрыш Скатера
    /// </summary>
    SlotEventShowScatterFlash,
	

    /// <summary>
    /// Запущен показ специального оффера
    /// </summary>
    SlotEventShowSpecialOffer,

    SlotEventGameStateUpdated,

    /// <summary>
    /// These members lack the SlotEvent prefix but are ordinary values of the same enum.
    /// </summary>
    DialogShow,
    DialogHide,

    SlotEventShowPayTable,

    AnticipationBegin,

	OnGetVideoReward,
	// Вызвать рекламу
    ShowAds,
	/// <summary>
	/// Must stay last. Its value equals the number of members declared before it.
	/// </summary>
	count
}



/// <summary>
/// A struct, so an entry read from a collection is a copy. Changing its fields leaves the stored
/// entry unchanged.
/// </summary>
public struct EventInQueue
{
    /// <summary>
    /// default(EventInQueue) has eventType none, a null message and a time of 0.
    /// </summary>
    public ESlotEvent eventType;
    public EventMessage message;
    public float time;
}
