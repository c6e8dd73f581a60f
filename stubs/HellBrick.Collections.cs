// Stand-in for HellBrick.Collections (not served on the package registry): an awaitable queue on the BCL.
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace HellBrick.Collections
{
    public interface IAsyncCollection<T>
    {
        void Add(T item);

        Task<T> TakeAsync(CancellationToken cancellationToken);
    }

    public class AsyncQueue<T> : IAsyncCollection<T>
    {
        private readonly ConcurrentQueue<T> _items = new ConcurrentQueue<T>();
        private readonly SemaphoreSlim _available = new SemaphoreSlim(0);

        public void Add(T item)
        {
            _items.Enqueue(item);
            _available.Release();
        }

        public async Task<T> TakeAsync(CancellationToken cancellationToken)
        {
            await _available.WaitAsync(cancellationToken);
            _items.TryDequeue(out var item);
            return item;
        }
    }
}
