/*
 * Runs the conversion, first changing the classic-view setting when the first argument is
 * /SetClassicView.
 */
using System;

using AppLibGenerator.Properties;


using AppLibrary;

namespace AppLibGenerator
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "/SetClassicView")
            {
                ClassViewSwitchManager.ChangeClassicViewSetting();
            }

            try
            {
                new ConversionManager();
            }
            catch (Exception ex)
            {
                // Failures are printed in red and the color is then reset to gray, so the process
                // ends normally instead of crashing.
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(Resource.ErrorOccurredMessage);
                Console.WriteLine(ex);
                Console.ForegroundColor = ConsoleColor.Gray;
            }
        }
    }
}
