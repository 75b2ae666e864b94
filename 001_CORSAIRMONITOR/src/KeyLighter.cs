/*
 * Drives a Corsair keyboard's LEDs as a live hardware monitor through the CUE.NET SDK. Start
 * initialises the SDK, keeps the keyboard handle and builds the KeyGroups key sets. After that,
 * each Update repaints three bars from values held in Core: a CPU bar on the number keys from D1,
 * a GPU bar leftward from EqualsAndPlus, and a RAM bar across the function keys. Each bar first
 * paints its whole group a background colour, then overwrites a run of keys whose length follows
 * usage; CPU and GPU keys get a green-to-red colour set by temperature, and RAM keys get white.
 * Start must have set keyboard before Update runs, since every paint goes through it.
 */
using System;

using CUE.NET;
using CUE.NET.Exceptions;
using CUE.NET.Devices.Generic.Enums;
using CUE.NET.Devices.Keyboard;
using CUE.NET.Devices.Keyboard.Enums;
using CUE.NET.Devices.Keyboard.Keys;
using System.Drawing;

namespace CORSAIR_MONITOR
{
    class KeyLighter
    {
        /// <summary>
        /// Null until Start gets a keyboard from the SDK, and set back to null if the SDK throws
        /// during Start; the light methods index it directly.
        /// </summary>
        public CorsairKeyboard keyboard = null;
        /// <summary>
        /// Passed to KeyGroups.setupKeyGroups; Start clears it when the device model name contains
        /// K65, before the groups are built.
        /// </summary>
        public bool useNumpad = true;

        /// <summary>
        /// Background for the CPU bar keys when Core.isIntel is true.
        /// </summary>
        public Color intelAmbient = Color.FromArgb(175, 215, 255);
        /// <summary>
        /// Background shared by the CPU bar when Core.isIntel is false and by the GPU bar when the
        /// selected GPU is not Nvidia.
        /// </summary>
        public Color AMDAmbient = Color.FromArgb(255, 205, 205);
        /// <summary>
        /// Background for the GPU bar when the selected GPU reports isNvidia.
        /// </summary>
        public Color NvidiaAmbient = Color.FromArgb(205, 255, 205);

        public void Start()
        {
            try
            {
                // A failure while initialising surfaces as one of the two exceptions caught below,
                // which leave keyboard null.
                CueSDK.Initialize(false);
                Console.WriteLine("CUE Started with " + CueSDK.LoadedArchitecture + "-SDK");

                // Try and setup hardware devices.
                keyboard = CueSDK.KeyboardSDK;
                // When KeyboardSDK gives null, keyboard stays null and no key groups are built.
                if (keyboard != null)
                {
                    // In manual mode the SDK does not push LED changes by itself, so colours set
                    // by the light methods reach the device only when a keyboard update is
                    // requested.
                    keyboard.UpdateMode = UpdateMode.Manual; // Sets SDKs update mode
                    // Must run before setupKeyGroups, which receives the flag.
                    if (keyboard.DeviceInfo.Model.Contains("K65")) useNumpad = false;
                    KeyGroups.setupKeyGroups(keyboard, useNumpad); // Setup key lists
                }


            }
            catch (CUEException ex)
            {
                Console.WriteLine("CUE Exception!");
                // Enum.GetName turns the numeric SDK error into its CorsairError member name for
                // the log.
                Console.WriteLine("ErrorCode: " + Enum.GetName(typeof(CorsairError), ex.Error));
                keyboard = null; // Clears keyboard if error occured
            }
            catch (WrapperException ex)
            {
                Console.WriteLine("CUE Wrapper Exception!");
                Console.WriteLine("Message:" + ex.Message);
                keyboard = null; // Clears keyboard if error occured
            }
        }// Start





        // Update is called once per frame
        public void Update(double dt)
        {
            // Each call repaints all three bars from scratch, so nothing left over from the
            // previous frame has to be cleared first.
            CPULights();
            GPULights();
            RAMLights();
        }// Update


        // WASD lights
        private void WASDLights()
        {
            // Paints the WASD group plus Space, LeftCtrl and LeftShift plain white.
            foreach (CorsairKey I in KeyGroups.WASD.Keys)
            {
                I.Led.Color = Color.White;
            }

            keyboard[CorsairKeyboardKeyId.Space].Led.Color = Color.White;
            keyboard[CorsairKeyboardKeyId.LeftCtrl].Led.Color = Color.White;
            keyboard[CorsairKeyboardKeyId.LeftShift].Led.Color = Color.White;

        }// WASDLights

