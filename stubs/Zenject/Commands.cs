// Stand-in for the Zenject command/guard add-on the game uses (written from the game's calls).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zenject
{
    public interface ICommand
    {
        void Execute();
    }

    public interface ICommand<T1>
    {
        void Execute(T1 p1);
    }

    public interface ICommand<T1, T2>
    {
        void Execute(T1 p1, T2 p2);
    }

    public interface ICommand<T1, T2, T3>
    {
        void Execute(T1 p1, T2 p2, T3 p3);
    }

    /// <summary>A guard on a command binding: false skips that binding's command.</summary>
    public interface IGuard
    {
        bool Approve();
    }

    public interface IGuard<T1, T2>
    {
        bool Approve(T1 p1, T2 p2);
    }

    /// <summary>Returned by DeclareSignal.</summary>
    public class SignalCopyBinder
    {
        private readonly DiContainer _container;
        private readonly Type _signalType;

        internal SignalCopyBinder(DiContainer container, Type signalType)
        {
            _container = container;
            _signalType = signalType;
        }

        /// <summary>
        /// Every container created under this one later gets its own instance of the signal; this
        /// container keeps none.
        /// </summary>
        public void MoveIntoAllSubContainers()
        {
            _container.MoveSignal(_signalType);
        }
    }

    /// <summary>
    /// Returned by BindSignal: To binds a command that runs on each fire, after the listeners and
    /// the commands bound before it. The command gets the first arguments of the fire (as many as
    /// its Execute takes).
    /// </summary>
    public class BindSignalToBinder<TSignal>
    {
        private readonly DiContainer _container;
        private readonly SignalCore _core;

        internal BindSignalToBinder(DiContainer container, SignalCore core)
        {
            _container = container;
            _core = core;
        }

        public SignalCommandBinder To<TCommand>() where TCommand : ICommand
        {
            return Add(typeof(TCommand), (command, args) => ((TCommand)command).Execute());
        }

        public SignalCommandBinder To<TCommand, T1>() where TCommand : ICommand<T1>
        {
            return Add(typeof(TCommand), (command, args) => ((TCommand)command).Execute((T1)args[0]));
        }

        public SignalCommandBinder To<TCommand, T1, T2>() where TCommand : ICommand<T1, T2>
        {
            return Add(typeof(TCommand), (command, args) => ((TCommand)command).Execute((T1)args[0], (T2)args[1]));
        }

        public SignalCommandBinder To<TCommand, T1, T2, T3>() where TCommand : ICommand<T1, T2, T3>
        {
            return Add(typeof(TCommand),
                (command, args) => ((TCommand)command).Execute((T1)args[0], (T2)args[1], (T3)args[2]));
        }

        private SignalCommandBinder Add(Type commandType, Action<object, object[]> execute)
        {
            _container.EnsureCommandBound(commandType);
            var command = new SignalCommand(_container, commandType, execute);
            _core.AddCommand(command);
            return new SignalCommandBinder(command);
        }
    }

    /// <summary>Returned by BindSignal(...).To(...): attaches guards to that one command binding.</summary>
    public class SignalCommandBinder
    {
        private readonly SignalCommand _command;

        internal SignalCommandBinder(SignalCommand command)
        {
            _command = command;
        }

        /// <summary>
        /// Before each run of this binding's command, a TGuard (built once, injected) approves:
        /// IGuard.Approve() or IGuard&lt;T1, T2&gt;.Approve with the fire's first arguments. False
        /// skips only this binding; the commands bound after it still run.
        /// </summary>
        public SignalCommandBinder WithGuard<TGuard>()
        {
            _command.AddGuard(typeof(TGuard));
            return this;
        }
    }

    /// <summary>One command bound to one signal instance.</summary>
    internal sealed class SignalCommand
    {
        private readonly DiContainer _container;
        private readonly Type _commandType;
        private readonly Action<object, object[]> _execute;
        private readonly List<Func<object[], bool>> _guards = new List<Func<object[], bool>>();

        internal SignalCommand(DiContainer container, Type commandType, Action<object, object[]> execute)
        {
            _container = container;
            _commandType = commandType;
            _execute = execute;
        }

        /// <summary>The guard is built (and injected) on the first fire and kept.</summary>
        internal void AddGuard(Type guardType)
        {
            object guard = null;
            _guards.Add(args =>
            {
                guard = guard ?? _container.Instantiate(guardType, null);
                if (guard is IGuard plain)
                {
                    return plain.Approve();
                }
                var approve = guardType.GetInterface(typeof(IGuard<,>).Name).GetMethod(nameof(IGuard.Approve));
                return (bool)approve.Invoke(guard, BindingFlags.DoNotWrapExceptions, null, new[] { args[0], args[1] }, null);
            });
        }

        internal void Run(object[] args)
        {
            foreach (var guard in _guards)
            {
                if (!guard(args))
                {
                    return;
                }
            }
            _execute(_container.ResolveType(_commandType, null, false, null), args);
        }
    }
}
