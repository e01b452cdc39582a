// Stand-in for the Unity player: the frame loop (a fixed frame time of 1/60 s, kept no faster
// than the wall clock) and a text console in place of the screen. Commands, one a line:
// click PATH, type PATH TEXT, toggle PATH, set PATH VALUE, key KEYCODE, mouseup, enter PATH,
// exit PATH, send PATH Component.Method [ARG], wait SECONDS, show [PATH], quit.
// PATH is the '/'-path of names from a root object; "name#2" is the third sibling of that name;
// a PATH holding spaces is written in double quotes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Run reads input lines on a background thread and, while no line is waiting, advances one
    /// Frame at a time, paced against the wall clock. Execute splits a command into verb and
    /// argument and resolves a path through FindPath. It then drives a UI component or a method
    /// found by reflection, and afterwards runs one frame, except for show, wait and quit. Script
    /// calls go through Handle or Invoke, so an exception is logged and the loop goes on.
    /// </summary>
    public static class Player
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static readonly List<string> errors = new List<string>();
        internal static bool quitRequested;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly object outputLock = new object();
        static TimeSpan wallStart;

        /// <summary>Where `show`, OpenURL and command reports go.</summary>
        public static TextWriter Out { get; set; } = Console.Out;

        /// <summary>Where Debug.Log goes.</summary>
        public static TextWriter Log { get; set; } = Console.Error;

        /// <summary>Errors and exceptions logged since the last Reset.</summary>
        public static IReadOnlyList<string> Errors { get { return errors; } }

        public static bool QuitRequested { get { return quitRequested; } }

        /// <summary>Destroys every object and starts time, input and PlayerPrefs afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject root in GameObject.roots.ToList())
            {
                Object.DestroyNow(root);
            }
            behaviours.Clear();
            pendingDestroy.Clear();
            errors.Clear();
            quitRequested = false;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Input.Clear();
            EventSystem.current = null;
            PlayerPrefs.Reload();
            wallStart = clock.Elapsed;
        }

        internal static void Register(MonoBehaviour b)
        {
            behaviours.Add(b);
        }

        internal static void ScheduleDestroy(Object obj, float when)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, when));
        }

        internal static void Print(string line)
        {
            lock (outputLock)
            {
                Out.WriteLine(line);
                Out.Flush();
            }
        }

        internal static void LogLine(string kind, object message)
        {
            lock (outputLock)
            {
                Log.WriteLine("[" + kind + "] " + message);
            }
        }

        internal static void Call(MonoBehaviour b, string method)
        {
            MethodInfo m = Find(b.GetType(), method);
            if (m != null)
            {
                // Only a parameterless method is found, and its return value is dropped, so an
                // IEnumerator Start only creates an iterator and runs none of its body. Unity
                // starts such a Start as a coroutine.
                Invoke(b, m, null);
            }
        }

        /// <summary>A script's exception is logged and the player goes on, as the engine does.</summary>
        internal static void Handle(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo Find(Type type, string method)
        {
            string key = type.FullName + ":" + method;
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>One frame: Start, Update, coroutines, end-of-frame coroutines, then what was destroyed.</summary>
        public static void Frame()
        {
            TimeSpan due = wallStart + TimeSpan.FromSeconds((Time.frameCount + 1) * (double)FrameTime);
            TimeSpan now = clock.Elapsed;
            if (due > now)
            {
                Thread.Sleep(due - now);
            }
            Time.frameCount++;
            // deltaTime is always 1/60 s and Time.time is frameCount times that, however long the
            // frame really took, whereas Unity measures both from the real clock.
            Time.deltaTime = FrameTime;
            Time.time = Time.frameCount * FrameTime;
            behaviours.RemoveAll(b => b.destroyed);
            List<MonoBehaviour> live = behaviours.Where(b => b.isActiveAndEnabled && b.awoken).ToList();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in live)
            {
                if (b.isActiveAndEnabled)
                {
                    Call(b, "Update");
                }
            }
            // This loop calls only Start and Update on scripts, never LateUpdate or FixedUpdate,
            // which Unity calls every frame.
            RunCoroutines(false);
            RunCoroutines(true);
            foreach (KeyValuePair<Object, float> pending in pendingDestroy.ToList())
            {
                if (pending.Value <= Time.time + 0.0001f)
                {
                    pendingDestroy.Remove(pending);
                    Object.DestroyNow(pending.Key);
                }
            }
            Input.Clear();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                foreach (Coroutine c in b.coroutines.ToList())
                {
                    if (c.Ready(endOfFrame))
                    {
                        c.Step();
                    }
                }
            }
        }

        public static void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !quitRequested; i++)
            {
                Frame();
            }
        }

        /// <summary>Reads commands until `quit`, Application.Quit or the end of input; frames run while no command waits.</summary>
        public static void Run(TextReader input)
        {
            Queue<string> lines = new Queue<string>();
            bool ended = false;
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    lock (lines)
                    {
                        lines.Enqueue(line);
                    }
                }
                lock (lines)
                {
                    ended = true;
                }
            }) { IsBackground = true };
            reader.Start();
            while (!quitRequested)
            {
                string command = null;
                bool finished;
                lock (lines)
                {
                    if (lines.Count > 0)
                    {
                        command = lines.Dequeue();
                    }
                    finished = ended && lines.Count == 0;
                }
                if (command != null)
                {
                    string output = Execute(command);
                    if (output.Length > 0)
                    {
                        Print(output.TrimEnd('\n'));
                    }
                }
                else if (finished)
                {
                    break;
                }
                else
                {
                    Frame();
                }
            }
        }

        /// <summary>Runs one command and returns what it prints.</summary>
        public static string Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return string.Empty;
            }
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            try
            {
                switch (verb)
                {
                    case "show":
                        return Show(rest.Trim('"'));
                    case "wait":
                        Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                        return string.Empty;
                    case "quit":
                        Application.Quit();
                        return string.Empty;
                    case "mouseup":
                        Input.mouseUp = true;
                        break;
                    case "key":
                        Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                        break;
                    case "click":
                        Click(Resolve(rest.Trim('"')));
                        break;
                    case "toggle":
                        Toggle(Resolve(rest.Trim('"')));
                        break;
                    case "enter":
                    case "exit":
                        Hover(Resolve(rest.Trim('"')), verb == "enter");
                        break;
                    case "type":
                        {
                            string path = SplitPath(rest, out string text);
                            TypeText(Resolve(path), text);
                            break;
                        }
                    case "set":
                        {
                            string path = SplitPath(rest, out string value);
                            Set(Resolve(path), float.Parse(value, CultureInfo.InvariantCulture));
                            break;
                        }
                    case "send":
                        {
                            string path = SplitPath(rest, out string call);
                            Send(Resolve(path), call);
                            break;
                        }
                    default:
                        return "unknown command: " + verb + "\n";
                }
            }
            catch (CommandException e)
            {
                return e.Message + "\n";
            }
            catch (FormatException)
            {
                return "bad value: " + line + "\n";
            }
            catch (ArgumentException)
            {
                return "bad value: " + line + "\n";
            }
            Frame();
            return string.Empty;
        }

        class CommandException : Exception
        {
            public CommandException(string message) : base(message) { }
        }

        static string SplitPath(string rest, out string argument)
        {
            string path;
            if (rest.StartsWith("\""))
            {
                int close = rest.IndexOf('"', 1);
                path = rest.Substring(1, close - 1);
                argument = rest.Substring(close + 1).TrimStart();
            }
            else
            {
                int space = rest.IndexOf(' ');
                path = space < 0 ? rest : rest.Substring(0, space);
                argument = space < 0 ? string.Empty : rest.Substring(space + 1);
            }
            return path;
        }

        /// <summary>The object at a '/'-path of names from a root object, or null.</summary>
        public static GameObject FindPath(string path)
        {
            IEnumerable<Transform> level = GameObject.roots.Select(g => g.transform).ToList();
            Transform current = null;
            foreach (string part in path.Split('/'))
            {
                string name = part;
                int index = 0;
                int hash = part.LastIndexOf('#');
                if (hash > 0 && int.TryParse(part.Substring(hash + 1), out index))
                {
                    name = part.Substring(0, hash);
                }
                current = level.Where(t => t.name == name).Skip(index).FirstOrDefault();
                if (current == null)
                {
                    return null;
                }
                level = current.children;
            }
            return current?.Owner;
        }

        static GameObject Resolve(string path)
        {
            GameObject go = FindPath(path);
            if (go == null)
            {
                throw new CommandException("unknown path: " + path);
            }
            if (!go.activeInHierarchy)
            {
                throw new CommandException("not shown: " + path);
            }
            return go;
        }

        static PointerEventData Pointer(GameObject target)
        {
            Vector3 at = target.transform.position;
            return new PointerEventData(EventSystem.current) { position = at };
        }

        static void Click(GameObject target)
        {
            PointerEventData data = Pointer(target);
            GameObject down = EventSystem.GetEventHandler<IPointerDownHandler>(target);
            GameObject click = EventSystem.GetEventHandler<IPointerClickHandler>(target);
            if (down == null && click == null)
            {
                throw new CommandException("nothing to click: " + target.name);
            }
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(EventSystem.GetEventHandler<ISelectHandler>(target));
            }
            Execute<IPointerDownHandler>(down, h => h.OnPointerDown(data));
            Execute<IPointerUpHandler>(down, h => h.OnPointerUp(data));
            Execute<IPointerClickHandler>(click, h => h.OnPointerClick(data));
        }

        static void Execute<T>(GameObject target, Action<T> action)
        {
            if (target != null && target.activeInHierarchy)
            {
                foreach (T handler in target.GetComponents<T>())
                {
                    if (!(handler is Behaviour b) || b.isActiveAndEnabled)
                    {
                        Handle(() => action(handler));
                    }
                }
            }
        }

        static void Hover(GameObject target, bool enter)
        {
            PointerEventData data = Pointer(target);
            if (enter)
            {
                Execute<IPointerEnterHandler>(EventSystem.GetEventHandler<IPointerEnterHandler>(target), h => h.OnPointerEnter(data));
            }
            else
            {
                Execute<IPointerExitHandler>(EventSystem.GetEventHandler<IPointerExitHandler>(target), h => h.OnPointerExit(data));
            }
        }

        static void Toggle(GameObject target)
        {
            UI.Toggle toggle = target.components.OfType<UI.Toggle>().FirstOrDefault() ?? throw new CommandException("no toggle: " + target.name);
            toggle.OnPointerClick(Pointer(target));
        }

        static void TypeText(GameObject target, string text)
        {
            InputField field = target.components.OfType<InputField>().FirstOrDefault() ?? throw new CommandException("no input field: " + target.name);
            if (!field.IsInteractable())
            {
                throw new CommandException("not interactable: " + target.name);
            }
            field.Select();
            field.text = text;
            if (TouchScreenKeyboard.current != null)
            {
                TouchScreenKeyboard.current.text = text;
            }
            field.onEndEdit.Invoke(field.text);
        }

        static void Set(GameObject target, float value)
        {
            Scrollbar bar = target.components.OfType<Scrollbar>().FirstOrDefault() ?? throw new CommandException("nothing to set: " + target.name);
            bar.value = value;
        }

        static void Send(GameObject target, string call)
        {
            int space = call.IndexOf(' ');
            string name = space < 0 ? call : call.Substring(0, space);
            string argument = space < 0 ? null : call.Substring(space + 1);
            int dot = name.LastIndexOf('.');
            if (dot <= 0)
            {
                throw new CommandException("send needs Component.Method: " + call);
            }
            string typeName = name.Substring(0, dot), methodName = name.Substring(dot + 1);
            Component component = target.components.FirstOrDefault(c => c.GetType().Name == typeName || c.GetType().FullName == typeName)
                ?? throw new CommandException("no component " + typeName + " on " + target.name);
            MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (argument == null ? 0 : 1))
                ?? throw new CommandException("no method " + methodName + " on " + typeName);
            object[] args = argument == null ? null : new[] { Convert(argument, method.GetParameters()[0].ParameterType) };
            Invoke(component, method, args);
        }

        static object Convert(string value, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, value, true);
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>The shown objects under PATH (all roots when empty), indented, with their texts and states.</summary>
        public static string Show(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (string.IsNullOrEmpty(path))
            {
                foreach (GameObject root in GameObject.roots.ToList())
                {
                    Describe(root, root.name, 0, sb);
                }
            }
            else
            {
                GameObject go = FindPath(path);
                if (go == null)
                {
                    return "unknown path: " + path + "\n";
                }
                Describe(go, go.name, 0, sb);
            }
            return sb.ToString();
        }

        static void Describe(GameObject go, string label, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            sb.Append(' ', depth * 2).Append(label);
            foreach (Component c in go.components)
            {
                if (c is Behaviour b && !b.enabled)
                {
                    continue;
                }
                switch (c)
                {
                    case Text t:
                        sb.Append(" \"").Append(t.text.Replace("\n", "\\n")).Append('"');
                        break;
                    case InputField f:
                        sb.Append(" [input \"").Append(f.text).Append("\"").Append(f.interactable ? "" : " disabled").Append(']');
                        break;
                    case UI.Toggle t:
                        sb.Append(" [toggle ").Append(t.isOn ? "on" : "off").Append(t.interactable ? "" : " disabled").Append(']');
                        break;
                    case Scrollbar s:
                        sb.Append(" [value ").Append(s.value.ToString(CultureInfo.InvariantCulture)).Append(']');
                        break;
                    case Button btn:
                        sb.Append(btn.interactable ? " [button]" : " [button disabled]");
                        break;
                    case Image i when i.sprite != null:
                        sb.Append(" [image ").Append(i.sprite.name).Append(']');
                        break;
                }
            }
            sb.Append('\n');
            Dictionary<string, int> seen = new Dictionary<string, int>();
            foreach (Transform child in go.transform.children.ToList())
            {
                seen.TryGetValue(child.name, out int n);
                seen[child.name] = n + 1;
                Describe(child.Owner, n == 0 ? child.name : child.name + "#" + n, depth + 1, sb);
            }
        }
    }
}
