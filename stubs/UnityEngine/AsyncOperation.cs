// Stand-in for Unity's AsyncOperation (yieldable and, as the game needs, awaitable on the loop thread).
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private readonly TaskCompletionSource<bool> _tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public bool isDone { get; private set; }

        internal override bool KeepWaiting => !isDone;

        // Marks the operation done on the loop thread; awaiters resume through the engine's
        // SynchronizationContext.
        internal void Complete()
        {
            isDone = true;
            _tcs.TrySetResult(true);
        }

        public TaskAwaiter GetAwaiter() => ((Task)_tcs.Task).GetAwaiter();
    }
}
