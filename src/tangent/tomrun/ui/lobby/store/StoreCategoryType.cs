namespace tangent.tomrun.ui.lobby.store
{
    /// <summary>
    /// Store tab index (Store.Open(int, ...)): tab 0 holds the boosts and items.
    /// </summary>
    public enum StoreCategoryType
    {
        ITEM = 0,
    }
}
