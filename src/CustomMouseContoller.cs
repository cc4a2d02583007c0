/*
 * Sorts left and right mouse input into single clicks, double clicks and holds, and routes each to
 * a handler that only logs. A press held longer than dragTimeLimit fires one hold callback and
 * suppresses the click its release would otherwise count. Shorter presses add to a click count,
 * and the first release starts a timer; when the timer fires, CheckMouseDoubleClick decides
 * between a double and a single click from the count and the last two released buttons, then
 * resets the shared state.
 */
using UnityEngine;

public class CustomMouseContoller : MonoBehaviour
{
    private bool mouseClicksStarted;
    private int mouseClicks = 0;
    /// <summary>
    /// Width, in seconds, of the window in which further releases join the first click.
    /// </summary>
    private float mouseTimerLimit = 0.25f;

    private Enums.MouseButton previousClickedButton = Enums.MouseButton.NONE;
    private Enums.MouseButton currentClickedButton = Enums.MouseButton.NONE;

    /// <summary>
    /// Seconds a button must stay down before it counts as a hold.
    /// </summary>
    private float dragTimeLimit = 1;
    private float pressTime;
    /// <summary>
    /// Set once a press has been held past dragTimeLimit; the release that follows only clears it.
    /// </summary>
    private bool isDragStarted = false;

    public void Update()
    {
        // One press time is shared by both buttons, so a hold is measured from the latest press of
        // either.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            pressTime = Time.time;
        }

        if (Input.GetMouseButton(0))
        {
            OnButtonHold(Enums.MouseButton.LEFT_BUTTON);
        }

        if (Input.GetMouseButton(1))
        {
            OnButtonHold(Enums.MouseButton.RIGHT_BUTTON);
        }

        if (Input.GetMouseButtonUp(0)) {
            // A release after a hold adds no click, and clears isDragStarted unless the right
            // button is released in this frame too, to be handled below; a shorter press counts as
            // a click.
            if (isDragStarted)
            {
                isDragStarted = Input.GetMouseButtonUp(1);
            }
            else
            {
                OnButtonReleased(Enums.MouseButton.LEFT_BUTTON);
            }
            
        }

        // A right release after a hold only clears the flag and adds no click.
        if (Input.GetMouseButtonUp(1)) {
            if (isDragStarted)
            {
                isDragStarted = false;
                return;
            }
            OnButtonReleased(Enums.MouseButton.RIGHT_BUTTON);
        }
            
        
    }


    /// <summary>
    /// Fires the hold callback once, when a button has been down longer than dragTimeLimit.
    /// isDragStarted then blocks repeats until a release clears it.
    /// </summary>
    private void OnButtonHold(Enums.MouseButton button)
    {
        
        if (isDragStarted || Time.time - pressTime < dragTimeLimit)
        {
               return;
        }

        isDragStarted = true;
        // The button fields are reset to NONE after the hold so a hold never pairs with a later
        // click.
        previousClickedButton = currentClickedButton;
        currentClickedButton = button;
        if (currentClickedButton == Enums.MouseButton.LEFT_BUTTON)
        {
            OnLeftButtonHold();
        }
        else
        {
            OnRightButtonHold();
        }

        currentClickedButton = Enums.MouseButton.NONE;
        previousClickedButton = Enums.MouseButton.NONE;
    }

    private void OnButtonReleased(Enums.MouseButton button)
    {
        previousClickedButton = currentClickedButton;
        currentClickedButton = button;
        // Only the first release in a window schedules the check; later ones just raise the count.
        mouseClicks++;
        if (mouseClicksStarted)
        {
            return;
        }
        mouseClicksStarted = true;
        // Invoke calls the method by name after mouseTimerLimit seconds.
        Invoke("CheckMouseDoubleClick", mouseTimerLimit);
        
    }

    private void CheckMouseDoubleClick()
    {
        // Needs more than one click, with the last two releases on the same button. For example,
        // left releases at 0 s and 0.1 s give a count of 2 and LEFT/LEFT, so a left double click
        // fires at 0.25 s. A left then a right release gives LEFT/RIGHT, so only a right single
        // click is reported.
        if(mouseClicks > 1 && previousClickedButton == currentClickedButton)
        {
            if(currentClickedButton == Enums.MouseButton.LEFT_BUTTON)
            {
                OnLeftButtonDoubleClicked();
            }
            else 
            {
                OnRightButtonDoubleClicked();
            }
        }
        else
        {
            if(currentClickedButton == Enums.MouseButton.LEFT_BUTTON)
            {
                OnLeftButtonClicked();
            }
            else
            {
                OnRightButtonClicked();
            }
        }
        
        // Clears the count and buttons so the next release opens a new window.
        mouseClicksStarted = false;
        mouseClicks = 0;

        currentClickedButton = Enums.MouseButton.NONE;
        previousClickedButton = Enums.MouseButton.NONE;
    }

    public void OnLeftButtonClicked()
    {
        Debug.Log("OnLeftButtonClicked");
    }

    public void OnLeftButtonDoubleClicked()
    {
        Debug.Log("OnLeftButtonDoubleClicked");
    }
    
    public void OnLeftButtonHold()
    {
        Debug.Log("OnLeftButtonHold");
    }

    public void OnLeftButtonRelesed()
    {
        Debug.Log("OnLeftButtonClicked");

    }

    public void OnRightButtonClicked()
    {
        Debug.Log("OnRightButtonClicked");
    }

    public void OnRightButtonDoubleClicked()
    {
        Debug.Log("OnRightButtonDoubleClicked");
    }

    public void OnRightButtonHold()
    {
        Debug.Log("OnRightButtonHold");
    }

    public void OnRightButtonRelesed()
    {
        Debug.Log("OnRightButtonRelesed");
    }
}
