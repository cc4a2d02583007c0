/*
 * Collects every Unity log message while enabled and shows them newest first in a full-screen
 * on-screen panel that the Space key toggles. Messages build up in one static string that is kept
 * under a length limit, and the panel offers a Clear button.
 */
using UnityEngine;

public class DebugHandler : MonoBehaviour
{
        string output;
        string stack;
        /// <summary>
        /// Static, so every instance shares one log and it survives the object.
        /// </summary>
        static string logStack = "";
        bool showLogs;
        private Vector2 scrollPosition;
        void OnEnable()
        {
            Application.logMessageReceived += Log;
        }

        void OnDisable()
        {
            Application.logMessageReceived -= Log;
        }

        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                showLogs = !showLogs;
            }
        }

        public void Log(string logString, string stackTrace, LogType type)
        {
            output = logString;
            stack = stackTrace;
            // Each new message and its stack trace go in front, keeping the newest at the top.
            logStack = output + "\n" + stackTrace + "\n" + logStack;
            // Once the log passes 5000 characters it is cut to its first 4000, dropping the oldest
            // text.
            if (logStack.Length > (1000 * 5))
            {
                logStack = logStack.Substring(0, 1000 * 4);
            }
        }

        void OnGUI()
        {
            
            if (showLogs)
            {
                // The scroll view fills the whole screen.
                using (GUILayout.ScrollViewScope scrollViewScope = new GUILayout.ScrollViewScope(scrollPosition, GUILayout.Width(Screen.width), GUILayout.Height(Screen.height)))
                {
                    // Store the ScrollView's scroll position
                    scrollPosition = scrollViewScope.scrollPosition;

                    // Changes the shared label style, so other labels drawn with this skin get
                    // 24-point text too.
                    GUI.skin.GetStyle("label").fontSize = 24;
                    GUILayout.Label(logStack);
                    
                    // The Clear button only appears when there is log text.
                    if (!string.IsNullOrEmpty(logStack) && GUILayout.Button("Clear", GUILayout.Width(100)))
                    {
                        logStack = "";
                    }
                    
                }
            }
        }
    }
