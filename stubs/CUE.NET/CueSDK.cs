// Stands in for CUE.NET's SDK entry, exceptions and enums. The device is the text file named by
// CUE_KEYBOARD_FILE: no setting means the SDK cannot be loaded, no file means the vendor's service
// is not there, an empty first line means no keyboard, else the first line is the keyboard's model.
using System;
using System.IO;
using System.Linq;
using CUE.NET.Devices.Generic.Enums;
using CUE.NET.Devices.Keyboard;
using CUE.NET.Exceptions;

namespace CUE.NET
{
    public static class CueSDK
    {
        public static string LoadedArchitecture { get; private set; }
        public static CorsairKeyboard KeyboardSDK { get; private set; }

        public static void Initialize(bool exclusiveAccess)
        {
            KeyboardSDK = null;
            string file = Environment.GetEnvironmentVariable("CUE_KEYBOARD_FILE");
            if (string.IsNullOrEmpty(file))
                throw new WrapperException("Can't load the CUE-SDK: CUE_KEYBOARD_FILE is not set.");
            if (!File.Exists(file))
                throw new CUEException(CorsairError.ServerNotFound);
            LoadedArchitecture = Environment.Is64BitProcess ? "x64" : "x86";
            string model = File.ReadLines(file).FirstOrDefault();
            if (!string.IsNullOrEmpty(model))
                KeyboardSDK = new CorsairKeyboard(model,
                    Environment.GetEnvironmentVariable("CUE_COLOURS_FILE") ?? file + ".colours");
        }
    }
}

namespace CUE.NET.Exceptions
{
    public class CUEException : ApplicationException
    {
        public CorsairError Error { get; private set; }
        public CUEException(CorsairError error) : base("CUE-SDK error: " + error) { Error = error; }
    }

    public class WrapperException : ApplicationException
    {
        public WrapperException(string message) : base(message) { }
    }
}

namespace CUE.NET.Devices.Generic.Enums
{
    public enum UpdateMode { Manual }
    public enum CorsairError { ServerNotFound }
}

// Imported by Program.cs, nothing used from them.
namespace CUE.NET.Devices.Mouse { }
namespace CUE.NET.Devices.Mouse.Enums { }
namespace CUE.NET.Brushes { }
