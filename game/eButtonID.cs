/// <summary>
/// Button identifiers; values count from zero in declaration order, so an inserted entry renumbers
/// every entry after it.
/// </summary>
public enum eButtonID
{
    WybierzMnie,
    PaintingMode,
    BallReady,
    Collection,

    Farby1,
    Farby2,
    Farby3,
    Farby4,

    MainMenu,
    UndoButton,
    MakePhoto,
    DeleteBall,
    Clear,

    IAP1,
    IAP2,
    IAP3,
    IAPMenu,

    ThemeButton,
    FillButton,

    MoreGames,
    PotteryHD,
    Escape,
    RestoreTransactions
}
