/*
 * Runs the monitor: starts a console input thread, initialises the key controller and Core, then
 * spins a loop that calls Core.mainUpdate about every 75 ms while Core.runLoop is set. When
 * Core.isRunning turns false, the input thread is aborted and the process exits.
 */
using System;
using System.Diagnostics;
using System.Threading;

using CUE.NET;
using CUE.NET.Devices.Keyboard;
using CUE.NET.Devices.Keyboard.Enums;
using CUE.NET.Devices.Keyboard.Keys;
using CUE.NET.Devices.Mouse;
using CUE.NET.Devices.Mouse.Enums;
using CUE.NET.Exceptions;
using CUE.NET.Brushes;
using CUE.NET.Devices.Generic.Enums;

namespace CORSAIR_MONITOR
{
    class Program
    {
        static void Main(string[] args)
        {
            Core.isRunning = true;

            // input console thread
            InputHandler inputter = new InputHandler();
            Thread inputThread = new Thread(inputter.handleInput);
            inputThread.Name = "Input Thread";
            // Set before Start, so the flag is already true when handleInput begins.
            inputter.isRunning = true;
            inputThread.Start();


            // CALL INIT FUNCTION //


            Core.keyController.Start();


            // Stopwatches for framerate stuff
            Stopwatch sw = new Stopwatch();
            double deltaTime = 0;
            double frameCounter = 0;

            Core.mainStart();

            do
            {
                if (Core.runLoop)
                {
                    sw.Start();
                    // main while loop
                    
                    // update roughly every 75 ms
                    if (frameCounter > 0.075)
                    {
                        frameCounter = 0;
                        sw.Restart();
                        Core.mainUpdate(deltaTime);
                    }

                    deltaTime = sw.Elapsed.TotalMilliseconds / 1000.0;
                    frameCounter = deltaTime;
                }

            } while (Core.isRunning);

            inputThread.Abort();
            Environment.Exit(0);
            
        }
    }
}
