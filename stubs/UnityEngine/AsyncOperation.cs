// Stand-in for Unity's AsyncOperation (yieldable and, as the game needs, awaitable on the loop thread).
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private readonly TaskCompletionSource<bool> _tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        private bool _isDone;

        internal override bool KeepWaiting => !_isDone;

        // Marks the operation done on the loop thread; awaiters resume through the engine's
        // SynchronizationContext.
        internal void Complete()
        {
            _isDone = true;
            _tcs.TrySetResult(true);
        }

        public TaskAwaiter GetAwaiter() => ((Task)_tcs.Task).GetAwaiter();
    }
}
