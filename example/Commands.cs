// The example's commands, one a line, as typed at the console; the tests drive the game with them
// too. Every line printed goes through Host.Print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Turns console lines into simulated input for the running game and reports what it shows. Run
    /// splits a line into a command word and one argument, drives Host with a tap, click, swipe,
    /// back key or pause, and then steps a frame or two so the game reacts before the next line.
    /// Screen walks the home and battle roots for visible texts, images, clickable elements and
    /// playing sounds. During battle it adds the hero's pose and the upcoming landing slots, read
    /// from private BattleController fields. OnScreen, shared by click and Screen, treats UI
    /// shifted a canvas width aside as hidden.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Recomputed on each use from the current screen size in pixels.
        /// </summary>
        static Vector3 Center => new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);

        // Runs one command; false once the command is `quit`.
        public static bool Run(string line)
        {
            // Splitting into at most two parts keeps everything after the first space as the
            // argument, so "click Play Button" searches for "Play Button". A blank line gives no
            // words and takes the empty case.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words.Length > 0 ? words[0] : "")
            {
                case "":
                    break;
                // The number is parsed in invariant culture, so 1.5 works and 1,5 does not. A wait
                // with a bad or missing number fails this guard and is reported as unknown by the
                // default case.
                case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                    Host.Run(seconds);
                    break;
                case "tap":
                    Host.Tap(Center);
                    // Two frames let the input's handlers, and what they start, run before the
                    // next command or a screen report.
                    Frames(2);
                    break;
                case "click":
                    // GameObject.Find only returns active objects. A click is also refused when
                    // the target sits inside UI moved aside, the way hidden panels are placed.
                    GameObject target = GameObject.Find(arg);
                    if (target == null || !OnScreen(target.transform))
                    {
                        Host.Print("[example] nothing named " + arg + " is on screen");
                        break;
                    }
                    Host.Click(target);
                    Frames(2);
                    break;
                case "swipe" when arg == "left" || arg == "right":
                    // The swipe spans half the screen width through the centre. For left on a
                    // 1080-pixel screen, d.x is -270, so it runs from x 810 to 270; right runs the
                    // other way.
                    Vector3 d = new Vector3((arg == "left" ? -0.25f : 0.25f) * UnityEngine.Screen.width, 0, 0);
                    Host.Swipe(Center - d, Center + d);
                    Frames(2);
                    break;
                case "back":
                    // Escape is the key Unity reports for the Android back button.
                    Host.PressKey(KeyCode.Escape);
                    Frames(1);
                    break;
                case "pause":
                case "resume":
                    // No frame is stepped, so the game sees the pause on the next command that
                    // advances time.
                    Host.ApplicationPause(words[0] == "pause");
                    break;
                case "screen":
                    Screen().ForEach(Host.Print);
                    break;
                case "quit":
                    return false;
                default:
                    Host.Print("[example] unknown command: " + line.Trim() + " (wait SECONDS, tap, click NAME, swipe left|right, back, pause, resume, screen, quit)");
                    break;
            }
            return true;
        }

        static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Host.Frame();
            }
        }

        // What is on screen: the active texts with their strings, the localized images, the buttons
        // that take a click, and the sounds playing. UI moved a canvas width or more aside is off it.
        public static List<string> Screen()
        {
            // Texts and images are listed per root as found. Buttons and sounds from both roots
            // are gathered and printed once at the end, with button names not repeated.
            List<string> lines = new List<string>(), buttons = new List<string>(), sounds = new List<string>();
            foreach (string name in new[] { "HomeRoot", "BattleController" })
            {
                GameObject root = GameObject.Find(name);
                // The root is missing when its scene is not loaded, so the home screen lists only
                // home lines.
                if (root == null)
                {
                    continue;
                }
                lines.Add("[screen] " + (name == "HomeRoot" ? "home" : "battle"));
                foreach (Graphic g in root.GetComponentsInChildren<Graphic>())
                {
                    // A Text shows its string and an Image its sprite's name. Other graphics, and
                    // Images without a sprite such as the builders' plain panels, show nothing and
                    // are left out.
                    string shown = g is Text t ? t.text : (g as Image)?.sprite?.name;
                    if (g.enabled && !string.IsNullOrEmpty(shown) && OnScreen(g.transform))
                    {
                        lines.Add("[screen] " + g.name + ": " + shown);
                    }
                }
                foreach (IPointerClickHandler h in root.GetComponentsInChildren<IPointerClickHandler>())
                {
                    Behaviour b = (Behaviour)h;
                    if (b.enabled && OnScreen(b.transform) && !buttons.Contains(b.name))
                    {
                        buttons.Add(b.name);
                    }
                }
                // Without includeInactive, GetComponentsInChildren skips sources on inactive
                // objects.
                foreach (AudioSource a in root.GetComponentsInChildren<AudioSource>())
                {
                    if (a.isPlaying)
                    {
                        sounds.Add(a.name);
                    }
                }
            }
            BattleController battle = BattleController.Instance;
            if (battle != null && (battle.GetState() == BattleController.State.PLAYING || battle.GetState() == BattleController.State.IDLE))
            {
                lines.Add("[screen] hero " + battle.hero.gameObject.GetComponentsInChildren<Character>()[0].ID + (battle.hero.IsVertical() ? " standing" : " lying") + ", next landings (solid slots):" + Landings(battle));
            }
            lines.Add("[screen] buttons: " + string.Join(", ", buttons));
            lines.Add("[screen] sounds: " + string.Join(", ", sounds));
            return lines;
        }

        // The rows the hero lands on next (it lands on every other row): standing needs slot 3,
        // lying slot 1 or 2.
        static string Landings(BattleController battle)
        {
            // Reads the private fields enemies and targetRowIndex by reflection, so renaming
            // either in BattleController makes GetField return null and this call throw.
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
            List<EnemyRow> rows = (List<EnemyRow>)typeof(BattleController).GetField("enemies", Private).GetValue(battle);
            int target = (int)typeof(BattleController).GetField("targetRowIndex", Private).GetValue(battle);
            string landings = "";
            // Starts at the target row, takes every other row, and reads at most four rows,
            // stopping at the list's end: target 5 with 10 rows reads rows 5, 7 and 9.
            for (int i = target; i < target + 8 && i < rows.Count; i += 2)
            {
                string slots = "";
                for (int slot = 1; slot <= 3; slot++)
                {
                    slots += rows[i].IsSolid(slot) ? slot.ToString() : "";
                }
                // Each row shows its solid slots, like "12" for slots 1 and 2 or "3", and "-" when
                // none is solid.
                landings += " " + (slots == "" ? "-" : slots);
            }
            return landings;
        }

        static bool OnScreen(Transform t)
        {
            // Walks up through every parent. Any RectTransform whose x offset is at least
            // Scenes.Width from its anchor, like a panel at 1080 or -1080, hides the whole branch.
            // Vertical offsets are not checked.
            for (; t != null; t = t.parent)
            {
                if (t is RectTransform r && Mathf.Abs(r.anchoredPosition.x) >= Scenes.Width)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
