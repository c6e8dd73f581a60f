/*
 * Starts one task per configured worker, all sharing a single cancellation token; on stop it
 * cancels that token and waits for every task to finish.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MfpService.Logic.Contracts;
using MfpService.Services.Contracts;

namespace MfpService.Logic
{
    public class MfpServiceWorker : IMfpServiceWorker
    {
        private readonly IConfigurationService _configurationService;
        private readonly IWorkerFactory _workerFactory;
        private CancellationTokenSource _cancellation;
        private IEnumerable<Task> _workerTasks;

        public MfpServiceWorker(IConfigurationService configurationService, IWorkerFactory workerFactory)
        {
            _configurationService = configurationService;
            _workerFactory = workerFactory;
            _workerTasks = Enumerable.Empty<Task>();
        }

        public void Start()
        {
            _cancellation = new CancellationTokenSource();
            var token = _cancellation.Token;

            var config = _configurationService.Configuration;
            var workers = _workerFactory.CreateWorkers(config);
            // ToList runs each Run call now, so the workers start immediately rather than when the
            // tasks are first enumerated.
            _workerTasks = workers.Select(w => w.Run(token)).ToList();
        }

        public async Task Stop()
        {
            // Stop needs a prior Start, because before it the token source is null.
            _cancellation.Cancel();
            await Task.WhenAll(_workerTasks);
        }
    }
}
