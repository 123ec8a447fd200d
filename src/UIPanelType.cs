/// <summary>
/// The panels UIManager pushes; Resource registers a view for each.
/// </summary>
public enum UIPanelType
{
    UIMainPanel,
    UIWeaponPanel,
    UIShopPanel,
    UISettingPanel,
    UIMoneyPanel,
    UITipsPanel
}
