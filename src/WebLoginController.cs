/*
 * Single-account login screen. Start creates a fixed Account and makes typing in either field hide
 * the warning. The login button compares both fields with that account, and on a match loads scene
 * 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class WebLoginController : MonoBehaviour
{
    public TextMeshProUGUI warningText;
    public TMP_InputField username;
    public TMP_InputField password;

    Account account;
    private void Start()
    {
        account = new Account("reviewer", "<PASSWORD>");
        username.onValueChanged.AddListener(HideWarningText);
        password.onValueChanged.AddListener(HideWarningText);
    }

    public void OnLoginButtonClicked()
    {
        // Both fields must match exactly, using case-sensitive string equality.
        if (username.text == account.username && password.text == account.password)
        {
            // Loads by build index, so scene 1 in the build list is the destination.
            SceneManager.LoadScene(1);
        } else
        {
            // The warning stays visible until either input changes.
            warningText.gameObject.SetActive(true);
        }
    }

    void HideWarningText(string value)
    {
        warningText.gameObject.SetActive(false);
    }
}

/// <summary>
/// Holds a username and password that can be set only through the constructor.
/// </summary>
public class Account
{
    public string username { get; private set; }
    
    public string password { get; private set; }

    public Account(string username, string password)
    {
        this.username = username;
        this.password = password;
    }
}
