/*
 * Check-workflow scenario settings that add a temporary folder and a destination string.
 */
namespace MfpService.DTO.Workflows.Check
{
    public class Scenario2 : ScenarioConfigurationBase
    {
        public string TempFolder { get; set; }

        public string Destination { get; set; }
    }
}
