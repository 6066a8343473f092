/*
 * Lists three menu destinations; Home, being first, is the default value zero.
 */
namespace PhoneSpeedImprover.Models
{
    public enum MenuItemType
    {
        Home,
        AdditionalTips,
        AboutApp
    }
}
