// Stand-in for the Zenject signal add-on the game uses (written from the game's calls).
using System;
using System.Collections.Generic;

namespace Zenject
{
    /// <summary>Any signal, seen with boxed arguments (WaitForSignal).</summary>
    public interface ISignalBase
    {
        void Listen(Action<object[]> handler);

        void TryUnlisten(Action<object[]> handler);
    }

    public interface ISignal : ISignalBase
    {
        void Fire();
    }

    internal interface ISignalCoreOwner
    {
        SignalCore Core { get; }
    }

    /// <summary>
    /// Listeners and bound commands of one signal instance. Fire is synchronous: on a snapshot,
    /// the Listen handlers run first (in the order they were added), then the bound commands in
    /// binding order.
    /// </summary>
    internal sealed class SignalCore
    {
        private struct Entry
        {
            internal Delegate Key;
            internal Action<object[]> Invoke;
        }

        private readonly List<Entry> _listeners = new List<Entry>();
        private readonly List<SignalCommand> _commands = new List<SignalCommand>();

        internal void Listen(Delegate key, Action<object[]> invoke)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            _listeners.Add(new Entry { Key = key, Invoke = invoke });
        }

        internal void Unlisten(Delegate key, bool required, object signal)
        {
            for (var i = 0; i < _listeners.Count; i++)
            {
                if (Equals(_listeners[i].Key, key))
                {
                    _listeners.RemoveAt(i);
                    return;
                }
            }
            if (required)
            {
                throw new InvalidOperationException("Zenject: Unlisten of a handler that does not listen to "
                    + signal.GetType().Name);
            }
        }

        internal void AddCommand(SignalCommand command)
        {
            _commands.Add(command);
        }

        internal void Fire(object[] args)
        {
            if (_listeners.Count > 0)
            {
                foreach (var listener in _listeners.ToArray())
                {
                    listener.Invoke(args);
                }
            }
            if (_commands.Count > 0)
            {
                foreach (var command in _commands.ToArray())
                {
                    command.Run(args);
                }
            }
        }
    }

    public class Signal : ISignal, ISignalCoreOwner
    {
        private static readonly object[] NoArgs = new object[0];
        private readonly SignalCore _core = new SignalCore();

        SignalCore ISignalCoreOwner.Core => _core;

        public void Fire()
        {
            _core.Fire(NoArgs);
        }

        public void Listen(Action handler)
        {
            _core.Listen(handler, args => handler());
        }

        public void Unlisten(Action handler)
        {
            _core.Unlisten(handler, true, this);
        }

        void ISignalBase.Listen(Action<object[]> handler)
        {
            _core.Listen(handler, handler);
        }

        void ISignalBase.TryUnlisten(Action<object[]> handler)
        {
            _core.Unlisten(handler, false, this);
        }
    }

    public class Signal<T1> : ISignalBase, ISignalCoreOwner
    {
        private readonly SignalCore _core = new SignalCore();

        SignalCore ISignalCoreOwner.Core => _core;

        public void Fire(T1 p1)
        {
            _core.Fire(new object[] { p1 });
        }

        public void Listen(Action<T1> handler)
        {
            _core.Listen(handler, args => handler((T1)args[0]));
        }

        public void Unlisten(Action<T1> handler)
        {
            _core.Unlisten(handler, true, this);
        }

        void ISignalBase.Listen(Action<object[]> handler)
        {
            _core.Listen(handler, handler);
        }

        void ISignalBase.TryUnlisten(Action<object[]> handler)
        {
            _core.Unlisten(handler, false, this);
        }
    }

    public class Signal<T1, T2> : ISignalBase, ISignalCoreOwner
    {
        private readonly SignalCore _core = new SignalCore();

        SignalCore ISignalCoreOwner.Core => _core;

        public void Fire(T1 p1, T2 p2)
        {
            _core.Fire(new object[] { p1, p2 });
        }

        public void Listen(Action<T1, T2> handler)
        {
            _core.Listen(handler, args => handler((T1)args[0], (T2)args[1]));
        }

        public void Unlisten(Action<T1, T2> handler)
        {
            _core.Unlisten(handler, true, this);
        }

        void ISignalBase.Listen(Action<object[]> handler)
        {
            _core.Listen(handler, handler);
        }

        void ISignalBase.TryUnlisten(Action<object[]> handler)
        {
            _core.Unlisten(handler, false, this);
        }
    }

    public class Signal<T1, T2, T3> : ISignalBase, ISignalCoreOwner
    {
        private readonly SignalCore _core = new SignalCore();

        SignalCore ISignalCoreOwner.Core => _core;

        public void Fire(T1 p1, T2 p2, T3 p3)
        {
            _core.Fire(new object[] { p1, p2, p3 });
        }

        public void Listen(Action<T1, T2, T3> handler)
        {
            _core.Listen(handler, args => handler((T1)args[0], (T2)args[1], (T3)args[2]));
        }

        public void Unlisten(Action<T1, T2, T3> handler)
        {
            _core.Unlisten(handler, true, this);
        }

        void ISignalBase.Listen(Action<object[]> handler)
        {
            _core.Listen(handler, handler);
        }

        void ISignalBase.TryUnlisten(Action<object[]> handler)
        {
            _core.Unlisten(handler, false, this);
        }
    }

    public class Signal<T1, T2, T3, T4> : ISignalBase, ISignalCoreOwner
    {
        private readonly SignalCore _core = new SignalCore();

        SignalCore ISignalCoreOwner.Core => _core;

        public void Fire(T1 p1, T2 p2, T3 p3, T4 p4)
        {
            _core.Fire(new object[] { p1, p2, p3, p4 });
        }

        public void Listen(Action<T1, T2, T3, T4> handler)
        {
            _core.Listen(handler, args => handler((T1)args[0], (T2)args[1], (T3)args[2], (T4)args[3]));
        }

        public void Unlisten(Action<T1, T2, T3, T4> handler)
        {
            _core.Unlisten(handler, true, this);
        }

        void ISignalBase.Listen(Action<object[]> handler)
        {
            _core.Listen(handler, handler);
        }

        void ISignalBase.TryUnlisten(Action<object[]> handler)
        {
            _core.Unlisten(handler, false, this);
        }
    }
}
