/*
 * Contract for reading and replacing the stored configuration as a single object.
 */
using MfpService.DTO;

namespace MfpService.Services.Contracts
{
    public interface IConfigurationService
    {
        Configuration Configuration { get; set; }
    }
}
