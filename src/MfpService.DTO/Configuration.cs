/*
 * Root settings object holding one check workflow and one Hq workflow.
 */
using MfpService.DTO.Workflows;

namespace MfpService.DTO
{
    public class Configuration
    {
        public CheckWorkflow CheckWorkflow { get; set; }

        public HqWorkflow HqWorkflow { get; set; }
    }
}
