/*
 * Lazily created singleton that relays a panel's open or closed state to subscribed observers in
 * subscription order.
 */
using System.Collections.Generic;

public class MenuPanelObserver
{
    /// <summary>
    /// Static, so it is shared by all instances. Duplicates are allowed: an observer subscribed
    /// twice is notified twice, and Unsubscribe removes one entry.
    /// </summary>
    private static List<IMenuPanelObserver> observers = new List<IMenuPanelObserver>();
    private static MenuPanelObserver instance;
    public static MenuPanelObserver Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MenuPanelObserver();
            }

            return instance;
        }
    }

    public void Subscribe(IMenuPanelObserver observer)
    {
        observers.Add(observer);
    }

    public void Unsubscribe(IMenuPanelObserver observer)
    {
        observers.Remove(observer);
    }

    public void NotifyObservers(bool isOpen)
    {
        foreach(IMenuPanelObserver observer in observers)
        {
            observer.NotifyForMenuPanelsState(isOpen);  
        }
    }
}