        private void CPULights()
        {
            // The vendor background goes on every CPU bar key first, so keys that the usage branch
            // below leaves alone drop back to it when usage falls.
            foreach (CorsairKey I in KeyGroups.CPUBar.Keys)
            {
                if (Core.isIntel)
                    I.Led.Color = intelAmbient;
                else
                    I.Led.Color = AMDAmbient;

            }

            Color backColour;

            // Temperatures strictly between the bounds are blended; at or below cpuTempLower the
            // colour is pure green, at or above cpuTempUpper it is pure red.
            if (Core.cpuTemp > Core.cpuTempLower && Core.cpuTemp < Core.cpuTempUpper)
            {

                // w is the fraction of the way from the lower to the upper bound, and inside this
                // branch it lies strictly between 0 and 1.
                float w = (Core.cpuTemp - Core.cpuTempLower) / (Core.cpuTempUpper - Core.cpuTempLower);
                float r = 0;
                float g = 0;

                // Two-segment ramp through yellow: for w up to 0.5, green stays 255 and red
                // climbs; above 0.5, red stays 255 and green falls. For example, w = 0.25 gives r
                // = 127.5 and g = 255, while w = 0.75 gives r = 255 and g = (2 - 1.5) * 255 =
                // 127.5. At exactly 0.5 both channels are 255.
                if (w > 0.5)
                {
                    g = (2f - (w / 0.5f)) * 255;
                    r = 255;
                }
                else
                {
                    g = 255;
                    r = ((w / 0.5f)) * 255;
                }

                // The int casts truncate, so 127.5 becomes 127; because w stays inside (0, 1),
                // both channels stay within the 0 to 255 range that FromArgb accepts.
                backColour = Color.FromArgb((int)r, (int)g, 0);

            }
            else if (Core.cpuTemp <= Core.cpuTempLower)
            {
                backColour = Color.FromArgb(0, 255, 0);
            }
            else
            {
                backColour = Color.FromArgb(255, 0, 0);
            }

            // Usage decides how many keys, from D1 rightward, take the temperature colour, with
            // thresholds about a sixth of 100 apart. Below 5 only the background shows, and at 83
            // or more every key of the CPU bar is lit. For example, usage 40 falls in the under-50
            // branch and lights D1 to D3.
            if (Core.cpuUsage < 5)
            {


            }
            else if (Core.cpuUsage < 17)
            {
                keyboard[CorsairKeyboardKeyId.D1].Led.Color = backColour;
            }
            else if (Core.cpuUsage < 33)
            {
                keyboard[CorsairKeyboardKeyId.D1].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D2].Led.Color = backColour;
            }
            else if (Core.cpuUsage < 50)
            {
                keyboard[CorsairKeyboardKeyId.D1].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D2].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D3].Led.Color = backColour;

            }
            else if (Core.cpuUsage < 67)
            {
                keyboard[CorsairKeyboardKeyId.D1].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D2].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D3].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D4].Led.Color = backColour;

            }
            else if (Core.cpuUsage < 83)
            {
                keyboard[CorsairKeyboardKeyId.D1].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D2].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D3].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D4].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D5].Led.Color = backColour;

            }
            else
            {
                // Lights the whole group instead of naming keys, so it covers whatever keys
                // setupKeyGroups put in CPUBar.
                foreach (CorsairKey I in KeyGroups.CPUBar.Keys)
                {
                    I.Led.Color = backColour;

                }
            }
        }// CPULights

        private void GPULights( )
        {
            foreach (CorsairKey I in KeyGroups.GPUBar.Keys)
            {
                // Core.gpuToUse must be a valid index into Core.gpus; the same entry supplies the
                // vendor, temperature and usage.
                if (Core.gpus[Core.gpuToUse].isNvidia)
                    I.Led.Color = NvidiaAmbient;
                else
                    I.Led.Color = AMDAmbient;
            }

            // Temperature and usage are read once into locals, so the colour and the bar length
            // below come from one sample.
            float temp = Core.gpus[Core.gpuToUse].coreTemp;
            float usage = Core.gpus[Core.gpuToUse].coreUsage;

            Color backColour;

            // Same green-yellow-red ramp as CPULights, using the GPU bounds; at or below
            // gpuTempLower gives green, at or above gpuTempUpper gives red.
            if (temp > Core.gpuTempLower && temp < Core.gpuTempUpper)
            {

                float w = (temp - Core.gpuTempLower) / (Core.gpuTempUpper - Core.gpuTempLower);
                float r = 0;
                float g = 0;

                if (w > 0.5)
                {
                    g = (2f - (w / 0.5f)) * 255;
                    r = 255;
                }
                else
                {
                    g = 255;
                    r = ((w / 0.5f)) * 255;
                }

                backColour = Color.FromArgb((int)r, (int)g, 0);

            }
            else if (temp <= Core.gpuTempLower)
            {
                backColour = Color.FromArgb(0, 255, 0);
            }
            else
            {
                backColour = Color.FromArgb(255, 0, 0);
            }

            // The bar grows leftward from EqualsAndPlus through MinusAndUnderscore, D0, D9 and D8,
            // with the same thresholds as the CPU bar. At 83 or more, every GPUBar key is lit.
            if (usage < 5)
            {


            }
            else if (usage < 17)
            {
                keyboard[CorsairKeyboardKeyId.EqualsAndPlus].Led.Color = backColour;
            }
            else if (usage < 33)
            {
                keyboard[CorsairKeyboardKeyId.EqualsAndPlus].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.MinusAndUnderscore].Led.Color = backColour;
            }
            else if (usage < 50)
            {
                keyboard[CorsairKeyboardKeyId.EqualsAndPlus].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.MinusAndUnderscore].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D0].Led.Color = backColour;

            }
            else if (usage < 67)
            {
                keyboard[CorsairKeyboardKeyId.EqualsAndPlus].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.MinusAndUnderscore].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D0].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D9].Led.Color = backColour;

            }
            else if (usage < 83)
            {
                keyboard[CorsairKeyboardKeyId.EqualsAndPlus].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.MinusAndUnderscore].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D0].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D9].Led.Color = backColour;
                keyboard[CorsairKeyboardKeyId.D8].Led.Color = backColour;

            }
            else
            {
                foreach (CorsairKey I in KeyGroups.GPUBar.Keys)
                {
                    I.Led.Color = backColour;

                }
            }
        }// GPULights

        private void RAMLights( )
        {
            // Dim grey background for every RAM key, which the white keys below overwrite from F1
            // rightward.
            foreach (CorsairKey I in KeyGroups.RAMBar.Keys)
            {
                I.Led.Color = Color.FromArgb(40, 40, 40);
            }

            // Below 2.5 nothing is lit. Each further step of 8 adds one function key, so under 8
            // lights F1 and under 88 lights F1 to F11, and 88 or more lights the whole RAMBar
            // group. For example, ramUsage 30 falls under 32 and lights F1 to F4.
            if (Core.ramUsage < 2.5f)
            {


            }
            else if (Core.ramUsage < 8)
            {
                keyboard[CorsairKeyboardKeyId.F1].Led.Color = Color.White;
            }
            else if (Core.ramUsage < 16)
            {
                keyboard[CorsairKeyboardKeyId.F1].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F2].Led.Color = Color.White;
            }
            else if (Core.ramUsage < 24)
            {
                keyboard[CorsairKeyboardKeyId.F1].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F2].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F3].Led.Color = Color.White;

            }
            else if (Core.ramUsage < 32)
            {
                keyboard[CorsairKeyboardKeyId.F1].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F2].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F3].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F4].Led.Color = Color.White;

            }
            else if (Core.ramUsage < 40)
            {
                keyboard[CorsairKeyboardKeyId.F1].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F2].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F3].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F4].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F5].Led.Color = Color.White;

            }
            else if (Core.ramUsage < 48)
            {
                keyboard[CorsairKeyboardKeyId.F1].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F2].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F3].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F4].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F5].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F6].Led.Color = Color.White;

            }
            else if (Core.ramUsage < 56)
            {
                keyboard[CorsairKeyboardKeyId.F1].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F2].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F3].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F4].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F5].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F6].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F7].Led.Color = Color.White;


            }
            else if (Core.ramUsage < 64)
            {
                keyboard[CorsairKeyboardKeyId.F1].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F2].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F3].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F4].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F5].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F6].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F7].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F8].Led.Color = Color.White;

            }
            else if (Core.ramUsage < 72)
            {
                keyboard[CorsairKeyboardKeyId.F1].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F2].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F3].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F4].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F5].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F6].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F7].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F8].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F9].Led.Color = Color.White;

            }
            else if (Core.ramUsage < 80)
            {
                keyboard[CorsairKeyboardKeyId.F1].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F2].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F3].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F4].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F5].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F6].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F7].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F8].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F9].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F10].Led.Color = Color.White;

            }
            else if (Core.ramUsage < 88)
            {
                keyboard[CorsairKeyboardKeyId.F1].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F2].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F3].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F4].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F5].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F6].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F7].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F8].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F9].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F10].Led.Color = Color.White;
                keyboard[CorsairKeyboardKeyId.F11].Led.Color = Color.White;

            }
            else
            {
                foreach (CorsairKey I in KeyGroups.RAMBar.Keys)
                {
                    I.Led.Color = Color.White;

                }
            }
        }// RAMLights






        /// <summary>
        /// Maps 1 to 9 onto Keypad1 to Keypad9; any other value, including 0, negatives and 10 or
        /// more, falls through to Keypad0.
        /// </summary>
        private CorsairKeyboardKeyId findKeypadKey(int inI)
        {
            switch (inI)
            {
                case 1:
                    return CorsairKeyboardKeyId.Keypad1;
                case 2:
                    return CorsairKeyboardKeyId.Keypad2;
                case 3:
                    return CorsairKeyboardKeyId.Keypad3;
                case 4:
                    return CorsairKeyboardKeyId.Keypad4;
                case 5:
                    return CorsairKeyboardKeyId.Keypad5;
                case 6:
                    return CorsairKeyboardKeyId.Keypad6;
                case 7:
                    return CorsairKeyboardKeyId.Keypad7;
                case 8:
                    return CorsairKeyboardKeyId.Keypad8;
                case 9:
                    return CorsairKeyboardKeyId.Keypad9;

            }
            return CorsairKeyboardKeyId.Keypad0;
        }


    }
}
