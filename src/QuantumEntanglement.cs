/*
 * Simulates signal pairs with random polarization angles passing through a left and a right
 * polarizer, each split into two perpendicular detector channels, and tallies which channels fire.
 * Each run projects a fixed-amplitude signal onto the four channels, adds random noise to each and
 * compares the magnitude with a threshold. The counters add up across Run calls until Clear resets
 * them. The percentage properties and report derive their figures from those counters.
 */
using System;
using System.Windows.Forms;

namespace QuantumEntanglement
{
    public class QuantumEntanglement
    {

        public double DetectorNoiseSignalLevel = 100.0;
        /// <summary>
        /// Defaults to 166. With amplitude 100 and noise within ±100 a channel level reaches at
        /// most 200, so a channel fires only when its projection is strong and the noise pushes it
        /// the same way.
        /// </summary>
        public double DetectorThrehsold = 150.0 + 16.0;
        public double SignalAmplitide = 100.0;
        public bool useSquareNoiseValue = false;
        public double[] PolarizerAnglesDegrees = { 0, 22.5, 45, 67.5, 90 };
        public Random RND = new Random();
        public int Single00 = 0;
        public int Single10 = 0;
        public int Single01 = 0;
        public int Single11 = 0;
        public int Neither = 0;
        public int DoubleDetects = 0;
        public int SingleEither = 0;
        public int TotalRuns = 0;


        public void Clear()
        {
            Single00 = 0;
            Single10 = 0;
            Single01 = 0;
            Single11 = 0;
            Neither = 0;
            DoubleDetects = 0;
            SingleEither = 0;
            TotalRuns = 0;
        }


        private double getRandomAngleInRadians()
        {
            return RND.NextDouble() * 2.0 * Math.PI;
        }


        public double getNoiseSignal()
        {
            // Uniform in [-L, L), so with L = 100 the noise lies in [-100, 100). Squaring widens
            // that range to [-L², L²).
            double sig = RND.NextDouble() * 2.0 * DetectorNoiseSignalLevel - DetectorNoiseSignalLevel;
            // Squared noise keeps the sign of sig, and is zero when sig is zero.
            if (useSquareNoiseValue) return sig * Math.Abs(sig);
            else return sig;
        }


        public bool detect(double signalLevel)
        {
            // The absolute value lets a strongly negative projection fire a channel just as a
            // positive one does.
            double level = Math.Abs(getNoiseSignal() + signalLevel);
            return (level > DetectorThrehsold);
        }



        public void Run(int numberOfRuns, double leftPolarizerAngleDeg, double rightPolarizerAngleDeg,
            double detectionThresh = 0)
        {
            // The new threshold persists for later runs. The default of 0, or any value of 20 or
            // less, keeps the current threshold.
            if (detectionThresh > 20)
                DetectorThrehsold = detectionThresh;
            double leftPolarizerAngleRad = leftPolarizerAngleDeg * Math.PI / 180;
            double rightPolarizerAngleRad = rightPolarizerAngleDeg * Math.PI / 180;

            double cosLeft = Math.Cos(leftPolarizerAngleRad);
            double sinLeft = Math.Sin(leftPolarizerAngleRad);

            double cosRight = Math.Cos(rightPolarizerAngleRad);
            double sinRight = Math.Sin(rightPolarizerAngleRad);




            for (int i = 0; i < numberOfRuns; i++)
            {
                double signalAngle = getRandomAngleInRadians();
                double vertical = SignalAmplitide * Math.Cos(signalAngle);
                double horizontal = SignalAmplitide * Math.Sin(signalAngle);


                // Rotates the signal into the left polarizer's frame: level00 is the component
                // along its axis and level01 the perpendicular one. At 0° these are simply
                // vertical and horizontal.
                double level00 = cosLeft * vertical + sinLeft * horizontal;
                double level01 = -sinLeft * vertical + cosLeft * horizontal;

                double level10 = cosRight * vertical + sinRight * horizontal;
                double level11 = -sinRight * vertical + cosRight * horizontal;

                bool det00 = detect(level00);
                bool det01 = detect(level01);
                bool det10 = detect(level10);
                bool det11 = detect(level11);

                TotalRuns++;

                // The order matters. Both channels firing on either side counts first, then no
                // channel at all, then one side silent. What remains has exactly one channel per
                // side and goes to a coincidence counter: det00 with det10 goes to Single00, det00
                // with det11 to Single01, det01 with det10 to Single10, and det01 with det11 to
                // Single11.
                if ((det00 && det01) || (det10 && det11)) DoubleDetects++;
                else
                    if (!det00 && !det01 && !det10 && !det11)
                        Neither++;
                    else
                        if ((!det00 && !det01) || (!det10 && !det11))
                            SingleEither++;
                        else
                            if (det00)
                                if (det10)
                                    Single00++;
                                else
                                    Single01++;
                            else
                                if (det10)
                                    Single10++;
                                else Single11++;
            }
        }


        public int CoincidentCount
        {
            get
            {
                // Counts only the runs in which exactly one channel fired on each side.
                return Single00 + Single01 + Single10 + Single11;
            }
        }

        public double SamePcnt
        {
            get
            {
                int count = CoincidentCount;
                int same = Single00 + Single11;
                // When no coincidences have been counted, this gives 0.0 / 0, which is NaN rather
                // than an exception.
                return (double)same / count * 100.0;
            }
        }


        public double DiffPcnt
        {
            get
            {
                int count = CoincidentCount;
                int diff = Single01 + Single10;
                return (double)diff / count * 100.0;
            }
        }


        /// <summary>
        /// Lists every counter on its own CRLF-prefixed line, then recomputes the coincidence
        /// percentages exactly as SamePcnt and DiffPcnt do, so it shows NaN in the same case.
        /// </summary>
        public string report()
        {
            string S = "";
            S += "\r\n Single00=" + Single00;
            S += "\r\n Single10=" + Single10;
            S += "\r\n Single01=" + Single01;
            S += "\r\n Single11=" + Single11;
            S += "\r\n Neither=" + Neither;
            S += "\r\n DoubleDetects=" + DoubleDetects;
            S += "\r\n SingleEither=" + SingleEither;
            S += "\r\n TotalRuns=" + TotalRuns;
            S += "\r\n";

            int cnt = CoincidentCount;
            int same = Single00 + Single11;
            int diff = Single01 + Single10;
            double diffPercent = (double)diff / cnt * 100;
            double samePercent = (double)same / cnt * 100.0;

            S += "\r\n Coinc Cnt=" + cnt;
            S += "\r\n Same=" + samePercent.ToString("0.0") + " %";
            S += "\r\n Diff=" + diffPercent.ToString("0.0") + " %";


            return S;
        }

    }
}
