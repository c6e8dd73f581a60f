/*
 * Builds one worker per enabled scenario of each kind in the check and HQ sections of the
 * configuration, each from its own scenario settings. A missing section or scenario list
 * contributes no workers.
 */
using System.Collections.Generic;
using System.Linq;
using MfpService.DTO;
using MfpService.Logic.CheckWorkflow;
using MfpService.Logic.Contracts;
using MfpService.Logic.HqWorkflow;
using CheckScenario1 = MfpService.DTO.Workflows.Check.Scenario1;
using CheckScenario2 = MfpService.DTO.Workflows.Check.Scenario2;
using HqScenario1 = MfpService.DTO.Workflows.Hq.Scenario1;
using HqScenario2 = MfpService.DTO.Workflows.Hq.Scenario2;

namespace MfpService.Logic
{
    public class WorkerFactory : IWorkerFactory
    {
        private void AddWorkers<T, S>(List<IWorker> workers, IEnumerable<S> scenarios, System.Func<S, T> creator)
            where T : IWorker
            where S : ScenarioConfigurationBase
        {
            // Disabled scenarios are filtered out, and a null list yields nothing through the
            // null-conditional and ??. AddRange enumerates at once, so each worker constructor
            // runs here and a missing folder's ArgumentException escapes CreateWorkers.
            workers.AddRange(scenarios?.Where(s => !s.Disabled)
                                       .Select(creator)
                                       .Cast<IWorker>()
                             ?? Enumerable.Empty<IWorker>());
        }

        public IEnumerable<IWorker> CreateWorkers(Configuration config)
        {
            var workers = new List<IWorker>();

            // ReSharper disable once ConditionIsAlwaysTrueOrFalse
            if (config.CheckWorkflow != null)
            {
                // The lambda's parameter type picks S and the concrete constructor, since the
                // check and HQ scenario types share names.
                AddWorkers(workers, config.CheckWorkflow.Scenarios1, (CheckScenario1 s) => new CheckWorkflow.Scenario1Worker(s));
                AddWorkers(workers, config.CheckWorkflow.Scenarios2, (CheckScenario2 s) => new CheckWorkflow.Scenario2Worker(s));
            }
            // ReSharper disable once ConditionIsAlwaysTrueOrFalse
            if (config.HqWorkflow != null)
            {
                AddWorkers(workers, config.HqWorkflow.Scenarios1, (HqScenario1 s) => new HqWorkflow.Scenario1Worker(s));
                AddWorkers(workers, config.HqWorkflow.Scenarios2, (HqScenario2 s) => new HqWorkflow.Scenario2Worker(s));
            }

            return workers;
        }
    }
}
