/*
 * Builds CUE.NET key groups on a Corsair keyboard for the rest of the program to light: WASD,
 * three bar groups on the number row and function keys, and, when asked, the whole numpad plus ten
 * per-digit numpad key sets. setupKeyGroups needs a connected keyboard and assigns the static
 * fields, so callers run it before using the groups. An exception during creation is caught and
 * printed. Fields built before the failure stay assigned, and later ones keep whatever they held
 * before.
 */
using CUE.NET.Devices.Keyboard;
using CUE.NET.Devices.Keyboard.Enums;
using CUE.NET.Devices.Keyboard.Keys;
using System;
using System.Collections.Generic;

namespace CORSAIR_MONITOR
{
    static class KeyGroups
    {
        public static RectangleKeyGroup numpad;
        /// <summary>
        /// Indexed by digit from 0 to 9; stays null until setupKeyGroups runs with useNumpad set to
        /// true.
        /// </summary>
        public static List<ListKeyGroup> numpadDigital;
        public static ListKeyGroup WASD;
        /// <summary>
        /// Six keys, 1 through 6, for the CPU bar; GPUBar takes the next six keys along the number
        /// row, and RAMBar takes the twelve function keys.
        /// </summary>
        public static ListKeyGroup CPUBar;
        public static ListKeyGroup GPUBar;
        public static ListKeyGroup RAMBar;

