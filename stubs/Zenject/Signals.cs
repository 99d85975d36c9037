// Stand-in for the Zenject signal add-on the game uses (written from the game's calls).
using System;
using System.Collections.Generic;

namespace Zenject
{
    /// <summary>Any signal, seen with boxed arguments (WaitForSignal).</summary>
    public interface ISignalBase
    {
        void Listen(Action<object[]> handler) => ((ISignalCoreOwner)this).Core.Listen(handler, handler);

        void TryUnlisten(Action<object[]> handler) => ((ISignalCoreOwner)this).Core.Unlisten(handler);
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
        private readonly List<KeyValuePair<Delegate, Action<object[]>>> _listeners = new List<KeyValuePair<Delegate, Action<object[]>>>();
        private readonly List<SignalCommand> _commands = new List<SignalCommand>();

        internal void Listen(Delegate key, Action<object[]> invoke)
        {
            _listeners.Add(new KeyValuePair<Delegate, Action<object[]>>(key, invoke));
        }

        /// <summary>Removes the first listener added with this handler, if any.</summary>
        internal void Unlisten(Delegate key)
        {
            var i = _listeners.FindIndex(listener => Equals(listener.Key, key));
            if (i >= 0)
            {
                _listeners.RemoveAt(i);
            }
        }

        internal void AddCommand(SignalCommand command)
        {
            _commands.Add(command);
        }

        internal void Fire(params object[] args)
        {
            foreach (var listener in _listeners.ToArray())
            {
                listener.Value(args);
            }
            foreach (var command in _commands.ToArray())
            {
                command.Run(args);
            }
        }
    }

    public class Signal : ISignal, ISignalCoreOwner
    {
        private readonly SignalCore _core = new SignalCore();

        SignalCore ISignalCoreOwner.Core => _core;

        public void Fire()
        {
            _core.Fire();
        }

        public void Listen(Action handler)
        {
            _core.Listen(handler, args => handler());
        }

        public void Unlisten(Action handler)
        {
            _core.Unlisten(handler);
        }
    }

    public class Signal<T1> : ISignalBase, ISignalCoreOwner
    {
        private readonly SignalCore _core = new SignalCore();

        SignalCore ISignalCoreOwner.Core => _core;

        public void Fire(T1 p1)
        {
            _core.Fire(p1);
        }

        public void Listen(Action<T1> handler)
        {
            _core.Listen(handler, args => handler((T1)args[0]));
        }

        public void Unlisten(Action<T1> handler)
        {
            _core.Unlisten(handler);
        }
    }

    public class Signal<T1, T2> : ISignalBase, ISignalCoreOwner
    {
        private readonly SignalCore _core = new SignalCore();

        SignalCore ISignalCoreOwner.Core => _core;

        public void Fire(T1 p1, T2 p2)
        {
            _core.Fire(p1, p2);
        }

        public void Listen(Action<T1, T2> handler)
        {
            _core.Listen(handler, args => handler((T1)args[0], (T2)args[1]));
        }

        public void Unlisten(Action<T1, T2> handler)
        {
            _core.Unlisten(handler);
        }
    }

    public class Signal<T1, T2, T3> : ISignalBase, ISignalCoreOwner
    {
        private readonly SignalCore _core = new SignalCore();

        SignalCore ISignalCoreOwner.Core => _core;

        public void Fire(T1 p1, T2 p2, T3 p3)
        {
            _core.Fire(p1, p2, p3);
        }

        public void Listen(Action<T1, T2, T3> handler)
        {
            _core.Listen(handler, args => handler((T1)args[0], (T2)args[1], (T3)args[2]));
        }

        public void Unlisten(Action<T1, T2, T3> handler)
        {
            _core.Unlisten(handler);
        }
    }

    public class Signal<T1, T2, T3, T4> : ISignalBase, ISignalCoreOwner
    {
        private readonly SignalCore _core = new SignalCore();

        SignalCore ISignalCoreOwner.Core => _core;

        public void Fire(T1 p1, T2 p2, T3 p3, T4 p4)
        {
            _core.Fire(p1, p2, p3, p4);
        }

        public void Listen(Action<T1, T2, T3, T4> handler)
        {
            _core.Listen(handler, args => handler((T1)args[0], (T2)args[1], (T3)args[2], (T4)args[3]));
        }

        public void Unlisten(Action<T1, T2, T3, T4> handler)
        {
            _core.Unlisten(handler);
        }
    }
}
