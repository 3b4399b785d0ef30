/*
 * Checks the simulator through its counters, percentages, report text and detector helpers. Each
 * test builds its own instance through Seeded, so the statistical thresholds give the same result
 * every time. Clear is called between runs wherever a check needs fresh tallies.
 */
using System;
using Xunit;

namespace QuantumEntanglement.Tests
{
    public class QuantumEntanglementTests
    {
        private static QuantumEntanglement Seeded()
        {
            QuantumEntanglement qe = new QuantumEntanglement();
            // The fixed seed makes the RND draws repeat from one test run to the next.
            qe.RND = new Random(12345);
            return qe;
        }


        [Fact]
        public void RunTalliesEveryRunAndAlignedPolarizersAgree()
        {
            QuantumEntanglement qe = Seeded();
            qe.Run(20000, 0, 0);
            Assert.Equal(20000, qe.TotalRuns);
            // The four outcome classes must together account for every run.
            Assert.Equal(qe.TotalRuns, qe.Neither + qe.DoubleDetects + qe.SingleEither + qe.CoincidentCount);
            Assert.True(qe.SamePcnt > 90, "Same=" + qe.SamePcnt);

            // Clear first, so DiffPcnt comes from the 90-degree runs alone.
            qe.Clear();
            qe.Run(20000, 0, 90);
            Assert.True(qe.DiffPcnt > 90, "Diff=" + qe.DiffPcnt);
        }


        [Fact]
        public void AlignedPolarizersAt45DegreesAgree()
        {
            QuantumEntanglement qe = Seeded();
            qe.Run(20000, 45, 45);
            Assert.True(qe.SamePcnt > 90, "Same=" + qe.SamePcnt);
        }


        [Fact]
        public void RunSortsSilentAndDoubleHitRuns()
        {
            QuantumEntanglement qe = Seeded();
            // With zero noise and a threshold of 1000, every run is expected to count as Neither.
            qe.DetectorNoiseSignalLevel = 0;
            qe.Run(100, 0, 30, 1000);
            Assert.Equal(100, qe.Neither);

            qe.Clear();
            // A threshold of -1 should make both sides fire on every run, so all 100 runs are
            // DoubleDetects and none are coincidences.
            qe.DetectorThrehsold = -1;
            qe.Run(100, 0, 30);
            Assert.Equal(100, qe.DoubleDetects);
            Assert.Equal(0, qe.CoincidentCount);
        }


        [Fact]
        public void ThresholdArgumentAbove20IsKeptAnd20OrLessIsIgnored()
        {
            QuantumEntanglement qe = Seeded();
            // 120 is above 20, so it replaces the threshold. The later calls, with no value and
            // with 20, must leave it unchanged, and so must Clear.
            qe.Run(10, 0, 0, 120);
            Assert.Equal(120, qe.DetectorThrehsold);
            qe.Run(10, 0, 0);
            qe.Run(10, 0, 0, 20);
            qe.Clear();
            Assert.Equal(120, qe.DetectorThrehsold);
        }


        [Fact]
        public void ClearZeroesAllCounters()
        {
            QuantumEntanglement qe = Seeded();
            qe.Run(5000, 0, 45);
            qe.Clear();
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 0 },
                new[] { qe.Single00, qe.Single01, qe.Single10, qe.Single11,
                    qe.Neither, qe.DoubleDetects, qe.SingleEither, qe.TotalRuns });
        }


        [Fact]
        public void ReportListsCountersAndGivesNaNWithoutCoincidences()
        {
            QuantumEntanglement qe = Seeded();
            // Zero runs leave no coincidences, and both percentages are expected to be NaN.
            qe.Run(0, 0, 0);
            Assert.True(double.IsNaN(qe.SamePcnt));
            Assert.True(double.IsNaN(qe.DiffPcnt));
            string report = qe.report();
            Assert.Contains("Coinc Cnt=0", report);
            Assert.Contains("Same=NaN %", report);
            Assert.Contains("Diff=NaN %", report);

            qe.Run(20000, 0, 0);
            report = qe.report();
            foreach (string name in new[] { "Single00", "Single10", "Single01", "Single11",
                "Neither", "DoubleDetects", "SingleEither" })
                Assert.Contains(" " + name + "=", report);
            Assert.Contains("TotalRuns=20000", report);
            Assert.Contains("Coinc Cnt=" + qe.CoincidentCount, report);
            // Same is shown with one decimal place, so 93.456 appears as 93.5.
            Assert.Contains("Same=" + qe.SamePcnt.ToString("0.0") + " %", report);
        }


        [Fact]
        public void DetectorComparesWithThresholdAndNoiseStaysInRange()
        {
            QuantumEntanglement qe = Seeded();
            qe.DetectorNoiseSignalLevel = 0;
            // With no noise, detect fires only when the magnitude is strictly above the threshold:
            // 50.5 and -50.5 pass, while 50 and -49 do not.
            qe.DetectorThrehsold = 50;
            Assert.True(qe.detect(50.5));
            Assert.True(qe.detect(-50.5));
            Assert.False(qe.detect(50));
            Assert.False(qe.detect(-49));
            qe.useSquareNoiseValue = true;
            Assert.True(qe.detect(50.5));

            qe = Seeded();
            qe.DetectorNoiseSignalLevel = 10;
            // Both instances use the same seed, so each squared draw matches plain times its
            // magnitude: 3 gives 9, and -3 gives -9.
            QuantumEntanglement squared = Seeded();
            squared.DetectorNoiseSignalLevel = 10;
            squared.useSquareNoiseValue = true;
            for (int i = 0; i < 1000; i++)
            {
                double plain = qe.getNoiseSignal();
                Assert.InRange(plain, -10, 10);
                Assert.Equal(plain * Math.Abs(plain), squared.getNoiseSignal(), 9);
            }
        }
    }
}
