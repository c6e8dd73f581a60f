/*
 * Check-workflow scenario settings that add only a destination string to the shared base.
 */
namespace MfpService.DTO.Workflows.Check
{
    public class Scenario1 : ScenarioConfigurationBase
    {
        public string Destination { get; set; }
    }
}
