/*
 * Settings that every scenario class inherits: a name, a disabled flag and a TIFF extension.
 */
namespace MfpService.DTO
{
    public class ScenarioConfigurationBase
    {
        public ScenarioConfigurationBase()
        {
            // This default stays unless a setter replaces it.
            this.TiffExtension = "TIFF";
        }

        public string Name { get; set; }

        public bool Disabled { get; set; }

        public string TiffExtension { get; set; }
    }
}
