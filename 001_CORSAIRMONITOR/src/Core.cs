/*
 * Polls system sensors through OpenHardwareMonitor and keeps the latest CPU, RAM and per-GPU
 * readings in static fields for other code to read. mainStart must run first: it opens the
 * Computer and builds the gpus list from the AMD and Nvidia devices it finds, and mainUpdate
 * depends on both. Each mainUpdate call first advances the keyboard controller when a keyboard is
 * present. It then refreshes every hardware item and routes it by type to a reader that overwrites
 * the shared fields. The GPU readers find their GPUObject by matching the IHardware reference
 * stored at start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenHardwareMonitor.Hardware;

namespace CORSAIR_MONITOR
{
    static class Core
    {
        static Computer thisComputer;

        // CPU
        public const float cpuTempLower = 40;
        public const float cpuTempUpper = 90;
        /// <summary>
        /// Set again on every CPU read from the hardware name, so it reflects the last CPU seen.
        /// </summary>
        public static bool isIntel = false;
        public static float cpuUsage = 0;
        public static float cpuTemp = 0;

        // RAM
        public static float ramTotal = 0;
        public static float ramCurrent = 0;
        public static float ramUsage = 0;

        // GPU
        public const float gpuTempLower = 50;
        public const float gpuTempUpper = 90;
        /// <summary>
        /// Index into gpus of the chosen GPU; mainStart resets it to 0 and the input menu's GPU
        /// picker changes it.
        /// </summary>
        public static int gpuToUse = 0;

        /// <summary>
        /// One graphics device: hardware is the reference used to route sensor updates back to this
        /// entry, and coreUsage and coreTemp keep the last non-null GPU Core readings.
        /// </summary>
        public class GPUObject
        {
            public string name;
            public IHardware hardware;
            public bool isNvidia;

            public float coreUsage;
            public float coreTemp;

            public GPUObject(string iName, bool iIsNvidia)
            {
                name = iName;
                isNvidia = iIsNvidia;
            }
        }

        public static List<GPUObject> gpus;
        
        public static KeyLighter keyController = new KeyLighter();
        /// <summary>
        /// Run flags shared with the input handler: quit clears isRunning, and the start and end
        /// commands set and clear runLoop.
        /// </summary>
        public static bool isRunning = false;
        public static bool runLoop = false;
        /// <summary>
        /// Starts the main open processes for our livemonitor object. 
        /// </summary>
        public static void mainStart()
        {
            thisComputer = new Computer();
            thisComputer.Open();
            thisComputer.CPUEnabled = true;
            thisComputer.RAMEnabled = true;
            thisComputer.GPUEnabled = true;
            // The list is rebuilt from scratch, so calling mainStart again discards the earlier
            // GPU entries and resets the selection.
            gpus = new List<GPUObject>();
            gpuToUse = 0;

            // Only AMD (GpuAti) and Nvidia devices become GPUObjects; list order follows the
            // Hardware enumeration, and gpuToUse indexes that order.
            foreach (var hardware in thisComputer.Hardware)
            {
                if(hardware.HardwareType == HardwareType.GpuAti)
                {
                    gpus.Add(new GPUObject(hardware.Name, false) { hardware = hardware });
                }
                if (hardware.HardwareType == HardwareType.GpuNvidia)
                {
                    gpus.Add(new GPUObject(hardware.Name, true) { hardware = hardware });
                }
            }
        }

        /// <summary>
        /// Main update call for any monitoring miscalculations.
        /// </summary>
        /// <param name="dt"></param>
        public static void mainUpdate(double dt)
        {
            // Keyboard work is skipped while no keyboard is connected, so sensor polling still
            // runs without one.
            if(keyController.keyboard != null)
            {
                keyController.Update(dt);
                keyController.keyboard.Update(true);
            }
                 
            foreach (var hardware in thisComputer.Hardware)
            {
                // Update refreshes sensor values before the reader reads them; hardware types not
                // listed below are updated but otherwise ignored.
                hardware.Update();
                switch (hardware.HardwareType)
                {
                    case HardwareType.CPU:
                        readCPU(hardware);
                        break;
                    case HardwareType.RAM:
                        readRAM(hardware);
                        break;
                    case HardwareType.GpuNvidia:
                        readGPUNvidia(hardware);
                        break;
                    case HardwareType.GpuAti:
                        readGPUAMD(hardware);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the cpus hardware setup for average use, and temperature
        /// </summary>
        /// <param name="hardware"></param>
        static void readCPU(IHardware hardware)
        {
            hardware.Update();
            // The check ignores case, so a name containing "Intel" sets the flag, and any other
            // CPU name clears it.
            if (hardware.Name.ToLower().Contains("intel")) isIntel = true;
            else isIntel = false;

            List<float?> temps = new List<float?>();
            List<float?> usages = new List<float?>();
            // Starts at 0 so the averaging fallback below runs unless a CPU Total sensor reports a
            // non-zero value.
            float? overrideCpuUsage = 0;
            
            foreach (var sensor in hardware.Sensors)
            {
                // Matched by name alone with no sensor type check, so if several sensors match,
                // the last one in the list wins.
                if(sensor.Name.Contains("CPU Total"))
                {
                    overrideCpuUsage = sensor.Value;
                }
                if (sensor.Name.Contains("CPU Core") && sensor.SensorType == SensorType.Load)
                {
                    usages.Add(sensor.Value);
                }
                if (sensor.Name.Contains("CPU Core") && sensor.SensorType == SensorType.Temperature)
                {
                    temps.Add(sensor.Value);
                }
            }

            // Fallback averages the per-core loads that have values: cores at 20 and 40 give 30,
            // and with no valued cores the result is 0.
            if(overrideCpuUsage == 0 || overrideCpuUsage.HasValue == false)
            { 
                float thisTotal = 0;
                float count = 0;
                foreach (var usage in usages)
                {
                    if(usage.HasValue)
                    {
                        thisTotal = thisTotal + usage.Value;
                        count += 1;
                    }
                }
                cpuUsage = count > 0 ? thisTotal / count : 0;
            }
            else
            {
                cpuUsage = overrideCpuUsage.Value;
            }

            // Core temperatures are averaged the same way and null readings are skipped: 50, 60
            // and null give 55.
            float thisCoreTotal = 0;
            float countTotal = 0;
            foreach (var temp in temps)
            {
                if (temp.HasValue)
                {
                    thisCoreTotal = thisCoreTotal + temp.Value;
                    countTotal += 1;
                }
            }
            cpuTemp = countTotal > 0 ? thisCoreTotal / countTotal : 0;
        }

        /// <summary>
        /// Reads the ram hardware.
        /// </summary>
        /// <param name="hardware"></param>
        static void readRAM(IHardware hardware)
        {
            // The totals reset on each call, but ramCurrent keeps its previous value if no Used
            // Memory sensor appears.
            ramTotal = 0;
            ramUsage = 0;
            
            foreach (var sensor in hardware.Sensors)
            {
                // The total is used plus available memory, so both sensors must be present for
                // ramTotal to cover all memory.
                if(sensor.Name == "Used Memory" && sensor.Value != null)
                {
                    ramTotal += sensor.Value.Value;
                    ramCurrent = sensor.Value.Value;
                }
                if (sensor.Name == "Available Memory" && sensor.Value != null)
                    ramTotal += sensor.Value.Value;
                if (sensor.Name == "Memory" && sensor.Value != null)
                {
                    ramUsage = sensor.Value.Value;
                }
            }

            // If no Memory load sensor gave a non-zero value, the percentage is derived instead:
            // used 6 and available 10 make a total of 16, and 6 / 16 * 100 = 37.5.
            if(ramUsage == 0)
            {
                ramUsage = (ramCurrent / ramTotal) * 100;
            }
        }

        static void readGPUNvidia(IHardware hardware)
        {
            // Finds the GPUObject that mainStart created for this device by reference equality.
            int index = 0;
            for (int i = 0; i < gpus.Count; i++)
            {
                if (gpus[i].hardware == hardware)
                {
                    index = i;
                    break;
                }
            }

            foreach (var sensor in hardware.Sensors)
            {
                // Only GPU Core temperature and load sensors that have a value update the entry,
                // so a missing reading keeps the previous value.
                if (sensor.Name.Contains("GPU Core") && sensor.SensorType == SensorType.Temperature && sensor.Value.HasValue)
                {
                    gpus[index].coreTemp = sensor.Value.Value;
                }
                if (sensor.Name.Contains("GPU Core") && sensor.SensorType == SensorType.Load && sensor.Value.HasValue)
                {
                    gpus[index].coreUsage = sensor.Value.Value;
                }
            }
        }

        /// <summary>
        /// Uses the same lookup and sensor matching as the Nvidia reader; only the dispatch case in
        /// mainUpdate differs.
        /// </summary>
        static void readGPUAMD(IHardware hardware)
        {
            int index = 0;
            for (int i = 0; i < gpus.Count; i++)
            {
                if(gpus[i].hardware == hardware)
                {
                    index = i;
                    break;
                }
            }
            foreach (var sensor in hardware.Sensors)
            {
                if (sensor.Name.Contains("GPU Core") && sensor.SensorType == SensorType.Temperature && sensor.Value.HasValue)
                {
                    gpus[index].coreTemp = sensor.Value.Value;
                }
                if (sensor.Name.Contains("GPU Core") && sensor.SensorType == SensorType.Load && sensor.Value.HasValue)
                {
                    gpus[index].coreUsage = sensor.Value.Value;
                }
            }
        }

        /// <summary>
        /// Caps only the upper side: clampInt(12, 10) returns 10, while clampInt(-3, 10) returns -3
        /// unchanged.
        /// </summary>
        public static int clampInt(int i, int clamp)
        {
            if (i > clamp)
                return clamp;
            return i;
        }
    }
}
