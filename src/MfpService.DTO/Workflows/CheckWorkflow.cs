/*
 * Groups the check workflow's scenarios into two sequences, one per Check scenario class; either
 * stays null unless assigned.
 */
using System.Collections.Generic;
using MfpService.DTO.Workflows.Check;

namespace MfpService.DTO.Workflows
{
    public class CheckWorkflow
    {
        public IEnumerable<Scenario1> Scenarios1 { get; set; }

        public IEnumerable<Scenario2> Scenarios2 { get; set; }
    }
}
