/*
 * Shared enums for screen anchors, object tags, native alert kinds, shop item states and items,
 * where the shop returns to, and achievements; UI_Manager casts a button's SecondId straight to
 * ShopItems, so member order matters.
 */
using UnityEngine;

public enum Anchors
{
    UpperLeft, UpperCenter, UpperRight,
    MiddleLeft, MiddleCenter, MiddleRight,
    LowerLeft, LowerCenter, LowerRight
}

public enum Tags
{
    None,
    ViewArea,
    Wall,
    HitObject,
    Fuel
}

public enum EtceteraMessageType
{
    none,
    quit,
    rateMessage,    
    videoAdContinueGame,
    videoAdInGame,
    purchaseCompleted
}

public enum ShopItemStates
{
    NotPurchased, Purchased_Disabled, Purchased_Enabled
}

public enum ShopItems
{
    NoGround, HouseTreeCrash, NoFuelCrash, MultiCrash,
    BrazilFlag, IranFlag, UsFlag, YellowFlag, BlackFlag,
    TouchKill, UkFlag, HeartFlag, FuelX2, StartWith4,
    SpeedX2, BlueFlag
};

public enum ShopBackPlace
{
    MainMenu, SettingsMenu, GameOverMenu
}

public enum AchievementsList
{
    riverraid_testach
}
