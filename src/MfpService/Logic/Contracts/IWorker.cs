/*
 * A long-running worker that runs until its token is cancelled.
 */
using System.Threading;
using System.Threading.Tasks;

namespace MfpService.Logic.Contracts
{
    public interface IWorker
    {
        Task Run(CancellationToken cancellation);
    }
}
