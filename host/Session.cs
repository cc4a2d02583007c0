/*
 * Runs the registered scenes from text commands, one line at a time. The constructor picks the
 * scene set from the arguments, loads scene 0, runs one frame and prints the scene name. Execute
 * turns each line into input changes, control events run through Engine.Run, and frames stepped
 * through Engine.Frame, then reports a scene change or an open file browser. Targets are looked up
 * by name, path or visible label among Engine.SceneObjects, and a failed lookup prints a message
 * instead of throwing. The show and tree actions print objects through Describe.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GracesGames.SimpleFileBrowser.Scripts;
using Talteto;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The engine's part: loads the build's first scene, turns each typed action into input or a
    /// control's event, runs the frames, and prints what the screen would show.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Action messages and object descriptions are written here, and so are the engine's own
        /// output lines.
        /// </summary>
        private readonly TextWriter output;

        public Session(string[] args, TextWriter output)
        {
            this.output = output;
            // With the invariant culture, floats print and parse with a dot whatever the machine's
            // settings are.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Engine.Reset();
            Engine.Output = line => output.WriteLine(line);
            // A fixed seed of 1 makes random values repeat between runs of the same actions.
            UnityEngine.Random.InitState(1);
            // --import counts only when another argument follows it. A trailing "--import" falls
            // through to the --web check, and --import with a path wins over --web.
            int import = Array.IndexOf(args, "--import");
            if (import >= 0 && import + 1 < args.Length)
            {
                Scenes.RegisterImport(args[import + 1]);
            }
            else if (args.Contains("--web"))
            {
                Scenes.RegisterWeb();
            }
            else
            {
                Scenes.RegisterStandard();
            }
            // Scene 0 of whichever set was registered. One frame runs before the scene name is
            // printed.
            Engine.LoadScene(0);
            Engine.Frame();
            output.WriteLine("Scene " + SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Returns null both when the scene has no FileDialogManager and when it has one that is
        /// not open.
        /// </summary>
        private FileDialogManager OpenFileBrowser => UnityEngine.Object.FindObjectOfType<FileDialogManager>() is FileDialogManager f && f.IsOpen ? f : null;

        /// <summary>Runs one action line; while a file browser is open, the line is the chosen path.</summary>
        public void Execute(string line)
        {
            line = line.Trim();
            // The browser check comes before the blank and comment check. While the browser is
            // open, even an empty line or one starting with # is handed over, trimmed, as the
            // chosen path.
            FileDialogManager browser = OpenFileBrowser;
            if (browser != null)
            {
                Engine.Run(() => browser.SelectFile(line));
                Engine.Frame();
                return;
            }
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return;
            }
            // For example, "drag Node A 10 -5" gives the verb drag, the words array and the rest
            // "Node A 10 -5". A line of only spaces never gets here, because it was trimmed to
            // empty above.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string verb = words[0];
            string rest = line.Substring(verb.Length).Trim();
            // Counting scene loads before and after the action means that any action which loads a
            // scene gets one extra frame and prints the new scene's name.
            int loads = Engine.SceneLoads;
            try
            {
                Perform(verb, words, rest);
            }
            catch (FormatException)
            {
                output.WriteLine("Can't read the action: " + line);
            }
            catch (IndexOutOfRangeException)
            {
                output.WriteLine("Can't read the action: " + line);
            }
            if (Engine.SceneLoads != loads)
            {
                Engine.Frame();
                output.WriteLine("Scene " + SceneManager.GetActiveScene().name);
            }
            // This message is printed after every action that leaves a browser open, because the
            // next line will then be taken as the path.
            if (OpenFileBrowser != null)
            {
                output.WriteLine("File browser open: type the file's path.");
            }
        }

        private void Perform(string verb, string[] words, string rest)
        {
            switch (verb)
            {
                case "wait":
                    // Seconds are turned into frames at 60 per second.
                    Frames(Seconds(words[1]));
                    break;
                case "click":
                    Click(rest);
                    break;
                case "double":
                    if (Find(rest, "3D object", HasCollider) is GameObject node)
                    {
                        Press(node);
                        Press(node);
                    }
                    break;
                case "drag":
                    // The last two words are the horizontal and vertical movement, and everything
                    // before them names the target.
                    Drag(Without(rest, 2), Number(words[^2]), Number(words[^1]));
                    break;
                case "toggle":
                    // The word "on" sets the toggle true, and any other last word sets it false.
                    Control<Toggle>(Without(rest, 1), "toggle", t => t.isOn = words[^1] == "on");
                    break;
                case "slide":
                    Control<Slider>(Without(rest, 1), "slider", s => s.value = Number(words[^1]));
                    break;
                case "choose":
                    // Only the second word names the target. The remaining words, joined by single
                    // spaces, are the option text or the field's text.
                    Control<TMP_Dropdown>(words[1], "dropdown", d => Choose(d, string.Join(" ", words.Skip(2))));
                    break;
                case "type":
                    Control<TMP_InputField>(words[1], "input field", f => f.text = string.Join(" ", words.Skip(2)));
                    break;
                case "color":
                    // The last three words are red, green and blue. The target is any object with
                    // a ColorPicker at or under it, so the picker controller's own name works.
                    if (Find(Without(rest, 3), "colour picker", go => go.GetComponentInChildren<ColorPicker>() != null) is GameObject pickerObject)
                    {
                        ColorPicker picker = pickerObject.GetComponentInChildren<ColorPicker>();
                        Engine.Run(() => picker.CurrentColor = new Color(Number(words[^3]), Number(words[^2]), Number(words[^1])));
                        Engine.Frame();
                    }
                    break;
                case "key":
                    // The key name is matched ignoring case. The key is held for the given
                    // seconds, or one frame by default, then released with one more frame.
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                    Input.SetKey(key, true);
                    Frames(words.Length > 2 ? Seconds(words[2]) : 1);
                    Input.SetKey(key, false);
                    Engine.Frame();
                    break;
                case "mouse":
                    Input.SetMouseButton(int.Parse(words[1]), words[2] == "down");
                    Engine.Frame();
                    break;
                case "move":
                    // The total movement is split evenly: "move 60 30 0.5" gives 30 frames of 2
                    // and 1 each.
                    int frames = words.Length > 3 ? Seconds(words[3]) : 1;
                    for (int i = 0; i < frames; i++)
                    {
                        Input.MoveMouse(Number(words[1]) / frames, Number(words[2]) / frames);
                        Engine.Frame();
                    }
                    break;
                case "scroll":
                    Input.Scroll(Number(words[1]));
                    Engine.Frame();
                    break;
                case "aim":
                    Aim(rest);
                    break;
                case "gui":
                    Engine.PressGui(rest);
                    Engine.Frame();
                    break;
                case "show":
                    if (FindAny(rest) is GameObject shown)
                    {
                        output.Write(Describe(shown));
                    }
                    break;
                case "tree":
                    if (rest.Length == 0)
                    {
                        // With no target, every root object in the scene is printed with its whole
                        // subtree.
                        Engine.SceneObjects.Where(o => o.transform.parent == null).ToList().ForEach(Tree);
                    }
                    else if (FindAny(rest) is GameObject top)
                    {
                        Tree(top);
                    }
                    break;
                default:
                    output.WriteLine("Unknown action: " + verb);
                    break;
            }
        }

        // Actions

        private void Click(string target)
        {
            // Candidates are objects with a Button or a collider. An object without a Button gets
            // a mouse press instead of a click event.
            GameObject go = Find(target, "button or 3D object", o => o.GetComponent<Button>() != null || HasCollider(o));
            if (go == null)
            {
                return;
            }
            Button button = go.GetComponent<Button>();
            if (button == null)
            {
                Press(go);
                return;
            }
            if (!button.interactable)
            {
                output.WriteLine("'" + target + "' is not interactable.");
                return;
            }
            // The click event runs inside Engine.Run, followed by one frame.
            Engine.Run(button.onClick.Invoke);
            Engine.Frame();
        }

        /// <summary>A mouse press and release on a 3D object, one frame each.</summary>
        private void Press(GameObject go)
        {
            // Each press takes two frames, so the double action spends four frames on the same
            // object.
            PointAt(go);
            Input.SetMouseButton(0, true);
            Engine.Frame();
            Input.SetMouseButton(0, false);
            Engine.Frame();
        }

        private void Drag(string target, float dx, float dy)
        {
            if (Find(target, "3D object", HasCollider) is GameObject go)
            {
                PointAt(go);
                Input.SetMouseButton(0, true);
                Engine.Frame();
                Input.MoveMouse(dx, dy);
                Engine.Frame();
                Input.SetMouseButton(0, false);
                Engine.Frame();
            }
        }

        private static void PointAt(GameObject go)
        {
            // The mouse position is set only when a main camera exists, but the pointed object is
            // recorded either way.
            if (Camera.main != null)
            {
                Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
            }
            Engine.PointedObject = go;
        }

        private void Aim(string target)
        {
            ReticlePoser reticle = UnityEngine.Object.FindObjectOfType<ReticlePoser>();
            if (reticle == null)
            {
                output.WriteLine("No VR controller in this scene.");
                return;
            }
            if (target == "none")
            {
                // "none" turns the reticle to face along negative z. Otherwise it faces from its
                // own position toward the object, and a missing target runs no frame.
                reticle.transform.rotation = Quaternion.LookRotation(Vector3.back);
            }
            else if (Find(target, "3D object", HasCollider) is GameObject go)
            {
                reticle.transform.rotation = Quaternion.LookRotation(go.transform.position - reticle.transform.position);
            }
            else
            {
                return;
            }
            Engine.Frame();
        }

        private void Choose(TMP_Dropdown dropdown, string option)
        {
            // Finds the first option whose text matches exactly. Because this runs inside
            // Control's Engine.Run, setting value happens in the engine's context.
            int index = dropdown.options.FindIndex(o => o.text == option);
            if (index < 0)
            {
                output.WriteLine("'" + dropdown.name + "' has no option '" + option + "'.");
                return;
            }
            dropdown.value = index;
        }

        private void Control<T>(string target, string kind, Action<T> act) where T : Component
        {
            if (Find(target, kind, o => o.GetComponent<T>() != null) is GameObject go)
            {
                T control = go.GetComponent<T>();
                // The change runs inside Engine.Run, followed by one frame.
                Engine.Run(() => act(control));
                Engine.Frame();
            }
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Frame();
            }
        }

        /// <summary>
        /// Converts seconds to frames at 60 per second, with at least one: "0.5" gives 30, and both
        /// "0.001" and "0" give 1.
        /// </summary>
        private static int Seconds(string text) => Math.Max(1, (int)Math.Round(Number(text) * 60));
        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
        private static bool HasCollider(GameObject go) => go.GetComponent<Collider>() != null;

        /// <summary>
        /// Drops the last n words: Without("Node A 10 -5", 2) gives "Node A". With fewer words than
        /// n, Take gets a negative count and the result is empty.
        /// </summary>
        private static string Without(string rest, int lastWords)
        {
            string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return string.Join(" ", words.Take(words.Length - lastWords));
        }

        // Targets

        /// <summary>The first active object named so (or at that path), else showing that label, that carries what is needed.</summary>
        private GameObject Find(string target, string kind, Func<GameObject, bool> carries)
        {
            // A name or path match anywhere among the candidates wins over a label match. The
            // label test compares the text of the first TMP_Text on the object or its children.
            List<GameObject> active = Engine.SceneObjects.Where(o => o.activeInHierarchy && carries(o)).ToList();
            GameObject found = active.FirstOrDefault(o => o.MatchesPath(target))
                ?? active.FirstOrDefault(o => o.GetComponentInChildren<TMP_Text>() is TMP_Text label && label.text == target);
            if (found == null)
            {
                output.WriteLine("No active " + kind + " '" + target + "'.");
            }
            return found;
        }

        /// <summary>For show and tree: an active object first, else an inactive one.</summary>
        private GameObject FindAny(string target)
        {
            List<GameObject> all = Engine.SceneObjects.ToList();
            // Lookup order: an active object by name or path, then an inactive one by name or
            // path, then an active object by label text. Inactive objects are never matched by
            // label.
            GameObject found = all.FirstOrDefault(o => o.activeInHierarchy && o.MatchesPath(target))
                ?? all.FirstOrDefault(o => o.MatchesPath(target))
                ?? all.FirstOrDefault(o => o.activeInHierarchy && o.GetComponentInChildren<TMP_Text>() is TMP_Text label && label.text == target);
            if (found == null)
            {
                output.WriteLine("No object '" + target + "'.");
            }
            return found;
        }

        // Printing

        private void Tree(GameObject go)
        {
            // Printed in pre-order: each object comes before its children, and children follow
            // transform order.
            output.Write(Describe(go));
            foreach (Transform child in go.transform)
            {
                Tree(child.gameObject);
            }
        }

        public static string PathOf(GameObject go)
        {
            // Builds the path from the root down, for example "Canvas/Menu/LoadPanelBtn".
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }

        /// <summary>The object's path, active flag, transform and each component's state.</summary>
        public static string Describe(GameObject go)
        {
            StringBuilder text = new StringBuilder();
            Transform t = go.transform;
            // "(self off)" marks an object whose own active flag is off, as opposed to one that is
            // inactive only because of a parent. The tag is printed only when it is not
            // "Untagged".
            text.AppendLine(PathOf(go) + " active=" + go.activeInHierarchy + (go.activeSelf ? "" : " (self off)") +
                " position=" + t.position + " rotation=" + t.eulerAngles + " scale=" + t.localScale +
                (go.tag != "Untagged" ? " tag=" + go.tag : ""));
            foreach (Component c in go.GetComponents<Component>())
            {
                string line = DescribeComponent(c);
                if (line != null)
                {
                    text.AppendLine("  " + line);
                }
                // MonoBehaviours also list their GUI items from the engine, one per line, indented
                // four spaces.
                if (c is MonoBehaviour b)
                {
                    foreach (string item in Engine.GuiContent(b))
                    {
                        text.AppendLine("    gui " + Escape(item));
                    }
                }
            }
            return text.ToString();
        }

        private static string DescribeComponent(Component c)
        {
            // Cases are tried from top to bottom, and the first match describes the component.
            // RectTransform comes before Transform and LineRenderer before Renderer so that those
            // types get their detailed lines.
            switch (c)
            {
                case RectTransform rect:
                    // A zero sizeDelta returns null, so no line is printed for that RectTransform.
                    return rect.sizeDelta.x != 0 || rect.sizeDelta.y != 0 ? "RectTransform sizeDelta=" + rect.sizeDelta : null;
                case Transform _:
                    return null;
                case TMP_Text label:
                    return c.GetType().Name + " text=\"" + Escape(label.text) + "\" color=" + label.color + " fontSize=" + label.fontSize;
                case Image image:
                    return "Image color=" + image.color + (image.sprite != null ? " sprite=" + image.sprite.name : "");
                case Button button:
                    return "Button interactable=" + button.interactable + " normalColor=" + button.colors.normalColor + " pressedColor=" + button.colors.pressedColor;
                case Toggle toggle:
                    return "Toggle isOn=" + toggle.isOn + " interactable=" + toggle.interactable;
                case Slider slider:
                    return "Slider value=" + slider.value + " range=[" + slider.minValue + ", " + slider.maxValue + "]";
                case TMP_Dropdown dropdown:
                    return "TMP_Dropdown value=" + dropdown.value + " options=[" + string.Join(", ", dropdown.options.Select(o => o.text)) + "]";
                case TMP_InputField field:
                    return "TMP_InputField text=\"" + Escape(field.text) + "\"";
                case LineRenderer line:
                    return "LineRenderer from=" + line.GetPosition(0) + " to=" + line.GetPosition(1) + " startColor=" + line.startColor + " endColor=" + line.endColor + " width=" + line.startWidth;
                case Renderer renderer:
                    return c.GetType().Name + DescribeMaterial(renderer.sharedMaterial);
                case Camera camera:
                    return "Camera enabled=" + camera.enabled;
                case Collider _:
                    return c.GetType().Name;
                case ColorPicker picker:
                    return "ColorPicker CurrentColor=" + picker.CurrentColor;
                case GradientSkyCamera sky:
                    // Only the even-indexed mesh colours are listed.
                    return "GradientSkyCamera enabled=" + sky.enabled + (sky.mesh != null ? " mesh colors=[" + string.Join(", ", sky.mesh.colors.Where((_, i) => i % 2 == 0)) + "]" : "");
                case Behaviour behaviour:
                    return c.GetType().Name + (behaviour.enabled ? "" : " (disabled)") + PublicValues(c);
                default:
                    return c.GetType().Name;
            }
        }

        private static string DescribeMaterial(Material material)
        {
            if (material == null)
            {
                return "";
            }
            // Prints the material's name, then each colour property as key=value.
            return " material=" + material.name + string.Concat(material.colorProperties.Select(p => " " + p.Key + "=" + p.Value));
        }

        /// <summary>The script's public values of simple types, as an inspector shows them.</summary>
        private static string PublicValues(Component c)
        {
            // Scripts whose type is defined in Engine's assembly print no fields.
            if (c.GetType().Assembly == typeof(Engine).Assembly)
            {
                return "";
            }
            StringBuilder text = new StringBuilder();
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                object value = f.GetValue(c);
                // Only public fields of bool, int, float, string, enum or Color values are
                // printed; references and lists are left out.
                if (value is bool || value is int || value is float || value is string || value is Enum || value is Color)
                {
                    text.Append(" " + f.Name + "=" + Escape(Convert.ToString(value, CultureInfo.InvariantCulture)));
                }
            }
            return text.ToString();
        }

        private static string Escape(string text)
        {
            // Null becomes empty. Newlines and tabs are escaped so that each printed item stays on
            // one line.
            return (text ?? "").Replace("\n", "\\n").Replace("\t", "\\t");
        }
    }
}
