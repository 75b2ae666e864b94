/*
 * Drives the monitor program end to end through xUnit. Each test gets a fresh temp folder whose
 * keyboard, colour and sensor file paths go out through environment variables, then it feeds the
 * menu scripted console input or writes sensor lines and reads back key colours. Run swaps the
 * process console around an action, Menu runs an InputHandler loop on a script, and Colour reads
 * one key's LED. Core's static fields, KeyGroups, the environment and the console are
 * process-wide, so the constructor resets them for every test and the assembly turns off parallel
 * runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CORSAIR_MONITOR;
using CUE.NET.Devices.Keyboard.Enums;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CorsairMonitor.Tests
{
    // The program's settings point at files in a fresh folder; each test starts from a new KeyLighter.
    public class MonitorTests : IDisposable
    {
        /// <summary>
        /// Prefixes for sensor lines, whose fields are split by " | " with hardware type and name
        /// first and the value last, e.g. "CPU | Intel Core i5 | CPU Total | Load | 50".
        /// </summary>
        const string Cpu = "CPU | Intel Core i5 | ", Ram = "RAM | Generic Memory | ";
        /// <summary>
        /// A random name under the temp path gives each test instance its own folder, and Dispose
        /// deletes it together with everything in it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public MonitorTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("CUE_KEYBOARD_FILE", Path.Combine(dir, "keyboard.txt"));
            Environment.SetEnvironmentVariable("CUE_COLOURS_FILE", Path.Combine(dir, "colours.txt"));
            Environment.SetEnvironmentVariable("OHM_SENSORS_FILE", Path.Combine(dir, "sensors.txt"));
            // A new KeyLighter drops any keyboard left by an earlier test; tests that need
            // monitoring on set runLoop themselves.
            Core.keyController = new KeyLighter();
            Core.isRunning = true;
            Core.runLoop = false;
        }

        public void Dispose() { Directory.Delete(dir, true); }

        void Write(string name, params string[] lines) { File.WriteAllLines(Path.Combine(dir, name), lines); }

        /// <summary>
        /// Console In and Out are process-wide, so they are put back in finally; otherwise a
        /// failing action would leave later tests reading this script and writing into this buffer.
        /// </summary>
        static string Run(string input, Action action)
        {
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            try { action(); }
            finally { Console.SetIn(stdin); Console.SetOut(stdout); }
            return output.ToString();
        }

        /// <summary>
        /// Runs the menu loop of a fresh InputHandler on the script; every script here ends with
        /// -q, the quit command.
        /// </summary>
        static string Menu(string input) { return Run(input, new InputHandler { isRunning = true }.handleInput); }

        /// <summary>
        /// Formats the key's LED colour as two uppercase hex digits per channel, e.g. R 255, G 127,
        /// B 0 gives #FF7F00; keyboard is null until a Start succeeds.
        /// </summary>
        static string Colour(CorsairKeyboardKeyId id)
        {
            System.Drawing.Color c = Core.keyController.keyboard[id].Led.Color;
            return string.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);
        }

        void StartKeyboard(string model)
        {
            Write("keyboard.txt", model);
            Core.keyController.Start();
        }

        void SetGpu(float temp, float usage)
        {
            // Replaces the GPU list outright, with gpuToUse pointing at its only entry, so the
            // test needs no sensor file for the GPU.
            Core.gpus = new List<Core.GPUObject> { new Core.GPUObject("GeForce", true) { coreTemp = temp, coreUsage = usage } };
            Core.gpuToUse = 0;
        }

        [Theory]
        [InlineData("K70 RGB", true, "CUE Started with ")]
        [InlineData(null, true, "ErrorCode: ServerNotFound")]
        [InlineData(null, false, "CUE Wrapper Exception!")]
        public void StartReportsWhetherTheSdkStarted(string model, bool setting, string expected)
        {
            // With a model in the file the SDK starts and keyboard is set. With the setting but no
            // file it reports ServerNotFound. With the setting cleared too it reports the wrapper
            // exception. In both failing cases keyboard stays null.
            if (model != null) Write("keyboard.txt", model);
            if (!setting) Environment.SetEnvironmentVariable("CUE_KEYBOARD_FILE", null);
            string output = Run("", Core.keyController.Start);
            Assert.Contains(expected, output);
            Assert.Equal(model != null, Core.keyController.keyboard != null);
        }

        [Fact]
        public void HelpListsTheCommandsUntilEnter()
        {
            // Occurrences are counted by splitting: two prompts cut the output into three pieces,
            // hence the minus one.
            string output = Menu("-h\n\n-q\n");
            Assert.Contains("-g - Select gpu to use.", output);
            Assert.Equal(2, output.Split(new[] { "Use -h for help" }, StringSplitOptions.None).Length - 1);
        }

        [Theory]
        [InlineData("-s", false, true)]
        [InlineData("-e", true, false)]
        public void StartAndEndSwitchMonitoring(string command, bool before, bool after)
        {
            // -s must turn runLoop on from off and -e must turn it off from on, so each case
            // starts from the opposite value.
            Core.runLoop = before;
            Menu(command + "\n-q\n");
            Assert.Equal(after, Core.runLoop);
        }

        [Fact]
        public void QuitEndsTheMenuAndTheMainLoop()
        {
            Menu("-q\n");
            Assert.False(Core.isRunning);
        }

        [Fact]
        public void MonitoringPaintsTheSensorsOnTheKeyboardFile()
        {
            // Expected lines take the form "KeyId #RRGGBB". Except leaves whichever of them the
            // colours file lacks, so an empty result means all are present, whatever else the file
            // holds.
            StartKeyboard("K70 RGB");
            Write("sensors.txt", Cpu + "CPU Total | Load | 50", Cpu + "CPU Core #1 | Temperature | 40",
                Ram + "Memory | Load | 20", "GpuNvidia | GeForce | GPU Core | Load | 20", "GpuNvidia | GeForce | GPU Core | Temperature | 90");
            Core.mainStart();
            Core.mainUpdate(0.075);
            Core.mainUpdate(0.075);
            string[] lit = { "D4 #00FF00", "D5 #AFD7FF", "MinusAndUnderscore #FF0000", "D0 #CDFFCD", "F3 #FFFFFF", "F4 #282828" };
            Assert.Empty(lit.Except(File.ReadAllLines(Path.Combine(dir, "colours.txt"))));

            // With CPU total load raised from 50 to 90, D6 must also show green.
            Write("sensors.txt", Cpu + "CPU Total | Load | 90", Cpu + "CPU Core #1 | Temperature | 40");
            Core.mainUpdate(0.075);
            Core.mainUpdate(0.075);
            Assert.Contains("D6 #00FF00", File.ReadAllLines(Path.Combine(dir, "colours.txt")));
        }

        [Fact]
        public void GpuSelectionRefusesBadNumbersThenTakesAGoodOne()
        {
            Write("sensors.txt", "GpuNvidia | GeForce | GPU Core | Load | 1", "GpuAti | Radeon | GPU Core | Load | 1");
            Core.mainStart();
            // With two GPUs at indices 0 and 1, 2 is out of range and x is not a number. Two
            // refusals come before 1 is taken, which selects Radeon from the second sensor line.
            string output = Menu("-g\n2\nx\n1\n-q\n");
            Assert.Contains("0: GeForce", output);
            Assert.Equal(2, output.Split(new[] { "Invalid selection." }, StringSplitOptions.None).Length - 1);
            Assert.Equal(1, Core.gpuToUse);
            Assert.Contains("Selected GPU: Radeon", output);
        }

        [Fact]
        public void ReconnectFindsAKeyboardPluggedInLater()
        {
            // No keyboard file exists yet, so Start fails and keyboard stays null; once the file
            // exists, the -c command must start the SDK again.
            Run("", Core.keyController.Start);
            Assert.Null(Core.keyController.keyboard);
            Write("keyboard.txt", "K70 RGB");
            Assert.Contains("CUE Started with", Menu("-c\n\n-q\n"));
            Assert.NotNull(Core.keyController.keyboard);
        }

        [Fact]
        public void WrongCommandIsRefused()
        {
            Assert.Contains("Invalid Input Given", Menu("-x\n\n-q\n"));
        }

        [Theory]
        [InlineData("K70 RGB", true)]
        [InlineData("K65 LUX RGB", false)]
        public void OnlyKeyboardsWithANumberPadGetItsGroups(string model, bool numpad)
        {
            // KeyGroups is static, so it is cleared first; otherwise groups left by an earlier K70
            // run would leak into the K65 case. Either model must get a six-key CPU bar.
            KeyGroups.numpad = null;
            KeyGroups.numpadDigital = null;
            StartKeyboard(model);
            Assert.Equal(numpad, KeyGroups.numpad != null && KeyGroups.numpadDigital.All(g => g != null));
            Assert.Equal(6, KeyGroups.CPUBar.Keys.Count());
        }

        [Theory]
        [InlineData(40f, 50f, "#00FF00")]
        [InlineData(65f, 70f, "#FFFF00")]
        [InlineData(77.5f, 80f, "#FF7F00")]
        [InlineData(90f, 90f, "#FF0000")]
        public void TemperatureColoursRampFromGreenToRed(float cpuTemp, float gpuTemp, string colour)
        {
            // Each case pairs a CPU and a GPU temperature that must give the same colour, read
            // from D1 and EqualsAndPlus; e.g. 77.5 and 80 both give #FF7F00.
            StartKeyboard("K70 RGB");
            SetGpu(gpuTemp, 100);
            Core.cpuTemp = cpuTemp;
            Core.cpuUsage = 100;
            Core.keyController.Update(0);
            Assert.Equal(colour, Colour(CorsairKeyboardKeyId.D1));
            Assert.Equal(colour, Colour(CorsairKeyboardKeyId.EqualsAndPlus));
        }

        [Theory]
        [InlineData(2f, "000000", "000000", "000000000000")]
        [InlineData(5f, "100000", "000001", "100000000000")]
        [InlineData(50f, "111100", "001111", "111111100000")]
        [InlineData(83f, "111111", "111111", "111111111110")]
        [InlineData(88f, "111111", "111111", "111111111111")]
        public void LoadBandsLightKeysFromTheGaugesStart(float load, string cpu, string gpu, string ram)
        {
            StartKeyboard("K70 RGB");
            SetGpu(0, load);
            Core.cpuTemp = 0;
            Core.cpuUsage = load;
            Core.ramUsage = load;
            Core.keyController.Update(0);
            // Builds a 0/1 string over consecutive key ids, with 1 where the key shows the given
            // colour. Ids 101 to 112 hold the CPU gauge then the GPU gauge, and ids 2 to 13 hold
            // the RAM gauge. At load 50, four of six CPU keys light from the low id and four GPU
            // keys from the high id, and seven of twelve RAM keys light. At load 2 none light, and
            // at 88 all do.
            Func<int, int, string, string> lit = (from, count, on) => string.Concat(Enumerable.Range(from, count)
                .Select(id => Colour((CorsairKeyboardKeyId)id) == on ? "1" : "0"));
            Assert.Equal(cpu + gpu, lit(101, 12, "#00FF00"));
            Assert.Equal(ram, lit(2, 12, "#FFFFFF"));
        }

        [Theory]
        [InlineData(true, 60f, 40f)]
        [InlineData(false, 35f, 75f)]
        public void SensorsGiveTheLoads(bool summaries, float cpuUsage, float ramUsage)
        {
            // Without the summary lines, CPU usage is the core average (10+20+30+80)/4 = 35 and
            // RAM usage is used over used plus available, 6/(6+2) = 75. With them, CPU Total 60
            // and Memory Load 40 are taken instead. Temperature is (40+50)/2 = 45 either way.
            List<string> lines = new List<string> { Cpu + "CPU Core #1 | Load | 10", Cpu + "CPU Core #2 | Load | 20",
                Cpu + "CPU Core #3 | Load | 30", Cpu + "CPU Core #4 | Load | 80", Cpu + "CPU Core #1 | Temperature | 40",
                Cpu + "CPU Core #2 | Temperature | 50", Ram + "Used Memory | Data | 6", Ram + "Available Memory | Data | 2" };
            if (summaries) lines.AddRange(new[] { Cpu + "CPU Total | Load | 60", Ram + "Memory | Load | 40" });
            Write("sensors.txt", lines.ToArray());
            Core.mainStart();
            Core.mainUpdate(0.075);
            Assert.Equal(cpuUsage, Core.cpuUsage);
            Assert.Equal(45f, Core.cpuTemp);
            Assert.Equal(ramUsage, Core.ramUsage);
        }

        [Fact]
        public void CpuWithoutCoreSensorsReadsZeroNotNaN()
        {
            // Neither sensor is named "CPU Core #", so there are no core readings to average;
            // usage and temperature must come out 0 rather than the NaN of 0/0.
            Write("sensors.txt", Cpu + "Package | Temperature | 60", Cpu + "Core #1 | Load | 30");
            Core.mainStart();
            Core.mainUpdate(0.075);
            Assert.Equal(0f, Core.cpuUsage);
            Assert.Equal(0f, Core.cpuTemp);
        }
    }
}
