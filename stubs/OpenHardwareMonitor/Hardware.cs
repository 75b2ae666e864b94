// Stands in for OpenHardwareMonitor's hardware library. The sensors are read from the text file
// named by OHM_SENSORS_FILE, one line a sensor:
//   hardware type | hardware name | sensor name | sensor type | value
// Open finds the hardware in it; each IHardware.Update reads that hardware's sensors again.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace OpenHardwareMonitor.Hardware
{
    public enum HardwareType { CPU, RAM, GpuNvidia, GpuAti }
    public enum SensorType { Load, Temperature, Data }

    public interface ISensor
    {
        string Name { get; }
        SensorType SensorType { get; }
        float? Value { get; }
    }

    public interface IHardware
    {
        string Name { get; }
        HardwareType HardwareType { get; }
        ISensor[] Sensors { get; }
        void Update();
    }

    public class Computer
    {
        readonly List<IHardware> found = new List<IHardware>();

        public bool CPUEnabled { get; set; }
        public bool RAMEnabled { get; set; }
        public bool GPUEnabled { get; set; }

        public IHardware[] Hardware
        {
            get
            {
                return found.Where(h => h.HardwareType == HardwareType.CPU ? CPUEnabled
                    : h.HardwareType == HardwareType.RAM ? RAMEnabled : GPUEnabled).ToArray();
            }
        }

        public void Open()
        {
            foreach (Sensor s in Sensor.ReadAll())
                if (!found.Any(h => h.HardwareType == s.hardwareType && h.Name == s.hardwareName))
                    found.Add(new Hardware(s.hardwareType, s.hardwareName));
        }
    }

    class Hardware : IHardware
    {
        public string Name { get; private set; }
        public HardwareType HardwareType { get; private set; }
        public ISensor[] Sensors { get; private set; }

        public Hardware(HardwareType type, string name)
        {
            HardwareType = type;
            Name = name;
            Update();
        }

        public void Update()
        {
            Sensors = Sensor.ReadAll().Where(s => s.hardwareType == HardwareType && s.hardwareName == Name).ToArray();
        }
    }

    class Sensor : ISensor
    {
        public HardwareType hardwareType;
        public string hardwareName;
        public string Name { get; set; }
        public SensorType SensorType { get; set; }
        public float? Value { get; set; }

        // Lines that do not fit the format (such as comments) are skipped; a value that is no
        // number reads as no value.
        public static List<Sensor> ReadAll()
        {
            List<Sensor> sensors = new List<Sensor>();
            string file = Environment.GetEnvironmentVariable("OHM_SENSORS_FILE");
            if (!File.Exists(file))
                return sensors;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] f = line.Split('|').Select(x => x.Trim()).ToArray();
                HardwareType hardware;
                SensorType type;
                float value;
                if (f.Length == 5 && Enum.TryParse(f[0], out hardware) && Enum.TryParse(f[3], out type))
                    sensors.Add(new Sensor { hardwareType = hardware, hardwareName = f[1], Name = f[2], SensorType = type,
                        Value = float.TryParse(f[4], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : (float?)null });
            }
            return sensors;
        }
    }
}