        public static void setupKeyGroups(CorsairKeyboard keyboard, bool useNumpad)
        {
            try
            {
                // WASD is built by indexing the keyboard with characters rather than with key ids.
                WASD = new ListKeyGroup(keyboard, new CorsairKey[] { keyboard['W'], keyboard['A'], keyboard['S'], keyboard['D'] });
                CPUBar = new ListKeyGroup(keyboard,
                new CorsairKeyboardKeyId[] {
                CorsairKeyboardKeyId.D1,
                CorsairKeyboardKeyId.D2,
                CorsairKeyboardKeyId.D3,
                CorsairKeyboardKeyId.D4,
                CorsairKeyboardKeyId.D5,
                CorsairKeyboardKeyId.D6
                });
                GPUBar = new ListKeyGroup(keyboard,
                    new CorsairKeyboardKeyId[] {
                CorsairKeyboardKeyId.D7,
                CorsairKeyboardKeyId.D8,
                CorsairKeyboardKeyId.D9,
                CorsairKeyboardKeyId.D0,
                CorsairKeyboardKeyId.MinusAndUnderscore,
                CorsairKeyboardKeyId.EqualsAndPlus});
                RAMBar = new ListKeyGroup(keyboard,
                    new CorsairKeyboardKeyId[] {
                CorsairKeyboardKeyId.F1,
                CorsairKeyboardKeyId.F2,
                CorsairKeyboardKeyId.F3,
                CorsairKeyboardKeyId.F4,
                CorsairKeyboardKeyId.F5,
                CorsairKeyboardKeyId.F6,
                CorsairKeyboardKeyId.F7,
                CorsairKeyboardKeyId.F8,
                CorsairKeyboardKeyId.F9,
                CorsairKeyboardKeyId.F10,
                CorsairKeyboardKeyId.F11,
                CorsairKeyboardKeyId.F12
                });

                if (useNumpad)
                {
                    // Rectangle from NumLock to KeypadEnter, which covers the numeric keypad
                    // block.
                    numpad = new RectangleKeyGroup(keyboard, CorsairKeyboardKeyId.NumLock, CorsairKeyboardKeyId.KeypadEnter, 1f, true);


                    numpadDigital = new List<ListKeyGroup>();
                    // Filled with ten nulls first so each digit can be assigned by index, in any
                    // order, below.
                    for (int i = 0; i < 10; i++)
                    {
                        numpadDigital.Add(null);
                    }


                    numpadDigital[1] = new ListKeyGroup(keyboard, new CorsairKeyboardKeyId[]
                    {
                        CorsairKeyboardKeyId.NumLock,
                        CorsairKeyboardKeyId.KeypadSlash,
                        CorsairKeyboardKeyId.Keypad8,
                        CorsairKeyboardKeyId.Keypad5,
                        CorsairKeyboardKeyId.Keypad2,
                        CorsairKeyboardKeyId.Keypad0,
                        CorsairKeyboardKeyId.KeypadPeriodAndDelete
                    });

                    // Shared base set for digits 2, 3, 5, 6 and 8; each digit is then adjusted
                    // with AddKey and RemoveKey after construction.
                    CorsairKeyboardKeyId[] keyboardSetTwo =
                    {
                    CorsairKeyboardKeyId.NumLock,
                    CorsairKeyboardKeyId.KeypadSlash,
                    CorsairKeyboardKeyId.KeypadAsterisk,
                    CorsairKeyboardKeyId.Keypad9,
                    CorsairKeyboardKeyId.Keypad6,
                    CorsairKeyboardKeyId.Keypad5,
                    CorsairKeyboardKeyId.Keypad4,
                    CorsairKeyboardKeyId.Keypad1,
                    CorsairKeyboardKeyId.Keypad0,
                    CorsairKeyboardKeyId.KeypadPeriodAndDelete,
                };

                    numpadDigital[2] = new ListKeyGroup(keyboard, keyboardSetTwo);
                    numpadDigital[3] = new ListKeyGroup(keyboard, keyboardSetTwo);
                    // Digit 3 traced: the base set plus Keypad3 and minus Keypad1 gives NumLock,
                    // Slash, Asterisk, 9, 6, 5, 4, 0, Period and 3.
                    numpadDigital[3].AddKey(CorsairKeyboardKeyId.Keypad3);
                    numpadDigital[3].RemoveKey(CorsairKeyboardKeyId.Keypad1);

                    // Base set for digits 4 and 9; digit 9 adds KeypadSlash to it.
                    CorsairKeyboardKeyId[] keyboardSetThree = new CorsairKeyboardKeyId[]
                    {
                    CorsairKeyboardKeyId.NumLock,
                    CorsairKeyboardKeyId.Keypad7,
                    CorsairKeyboardKeyId.Keypad4,
                    CorsairKeyboardKeyId.Keypad5,
                    CorsairKeyboardKeyId.Keypad6,
                    CorsairKeyboardKeyId.Keypad9,
                    CorsairKeyboardKeyId.KeypadAsterisk,
                    CorsairKeyboardKeyId.Keypad3,
                    CorsairKeyboardKeyId.KeypadPeriodAndDelete
                    };

                    numpadDigital[4] = new ListKeyGroup(keyboard, keyboardSetThree);

                    numpadDigital[5] = new ListKeyGroup(keyboard, keyboardSetTwo);
                    numpadDigital[5].AddKey(CorsairKeyboardKeyId.Keypad7, CorsairKeyboardKeyId.Keypad3);
                    // Digit 5 swaps Keypad9 and Keypad1 in the base set for Keypad7 and Keypad3.
                    numpadDigital[5].RemoveKey(CorsairKeyboardKeyId.Keypad9, CorsairKeyboardKeyId.Keypad1);


                    numpadDigital[6] = new ListKeyGroup(keyboard, keyboardSetTwo);
                    numpadDigital[6].AddKey(CorsairKeyboardKeyId.Keypad3, CorsairKeyboardKeyId.Keypad7);
                    // Digit 6 is the base set plus Keypad3 and Keypad7, without Keypad9.
                    numpadDigital[6].RemoveKey(CorsairKeyboardKeyId.Keypad9);

                    // Base set for digits 7 and 0; digit 0 adds Keypad0, Keypad1 and Keypad4 to
                    // it.
                    CorsairKeyboardKeyId[] keyboardSetSeven = new CorsairKeyboardKeyId[]
                    {
                    CorsairKeyboardKeyId.Keypad7,
                    CorsairKeyboardKeyId.NumLock,
                    CorsairKeyboardKeyId.KeypadSlash,
                    CorsairKeyboardKeyId.KeypadAsterisk,
                    CorsairKeyboardKeyId.Keypad9,
                    CorsairKeyboardKeyId.Keypad6,
                    CorsairKeyboardKeyId.Keypad3,
                    CorsairKeyboardKeyId.KeypadPeriodAndDelete
                    };

                    numpadDigital[7] = new ListKeyGroup(keyboard, keyboardSetSeven);

                    numpadDigital[8] = new ListKeyGroup(keyboard, keyboardSetTwo);
                    // Digit 8 is the base set plus Keypad7 and Keypad3, with nothing removed.
                    numpadDigital[8].AddKey(CorsairKeyboardKeyId.Keypad7, CorsairKeyboardKeyId.Keypad3);

                    numpadDigital[9] = new ListKeyGroup(keyboard, keyboardSetThree);
                    numpadDigital[9].AddKey(CorsairKeyboardKeyId.KeypadSlash);

                    numpadDigital[0] = new ListKeyGroup(keyboard, keyboardSetSeven);
                    numpadDigital[0].AddKey(CorsairKeyboardKeyId.Keypad0, CorsairKeyboardKeyId.Keypad1, CorsairKeyboardKeyId.Keypad4);
                }
            }
            catch (Exception ex)
            {
                // Errors are printed to the console and not rethrown, so the caller carries on
                // even if no group was built.
                Console.WriteLine("Exception in creating key groups!");
                Console.WriteLine("Message: " + ex.Message);
            }
        }
    }
}
