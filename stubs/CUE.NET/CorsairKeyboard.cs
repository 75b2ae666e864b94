// Stands in for CUE.NET's keyboard, keys and key groups. Update writes every key's colour to the
// colour file, one line a key: its id and #RRGGBB.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using CUE.NET.Devices.Generic.Enums;
using CUE.NET.Devices.Keyboard.Enums;
using CUE.NET.Devices.Keyboard.Keys;

namespace CUE.NET.Devices.Keyboard
{
    public class CorsairKeyboardDeviceInfo
    {
        public string Model { get; internal set; }
    }

    public class CorsairKeyboard
    {
        internal readonly Dictionary<CorsairKeyboardKeyId, CorsairKey> keys;
        readonly string colourFile;

        public UpdateMode UpdateMode { get; set; }
        public CorsairKeyboardDeviceInfo DeviceInfo { get; private set; }

        internal CorsairKeyboard(string model, string colourFile)
        {
            DeviceInfo = new CorsairKeyboardDeviceInfo { Model = model };
            this.colourFile = colourFile;
            keys = Enum.GetValues(typeof(CorsairKeyboardKeyId)).Cast<CorsairKeyboardKeyId>()
                .ToDictionary(id => id, id => new CorsairKey(id));
        }

        public CorsairKey this[CorsairKeyboardKeyId id] { get { return keys[id]; } }
        public CorsairKey this[char key] { get { return keys[(CorsairKeyboardKeyId)Enum.Parse(typeof(CorsairKeyboardKeyId), key.ToString())]; } }

        /// <summary>
        /// flushLeds is ignored and nothing reaches a device: every key's colour is written to the
        /// colour file, sorted by id, unlike CUE.NET, which sends the LED colours to the keyboard.
        /// </summary>
        public void Update(bool flushLeds)
        {
            File.WriteAllLines(colourFile, keys.Values.OrderBy(k => k.KeyId).Select(k => string.Format(
                "{0} #{1:X2}{2:X2}{3:X2}", k.KeyId, k.Led.Color.R, k.Led.Color.G, k.Led.Color.B)));
        }
    }
}

namespace CUE.NET.Devices.Keyboard.Keys
{
    public class CorsairLed
    {
        public Color Color { get; set; }
    }

    public class CorsairKey
    {
        public CorsairKeyboardKeyId KeyId { get; private set; }
        public CorsairLed Led { get; private set; }
        public CorsairKey(CorsairKeyboardKeyId id) { KeyId = id; Led = new CorsairLed(); }
    }

    public class ListKeyGroup
    {
        readonly CorsairKeyboard keyboard;
        readonly List<CorsairKey> keys;

        public IEnumerable<CorsairKey> Keys { get { return keys; } }

        public ListKeyGroup(CorsairKeyboard keyboard, params CorsairKey[] keys)
        {
            this.keyboard = keyboard;
            this.keys = keys.ToList();
        }

        public ListKeyGroup(CorsairKeyboard keyboard, params CorsairKeyboardKeyId[] ids)
            : this(keyboard, ids.Select(id => keyboard[id]).ToArray()) { }

        public void AddKey(params CorsairKeyboardKeyId[] ids)
        {
            keys.AddRange(ids.Select(id => keyboard[id]).Except(keys));
        }

        public void RemoveKey(params CorsairKeyboardKeyId[] ids)
        {
            keys.RemoveAll(k => ids.Contains(k.KeyId));
        }
    }

    // The keys whose places lie in the rectangle spanned by the two keys' places (see the ids).
    public class RectangleKeyGroup : ListKeyGroup
    {
        /// <summary>
        /// minOverlayPercentage and autoAttach are ignored here; keys are picked by the row and
        /// column decoded from their ids. CUE.NET instead picks keys by how much their rectangles
        /// overlap, and can attach the group to the keyboard.
        /// </summary>
        public RectangleKeyGroup(CorsairKeyboard keyboard, CorsairKeyboardKeyId fromKey, CorsairKeyboardKeyId toKey,
            float minOverlayPercentage, bool autoAttach)
            : base(keyboard, keyboard.keys.Values.Where(k => Between((int)k.KeyId / 100, (int)fromKey / 100, (int)toKey / 100)
                && Between((int)k.KeyId % 100, (int)fromKey % 100, (int)toKey % 100)).ToArray()) { }

        static bool Between(int x, int a, int b) { return x >= Math.Min(a, b) && x <= Math.Max(a, b); }
    }
}

namespace CUE.NET.Devices.Keyboard.Enums
{
    // An id is the key's place: row * 100 + column. KeypadEnter, two rows tall, has its lower row.
    public enum CorsairKeyboardKeyId
    {
        F1 = 2, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        D1 = 101, D2, D3, D4, D5, D6, D7, D8, D9, D0, MinusAndUnderscore, EqualsAndPlus,
        NumLock = 118, KeypadSlash, KeypadAsterisk,
        W = 202, Keypad7 = 218, Keypad8, Keypad9,
        A = 301, S, D, Keypad4 = 318, Keypad5, Keypad6,
        LeftShift = 400, Keypad1 = 418, Keypad2, Keypad3,
        LeftCtrl = 500, Space = 506, Keypad0 = 518, KeypadPeriodAndDelete = 520, KeypadEnter
    }
}
