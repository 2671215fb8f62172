/*
 * Four confirmation behaviours, explicitly numbered 0 to 3.
 */
namespace ZalsaTia.Models
{
    public enum ConfirmOptions
    {
        NormalAction = 0,
        NavigationAction = 1,
        ActionAndBack = 2,
        ActionWithBackNavigation = 3,
    }
}
