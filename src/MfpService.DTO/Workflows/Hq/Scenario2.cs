/*
 * Hq-workflow scenario settings that repeat the Hq Scenario1 fields plus a temporary folder,
 * inheriting only from the shared base.
 */
namespace MfpService.DTO.Workflows.Hq
{
    public class Scenario2 : ScenarioConfigurationBase
    {
        public string TiffFolder { get; set; }

        public string XmlFolder { get; set; }

        public string Destination { get; set; }

        public string TempFolder { get; set; }
    }
}
