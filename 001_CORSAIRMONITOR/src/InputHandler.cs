/*
 * Runs the console menu that drives the monitor. Each pass clears the screen, prints the
 * monitoring status and selected GPU, reads one line and maps it to a command. The commands act on
 * Core's shared fields: start and end toggle Core.runLoop, quit clears both run flags, -c restarts
 * the keyboard controller, and -g opens a picker that writes Core.gpuToUse.
 */
using System;
using System.Linq;

namespace CORSAIR_MONITOR
{
    class InputHandler
    {
        /// <summary>
        /// Controls the command loop; it starts false, so handleInput makes a single pass unless a
        /// caller sets it to true first.
        /// </summary>
        public bool isRunning = false;

        /// <summary>
        /// Initilizes a input handler that allows specific user commands.
        /// </summary>
        public InputHandler()
        {
            
        }

        /// <summary>
        /// Handles any incoming user commands.
        /// </summary>
        public void handleInput()
        {
            string input = "";

            do
            {
                Console.Clear();
                Console.WriteLine("Corsair RGB Keyboard System Monitor.");

                // Show Status here.
                if (Core.runLoop)
                    Console.WriteLine("Monitoring On.");
                else
                    Console.WriteLine("Monitoring Off.");

                // Guarded so the status screen still works before mainStart has built the list, or
                // when the stored index is out of range.
                if(Core.gpus != null && Core.gpuToUse < Core.gpus.Count && Core.gpus[Core.gpuToUse] != null)
                    Console.WriteLine("Selected GPU: " + Core.gpus[Core.gpuToUse].name);

                Console.WriteLine("Use -h for help");

                // One line is read per pass; help, -c and invalid input then wait for a second
                // Enter before the screen is redrawn.
                input = Console.ReadLine();

                // Input is lowercased first, so -S and -s are the same command; any text not
                // listed goes to the invalid-input screen.
                switch (input.ToLower())
                {
                    case "help":
                    case "-help":
                    case "h":
                    case "-h":
                    case "man":
                        Console.Clear();
                        Console.WriteLine("-s - Start the system monitoring.");
                        Console.WriteLine("-e - End the system monitoring. (Does not quit program)");
                        Console.WriteLine("-g - Select gpu to use.");
                        Console.WriteLine("-c - Try to reinitilize keyboard connection.");
                        Console.WriteLine("-q - Exits the application.");
                        Console.WriteLine("\nEnter to continue.");
                        Console.ReadLine(); // Readline again to fit the "Press enter to continue" for this menu.
                        break;

                    case "-start":
                    case "-s":
                        Core.runLoop = true;
                        break;

                    case "-g":
                        GPUSelection();
                        break;

                    case "-c":
                        Console.Clear();
                        Console.WriteLine("Attempting to reinitilize keyboard connection.");
                        Core.keyController.Start();
                        Console.WriteLine("\nEnter to continue.");
                        Console.ReadLine(); // Readline again to fit the "Press enter to continue" for this menu.
                        break;

                    case "-end":
                    case "-e":
                        Core.runLoop = false;
                        break;

                    case "-quit":
                    case "-q":
                        // Clearing both flags ends this loop and the Core-level run flag in one
                        // step.
                        Core.isRunning = false;
                        isRunning = false;
                        break;

                    default:
                        Console.Clear();
                        Console.WriteLine("Invalid Input Given");
                        Console.WriteLine("\nEnter to continue.");
                        Console.ReadLine(); // Readline again to fit the "Press enter to continue" for this menu.
                        break;
                }

            } while (isRunning);
        }

        /// <summary>
        /// Keeps prompting until a valid index is entered; the only ways out are a valid number or
        /// an empty GPU list.
        /// </summary>
        public void GPUSelection()
        {
            string input = "";

            bool inOptionWindow = true;
            bool isInputValid = true;

            do
            {
                // With no GPUs the picker returns at once and leaves gpuToUse unchanged.
                if (Core.gpus.Count > 0)
                {
                    Console.Clear();

                    if(!isInputValid)
                    {
                        Console.WriteLine("Invalid selection.");
                    }

                    for (int i = 0; i < Core.gpus.Count; i++)
                    {
                        Console.WriteLine(string.Format("{0}: {1}", i, Core.gpus[i].name));
                    }

                    Console.WriteLine("Please enter the number of the GPU you want to use.");

                    input = Console.ReadLine();
                    int selection = -1;
                    // Accepts only an integer from 0 to Count-1: with two GPUs, "1" selects index
                    // 1, while "x" or "2" is rejected and the list is redrawn under an error line.
                    isInputValid = int.TryParse(input, out selection);
                    if (selection <= -1 || selection >= Core.gpus.Count)
                        isInputValid = false;
                    if(isInputValid)
                    {
                        Core.gpuToUse = selection;
                        inOptionWindow = false;
                    }
                }
                else
                {
                    inOptionWindow = false;
                }
            } while (inOptionWindow);
        }
    }
}
