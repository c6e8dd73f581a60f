/*
 * Contract for starting and stopping all configured workers together.
 */
using System.Threading.Tasks;

namespace MfpService.Logic.Contracts
{
    public interface IMfpServiceWorker
    {
        void Start();
        Task Stop();
    }
}
