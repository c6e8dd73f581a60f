/*
 * Hq-workflow scenario settings that add TIFF folder, XML folder and destination strings to the
 * shared base.
 */
namespace MfpService.DTO.Workflows.Hq
{
    public class Scenario1 : ScenarioConfigurationBase
    {
        public string TiffFolder { get; set; }

        public string XmlFolder { get; set; }

        public string Destination { get; set; }
    }
}
