/*
 * Runs the simulation at each angle in PolarizerAnglesDegrees, with the left polarizer at 0
 * degrees, and prints each report; an optional first argument sets the run count.
 */
using System;

namespace QuantumEntanglement.Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            int numberOfRuns = 100000;
            if (args.Length > 0)
                numberOfRuns = int.Parse(args[0]);

            QuantumEntanglement qe = new QuantumEntanglement();
            foreach (double angle in qe.PolarizerAnglesDegrees)
            {
                // Clearing first keeps each printed report to the current angle's tallies.
                qe.Clear();
                qe.Run(numberOfRuns, 0, angle);
                Console.WriteLine("\r\nLeft 0 deg, right " + angle + " deg:" + qe.report());
            }
        }
    }
}
