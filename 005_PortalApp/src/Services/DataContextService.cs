/*
 * Simulates a timed initialization step. InitializeAsync waits in random 100–149 ms steps until
 * 2000 ms have passed, reports progress after each step, and returns the final value for the
 * caller's next step.
 */
using PortalApp.Interfaces;

namespace PortalApp.Services
{
    public class DataContextService : IDataContextService
    {
        private Random rdm;

        public DataContextService()
        {
            rdm = new Random();
        }

        public async Task<double> InitializeAsync(IProgress<(double percentComplete, string message, string color)> progress, double current, double contribution)
        {
            double elapsed = 0;
            double startProgress = current;
            int totalDuration = 2000; // 2 seconds

            while (elapsed < totalDuration)
            {
                // random wait from 100 to 149 ms, but don't exceed total duration
                int delay = Random.Shared.Next(100, 150);
                // Shortens the last step so elapsed lands on exactly 2000. At 1950 ms, a drawn
                // delay of 120 becomes 50.
                if (elapsed + delay > totalDuration)
                    delay = (int)(totalDuration - elapsed);

                await Task.Delay(delay);

                elapsed += delay;
                double fraction = elapsed / totalDuration;
                // Progress grows linearly from the starting value by contribution times the
                // fraction done. Starting at 0.2 with contribution 0.3, it ends at exactly 0.5.
                current = startProgress + (contribution * fraction);

                progress?.Report(
                    (progress: current,
                     title: "Initializing Data Context Services",
                     status: $"{(fraction * 100):F0}% complete.")
                );
            }

            return current; // return final value
        }




    }

}
