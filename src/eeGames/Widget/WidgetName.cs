namespace eeGames.Widget
{
    /// <summary>The panels WidgetManager pushes, each loaded from Resources/Widget/&lt;name&gt;.</summary>
    public enum WidgetName
    {
        ModesSelectPanel,
        ShopPanle,
        PurchaseRemoveAdPanel
    }
}
