/*
 * Two values that tell the main panel apart from the pinned panel.
 */
namespace Enums
{
    public enum ModifiedPanel
    {
        MainPanel,
        PinnedPanel
    }
}
