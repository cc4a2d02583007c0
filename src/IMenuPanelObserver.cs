/// <summary>
/// Told by MenuPanelObserver whenever a menu panel opens or closes.
/// </summary>
public interface IMenuPanelObserver
{
    void NotifyForMenuPanelsState(bool isMenuPanelOpen);
}
