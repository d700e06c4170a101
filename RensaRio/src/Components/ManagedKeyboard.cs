/*
 * Tracks the keyboard between frames and turns held keys into text using per-culture character
 * tables. Update is meant to run once per frame. It moves the previous snapshot into oldState,
 * polls Keyboard.GetState, and rebuilds four reusable lists (held now, held before, just pressed,
 * just released). The properties and Is… queries read those lists or the newest snapshot.
 * KeysToString picks a table by culture name, falls back to the en-US table, and joins each key's
 * text variant chosen by the shift and alt flags. The constructor registers tables for "en-US" and
 * "de-DE", and SetCultureKeyBindings can add or replace a table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace RensaRio.Components
{
    /// <summary>
    /// The four key lists are created once and cleared and refilled by every Update, so a reference
    /// taken from a property changes its contents after the next Update.
    /// </summary>
    public class ManagedKeyboard
    {
        /// <summary>
        /// Snapshot taken by the most recent Update; IsKeyPressed and IsKeyReleased read it
        /// directly.
        /// </summary>
        private KeyboardState newState;
        /// <summary>
        /// Snapshot from the Update before the latest one. Before the first Update both fields hold
        /// the default KeyboardState, which reports no keys down, so any key held at startup counts
        /// as just pressed on the first Update.
        /// </summary>
        private KeyboardState oldState;

        /// <summary>
        /// Keys down in newState but not in oldState, i.e. keys that went down between the last two
        /// polls.
        /// </summary>
        private List<Keys> keysJustPressed;
        private List<Keys> keysPressedInNewstate;
        private List<Keys> keysPressedInOldstate;
        /// <summary>
        /// Keys down in oldState but not in newState, i.e. keys that went up between the last two
        /// polls.
        /// </summary>
        private List<Keys> keysJustReleased;
        private bool hasChanged;

        /// <summary>
        /// Holds the same table object registered under "en-US" at construction; KeysToString uses
        /// it for any culture name not found in keybinding.
        /// </summary>
        private Dictionary<Keys, KeyStrings> defaultBinding;
        /// <summary>
        /// Keyed by culture name in the form CultureInfo.Name produces, such as "de-DE"; the
        /// default string comparer makes lookups case-sensitive, so "DE-de" would fall back to the
        /// en-US table.
        /// </summary>
        private Dictionary<string, Dictionary<Keys, KeyStrings>> keybinding;

        /// <summary>
        /// Builds the US layout table, where each KeyStrings holds the General, Shift, Alt and
        /// ShiftAlt text for a key. Non-printing keys map to empty strings so they add nothing to
        /// the output. Tab yields two spaces. Numpad digits have no Shift text, so with shift set,
        /// NumPad5 produces "" rather than "5".
        /// </summary>
        private Dictionary<Keys, KeyStrings> GenerateEnBindings()
        {
            // A collection initializer calls Add for each entry, so a key listed twice would throw
            // ArgumentException when the table is built, which happens in the constructor.
            Dictionary<Keys, KeyStrings> keyBinding = new Dictionary<Keys, KeyStrings>
            {
                { Keys.A, new KeyStrings("a", "A", "", "") },
                { Keys.B, new KeyStrings("b", "B", "", "") },
                { Keys.C, new KeyStrings("c", "C", "", "") },
                { Keys.D, new KeyStrings("d", "D", "", "") },
                { Keys.E, new KeyStrings("e", "E", "", "") },
                { Keys.F, new KeyStrings("f", "F", "", "") },
                { Keys.G, new KeyStrings("g", "G", "", "") },
                { Keys.H, new KeyStrings("h", "H", "", "") },
                { Keys.I, new KeyStrings("i", "I", "", "") },
                { Keys.J, new KeyStrings("j", "J", "", "") },
                { Keys.K, new KeyStrings("k", "K", "", "") },
                { Keys.L, new KeyStrings("l", "L", "", "") },
                { Keys.M, new KeyStrings("m", "M", "", "") },
                { Keys.N, new KeyStrings("n", "N", "", "") },
                { Keys.O, new KeyStrings("o", "O", "", "") },
                { Keys.P, new KeyStrings("p", "P", "", "") },
                { Keys.Q, new KeyStrings("q", "Q", "", "") },
                { Keys.R, new KeyStrings("r", "R", "", "") },
                { Keys.S, new KeyStrings("s", "S", "", "") },
                { Keys.T, new KeyStrings("t", "T", "", "") },
                { Keys.U, new KeyStrings("u", "U", "", "") },
                { Keys.V, new KeyStrings("v", "V", "", "") },
                { Keys.W, new KeyStrings("w", "W", "", "") },
                { Keys.X, new KeyStrings("x", "X", "", "") },
                { Keys.Y, new KeyStrings("y", "Y", "", "") },
                { Keys.Z, new KeyStrings("z", "Z", "", "") },

                { Keys.Oem8, new KeyStrings("", "", "", "") },
                { Keys.OemBackslash, new KeyStrings("\\", "|", "", "") },
                { Keys.OemClear, new KeyStrings("", "", "", "") },
                { Keys.OemCloseBrackets, new KeyStrings("]", "}", "", "") },
                { Keys.OemOpenBrackets, new KeyStrings("[", "{", "", "") },
                { Keys.OemComma, new KeyStrings(",", "<", "", "") },
                { Keys.OemMinus, new KeyStrings("-", "_", "", "") },
                { Keys.OemPeriod, new KeyStrings(".", ">", "", "") },
                { Keys.OemPipe, new KeyStrings("\\", "|", "", "") },
                { Keys.OemPlus, new KeyStrings("=", "+", "", "") },
                { Keys.OemQuestion, new KeyStrings("/", "?", "", "") },
                { Keys.OemQuotes, new KeyStrings("'", "\"", "", "") },
                { Keys.OemSemicolon, new KeyStrings(";", ":", "", "") },
                { Keys.OemTilde, new KeyStrings("`", "~", "", "") },

                { Keys.NumPad0, new KeyStrings("0", "", "", "") },
                { Keys.NumPad1, new KeyStrings("1", "", "", "") },
                { Keys.NumPad2, new KeyStrings("2", "", "", "") },
                { Keys.NumPad3, new KeyStrings("3", "", "", "") },
                { Keys.NumPad4, new KeyStrings("4", "", "", "") },
                { Keys.NumPad5, new KeyStrings("5", "", "", "") },
                { Keys.NumPad6, new KeyStrings("6", "", "", "") },
                { Keys.NumPad7, new KeyStrings("7", "", "", "") },
                { Keys.NumPad8, new KeyStrings("8", "", "", "") },
                { Keys.NumPad9, new KeyStrings("9", "", "", "") },

                { Keys.D0, new KeyStrings("0", ")", "", "") },
                { Keys.D1, new KeyStrings("1", "!", "", "") },
                { Keys.D2, new KeyStrings("2", "@", "", "") },
                { Keys.D3, new KeyStrings("3", "#", "", "") },
                { Keys.D4, new KeyStrings("4", "$", "", "") },
                { Keys.D5, new KeyStrings("5", "%", "", "") },
                { Keys.D6, new KeyStrings("6", "^", "", "") },
                { Keys.D7, new KeyStrings("7", "&", "", "") },
                { Keys.D8, new KeyStrings("8", "*", "", "") },
                { Keys.D9, new KeyStrings("9", "(", "", "") },

                { Keys.Space, new KeyStrings(" ", " ", "", "") },
                { Keys.Tab, new KeyStrings("  ", "  ", "", "") },

                { Keys.Subtract, new KeyStrings("-", "", "", "") },
                { Keys.Add, new KeyStrings("+", "", "", "") },
                { Keys.Divide, new KeyStrings("/", "/", "", "") },
                { Keys.Multiply, new KeyStrings("*", "*", "", "") },
                { Keys.Decimal, new KeyStrings(".", "", "", "") },
                { Keys.Delete, new KeyStrings("", "", "", "") },

                { Keys.Apps, new KeyStrings("", "", "", "") },
                { Keys.Attn, new KeyStrings("", "", "", "") },
                { Keys.Back, new KeyStrings("", "", "", "") },

                { Keys.BrowserBack, new KeyStrings("", "", "", "") },
                { Keys.BrowserFavorites, new KeyStrings("", "", "", "") },
                { Keys.BrowserForward, new KeyStrings("", "", "", "") },
                { Keys.BrowserHome, new KeyStrings("", "", "", "") },
                { Keys.BrowserRefresh, new KeyStrings("", "", "", "") },
                { Keys.BrowserSearch, new KeyStrings("", "", "", "") },
                { Keys.BrowserStop, new KeyStrings("", "", "", "") },
                { Keys.CapsLock, new KeyStrings("", "", "", "") },
                { Keys.ChatPadGreen, new KeyStrings("", "", "", "") },
                { Keys.ChatPadOrange, new KeyStrings("", "", "", "") },
                { Keys.Crsel, new KeyStrings("", "", "", "") },
                { Keys.Up, new KeyStrings("", "", "", "") },
                { Keys.Down, new KeyStrings("", "", "", "") },
                { Keys.Left, new KeyStrings("", "", "", "") },
                { Keys.Right, new KeyStrings("", "", "", "") },
                { Keys.End, new KeyStrings("", "", "", "") },
                { Keys.Enter, new KeyStrings("", "", "", "") },
                { Keys.EraseEof, new KeyStrings("", "", "", "") },
                { Keys.Escape, new KeyStrings("", "", "", "") },
                { Keys.Execute, new KeyStrings("", "", "", "") },
                { Keys.Exsel, new KeyStrings("", "", "", "") },
                { Keys.F1, new KeyStrings("", "", "", "") },
                { Keys.F2, new KeyStrings("", "", "", "") },
                { Keys.F3, new KeyStrings("", "", "", "") },
                { Keys.F4, new KeyStrings("", "", "", "") },
                { Keys.F5, new KeyStrings("", "", "", "") },
                { Keys.F6, new KeyStrings("", "", "", "") },
                { Keys.F7, new KeyStrings("", "", "", "") },
                { Keys.F8, new KeyStrings("", "", "", "") },
                { Keys.F9, new KeyStrings("", "", "", "") },
                { Keys.F10, new KeyStrings("", "", "", "") },
                { Keys.F11, new KeyStrings("", "", "", "") },
                { Keys.F12, new KeyStrings("", "", "", "") },
                { Keys.F13, new KeyStrings("", "", "", "") },
                { Keys.F14, new KeyStrings("", "", "", "") },
                { Keys.F15, new KeyStrings("", "", "", "") },
                { Keys.F16, new KeyStrings("", "", "", "") },
                { Keys.F17, new KeyStrings("", "", "", "") },
                { Keys.F18, new KeyStrings("", "", "", "") },
                { Keys.F19, new KeyStrings("", "", "", "") },
                { Keys.F20, new KeyStrings("", "", "", "") },
                { Keys.F21, new KeyStrings("", "", "", "") },
                { Keys.F22, new KeyStrings("", "", "", "") },
                { Keys.F23, new KeyStrings("", "", "", "") },
                { Keys.F24, new KeyStrings("", "", "", "") },
                { Keys.Help, new KeyStrings("", "", "", "") },
                { Keys.Home, new KeyStrings("", "", "", "") },
                { Keys.Insert, new KeyStrings("", "", "", "") },
                { Keys.LaunchApplication1, new KeyStrings("", "", "", "") },
                { Keys.LaunchApplication2, new KeyStrings("", "", "", "") },
                { Keys.LaunchMail, new KeyStrings("", "", "", "") },
                { Keys.LeftAlt, new KeyStrings("", "", "", "") },
                { Keys.LeftControl, new KeyStrings("", "", "", "") },
                { Keys.LeftShift, new KeyStrings("", "", "", "") },
                { Keys.LeftWindows, new KeyStrings("", "", "", "") },
                { Keys.MediaNextTrack, new KeyStrings("", "", "", "") },
                { Keys.MediaPlayPause, new KeyStrings("", "", "", "") },
                { Keys.MediaPreviousTrack, new KeyStrings("", "", "", "") },
                { Keys.MediaStop, new KeyStrings("", "", "", "") },
                { Keys.None, new KeyStrings("", "", "", "") },
                { Keys.NumLock, new KeyStrings("", "", "", "") },
                { Keys.Pa1, new KeyStrings("", "", "", "") },
                { Keys.PageDown, new KeyStrings("", "", "", "") },
                { Keys.PageUp, new KeyStrings("", "", "", "") },
                { Keys.Pause, new KeyStrings("", "", "", "") },
                { Keys.Play, new KeyStrings("", "", "", "") },
                { Keys.Print, new KeyStrings("", "", "", "") },
                { Keys.PrintScreen, new KeyStrings("", "", "", "") },
                { Keys.ProcessKey, new KeyStrings("", "", "", "") },
                { Keys.RightAlt, new KeyStrings("", "", "", "") },
                { Keys.RightControl, new KeyStrings("", "", "", "") },
                { Keys.RightShift, new KeyStrings("", "", "", "") },
                { Keys.RightWindows, new KeyStrings("", "", "", "") },
                { Keys.Scroll, new KeyStrings("", "", "", "") },
                { Keys.Select, new KeyStrings("", "", "", "") },
                { Keys.SelectMedia, new KeyStrings("", "", "", "") },
                { Keys.Separator, new KeyStrings("", "", "", "") },
                { Keys.Sleep, new KeyStrings("", "", "", "") },
                { Keys.VolumeDown, new KeyStrings("", "", "", "") },
                { Keys.VolumeMute, new KeyStrings("", "", "", "") },
                { Keys.VolumeUp, new KeyStrings("", "", "", "") },
                { Keys.Zoom, new KeyStrings("", "", "", "") }
            };

            return keyBinding;
      }

        /// <summary>
        /// Builds the German layout table: the Oem keys yield the characters German keycaps print
        /// at those positions, and the Alt column holds AltGr characters, e.g. Q gives "@" and D7
        /// gives "{". It lists fewer keys than the en-US table. Keys it omits, such as F1 or Enter,
        /// are skipped by KeysToString instead of falling back to the US entries. Decimal yields
        /// "," here.
        /// </summary>
        private Dictionary<Keys, KeyStrings> GenerateDeBindings()
        {
            Dictionary<Keys, KeyStrings> keyBinding = new Dictionary<Keys, KeyStrings>
            {
                { Keys.A, new KeyStrings("a", "A", "", "") },
                { Keys.B, new KeyStrings("b", "B", "", "") },
                { Keys.C, new KeyStrings("c", "C", "", "") },
                { Keys.D, new KeyStrings("d", "D", "", "") },
                { Keys.E, new KeyStrings("e", "E", "€", "") },
                { Keys.F, new KeyStrings("f", "F", "", "") },
                { Keys.G, new KeyStrings("g", "G", "", "") },
                { Keys.H, new KeyStrings("h", "H", "", "") },
                { Keys.I, new KeyStrings("i", "I", "", "") },
                { Keys.J, new KeyStrings("j", "J", "", "") },
                { Keys.K, new KeyStrings("k", "K", "", "") },
                { Keys.L, new KeyStrings("l", "L", "", "") },
                { Keys.M, new KeyStrings("m", "M", "µ", "") },
                { Keys.N, new KeyStrings("n", "N", "", "") },
                { Keys.O, new KeyStrings("o", "O", "", "") },
                { Keys.P, new KeyStrings("p", "P", "", "") },
                { Keys.Q, new KeyStrings("q", "Q", "@", "") },
                { Keys.R, new KeyStrings("r", "R", "", "") },
                { Keys.S, new KeyStrings("s", "S", "", "") },
                { Keys.T, new KeyStrings("t", "T", "", "") },
                { Keys.U, new KeyStrings("u", "U", "", "") },
                { Keys.V, new KeyStrings("v", "V", "", "") },
                { Keys.W, new KeyStrings("w", "W", "", "") },
                { Keys.X, new KeyStrings("x", "X", "", "") },
                { Keys.Y, new KeyStrings("y", "Y", "", "") },
                { Keys.Z, new KeyStrings("z", "Z", "", "") },

                { Keys.Oem8, new KeyStrings("", "", "", "") },
                { Keys.OemBackslash, new KeyStrings("<", ">", "|", "") },
                { Keys.OemClear, new KeyStrings("", "", "", "") },
                { Keys.OemCloseBrackets, new KeyStrings("´", "`", "", "") },
                { Keys.OemComma, new KeyStrings(",", ";", "", "") },
                { Keys.OemMinus, new KeyStrings("-", "_", "", "") },
                { Keys.OemOpenBrackets, new KeyStrings("ß", "?", "\\", "") },
                { Keys.OemPeriod, new KeyStrings(".", ":", "", "") },
                { Keys.OemPipe, new KeyStrings("^", "°", "", "") },
                { Keys.OemPlus, new KeyStrings("+", "*", "~", "") },
                { Keys.OemQuestion, new KeyStrings("#", "'", "", "") },
                { Keys.OemQuotes, new KeyStrings("ä", "Ä", "", "") },
                { Keys.OemSemicolon, new KeyStrings("ü", "Ü", "", "") },
                { Keys.OemTilde, new KeyStrings("ö", "Ö", "", "") },

                { Keys.NumPad0, new KeyStrings("0", "", "", "") },
                { Keys.NumPad1, new KeyStrings("1", "", "", "") },
                { Keys.NumPad2, new KeyStrings("2", "", "", "") },
                { Keys.NumPad3, new KeyStrings("3", "", "", "") },
                { Keys.NumPad4, new KeyStrings("4", "", "", "") },
                { Keys.NumPad5, new KeyStrings("5", "", "", "") },
                { Keys.NumPad6, new KeyStrings("6", "", "", "") },
                { Keys.NumPad7, new KeyStrings("7", "", "", "") },
                { Keys.NumPad8, new KeyStrings("8", "", "", "") },
                { Keys.NumPad9, new KeyStrings("9", "", "", "") },

                { Keys.D0, new KeyStrings("0", "=", "}", "") },
                { Keys.D1, new KeyStrings("1", "!", "", "") },
                { Keys.D2, new KeyStrings("2", "\"", "²", "") },
                { Keys.D3, new KeyStrings("3", "§", "³", "") },
                { Keys.D4, new KeyStrings("4", "$", "", "") },
                { Keys.D5, new KeyStrings("5", "%", "", "") },
                { Keys.D6, new KeyStrings("6", "&", "", "") },
                { Keys.D7, new KeyStrings("7", "/", "{", "") },
                { Keys.D8, new KeyStrings("8", "(", "[", "") },
                { Keys.D9, new KeyStrings("9", ")", "]", "") },

                { Keys.Space, new KeyStrings(" ", " ", "", "") },
                { Keys.Tab, new KeyStrings("  ", "  ", "", "") },

                { Keys.Subtract, new KeyStrings("-", "", "", "") },
                { Keys.Add, new KeyStrings("+", "", "", "") },
                { Keys.Divide, new KeyStrings("/", "/", "", "") },
                { Keys.Multiply, new KeyStrings("*", "*", "", "") },
                { Keys.Decimal, new KeyStrings(",", ";", "", "") },
                { Keys.Delete, new KeyStrings("", "", "", "") },
            };

            return keyBinding;
        }

        /// <summary>
        /// True when the latest Update found newState different from oldState, compared with
        /// KeyboardState's != operator.
        /// </summary>
        public bool HasChanged
        {
            get { return hasChanged; }
        }

        /// <summary>
        /// Returns the live internal list, not a copy; callers that modify it change what
        /// IsKeyJustPressed reports until the next Update.
        /// </summary>
        public List<Keys> KeysJustPressed
        {
            get { return keysJustPressed; }
        }

        public List<Keys> KeysPressedInNewState
        {
            get { return keysPressedInNewstate; }
        }
        public List<Keys> KeysPressedInOldState
        {
            get { return keysPressedInOldstate; }
        }
        public List<Keys> KeysJustReleased
        {
            get { return keysJustReleased; }
        }

        /// <summary>
        /// Registers both layout tables before selecting the default. defaultBinding keeps a
        /// reference to the original en-US table, so replacing "en-US" later through
        /// SetCultureKeyBindings does not change the fallback used for unknown cultures.
        /// </summary>
        public ManagedKeyboard()
        {
            keysJustPressed = new List<Keys>();
            keysJustReleased = new List<Keys>();
            keysPressedInNewstate = new List<Keys>();
            keysPressedInOldstate = new List<Keys>();
            keybinding = new Dictionary<string, Dictionary<Keys, KeyStrings>>();
            keybinding.Add("en-US", GenerateEnBindings());
            keybinding.Add("de-DE", GenerateDeBindings());
            defaultBinding = keybinding["en-US"];
        }
        
        /// <summary>
        /// The order is fixed: the old snapshot must be shifted before polling, and both
        /// pressed-key arrays must be taken before the lists are rebuilt, since the just-pressed
        /// and just-released sets are differences between them.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            oldState = newState;
            newState = Keyboard.GetState();
            Keys[] keysStateNew = newState.GetPressedKeys();
            Keys[] keysStateOld = oldState.GetPressedKeys();

            // Reports a change whenever the two snapshots compare unequal, even if the four key
            // lists end up empty.
            hasChanged = (oldState != newState);

            keysPressedInNewstate.Clear();
            keysPressedInNewstate.AddRange(keysStateNew);

            keysPressedInOldstate.Clear();
            keysPressedInOldstate.AddRange(keysStateOld);

            // Computes new minus old by copying the new keys and removing each old one;
            // List.Remove removes only the first match and does nothing when a key is absent.
            // Example: old {A, LeftShift} and new {A, B} give just pressed {B}.
            keysJustPressed.Clear();
            keysJustPressed.AddRange(keysStateNew);
            for (int i = 0; i < keysStateOld.Length; i++)
            {
                keysJustPressed.Remove(keysStateOld[i]);
            }

            // The mirror difference, old minus new. With the same example, old {A, LeftShift} and
            // new {A, B} give just released {LeftShift}.
            keysJustReleased.Clear();
            keysJustReleased.AddRange(keysStateOld);
            for (int i = 0; i < keysStateNew.Length; i++)
            {
                keysJustReleased.Remove(keysStateNew[i]);
            }
        }

        /// <summary>
        /// True only for the single Update after the key went down; holding the key makes it false
        /// on the next Update.
        /// </summary>
        public bool IsKeyJustPressed(Keys key)
        {
            return KeysJustPressed.Contains(key);
        }

        /// <summary>
        /// True on every frame the key is held, unlike IsKeyJustPressed.
        /// </summary>
        public bool IsKeyPressed(Keys key)
        {
            return newState.IsKeyDown(key);
        }

        /// <summary>
        /// True only for the single Update after the key went up.
        /// </summary>
        public bool IsKeyJustReleased(Keys key)
        {
            return KeysJustReleased.Contains(key);
        }

        /// <summary>
        /// True on every frame the key is up, including frames long after release, unlike
        /// IsKeyJustReleased.
        /// </summary>
        public bool IsKeyReleased(Keys key)
        {
            return newState.IsKeyUp(key);
        }

        /// <summary>
        /// Joins the text of each key in the order the sequence yields them. The shift and alt
        /// flags apply to every key in the call, so mixed modifiers need separate calls. Keys
        /// absent from the chosen table add nothing. Example: culture "de-DE", keys {Q, D8}, shift
        /// false, alt true gives "@[". Culture "fr-FR" falls back to the en-US table.
        /// </summary>
        public string KeysToString(string culture, IEnumerable<Keys> keys, bool shift, bool alt)
        {
            Dictionary<Keys, KeyStrings> curKeyMap = null;
            // On a miss, TryGetValue sets curKeyMap to null, so the fallback assignment is
            // required before the loop dereferences it.
            if (!keybinding.TryGetValue(culture, out curKeyMap))
            {
                curKeyMap = defaultBinding;
            }

            StringBuilder sb = new StringBuilder();

            KeyStrings str;
            foreach (Keys k in keys)
            {
                // A null keys sequence would throw when the foreach starts enumerating it.
                if (curKeyMap.TryGetValue(k, out str))
                    sb.Append(str.GetString(shift, alt));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Uses the thread's current culture name, so a system reporting "de-DE" gets the German
        /// table, while a name like "de-AT" matches neither table and uses en-US.
        /// </summary>
        public string KeysToString(IEnumerable<Keys> keysList, bool shift, bool alt)
        {
            return KeysToString(CultureInfo.CurrentCulture.Name, keysList, shift, alt);
        }

        /// <summary>
        /// Removes any table under the name first, so Add cannot throw on a duplicate. Remove
        /// simply returns false when the name is absent. The dictionary passed in is stored by
        /// reference, so the caller's later edits to it take effect in KeysToString. A null
        /// cultureName throws ArgumentNullException from Dictionary. A null keyBinding is accepted
        /// and stored, but KeysToString then throws NullReferenceException when that culture is
        /// looked up.
        /// </summary>
        public void SetCultureKeyBindings(string cultureName, Dictionary<Keys, KeyStrings> keyBinding)
        {
            keybinding.Remove(cultureName);
            keybinding.Add(cultureName, keyBinding);
        }

        /// <summary>
        /// Four text variants for one key, chosen by the state of the Shift and Alt modifiers.
        /// Fields may be null, and GetString turns null into an empty string.
        /// </summary>
        public struct KeyStrings
        {
            public string General;
            public string Shift;
            public string Alt;
            public string ShiftAlt;

            public KeyStrings(string general, string shift, string alt, string shiftAlt)
            {
                General = general;
                Shift = shift;
                Alt = alt;
                ShiftAlt = shiftAlt;
            }

            /// <summary>
            /// Selects one variant from the two flags: shift and alt together pick ShiftAlt, shift
            /// alone picks Shift, alt alone picks Alt, and neither picks General. Example with the
            /// German D2 entry: no flags gives "2", shift gives "\"", alt gives "²", and both give
            /// "".
            /// </summary>
            public string GetString(bool shift, bool alt)
            {
                if (shift)
                {
                    if (alt)
                        return ShiftAlt ?? string.Empty;
                    else return Shift ?? string.Empty;
                }
                else
                {
                    if (alt)
                        return Alt ?? string.Empty;
                    else return General ?? string.Empty;
                }
            }
        }
    }
}
