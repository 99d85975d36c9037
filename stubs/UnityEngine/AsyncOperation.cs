// Stand-in for Unity's AsyncOperation (yieldable and, as the game needs, awaitable on the loop thread).
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private readonly TaskCompletionSource<bool> _tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        private Action<AsyncOperation> _completed;
        private bool _isDone;
        private float _progress;

        public AsyncOperation()
        {
        }

        public bool isDone => _isDone;

        public float progress => _isDone ? 1f : _progress;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (_isDone)
                {
                    value?.Invoke(this);
                }
                else
                {
                    _completed += value;
                }
            }
            remove => _completed -= value;
        }

        internal override bool KeepWaiting => !_isDone;

        internal void SetProgress(float value) => _progress = value;

        // Marks the operation done on the loop thread: raises completed, then resumes awaiters
        // through the engine's SynchronizationContext.
        internal void Complete()
        {
            if (_isDone)
            {
                return;
            }
            _isDone = true;
            _progress = 1f;
            var handlers = _completed;
            _completed = null;
            try
            {
                handlers?.Invoke(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            _tcs.TrySetResult(true);
        }

        public TaskAwaiter GetAwaiter() => ((Task)_tcs.Task).GetAwaiter();
    }
}
