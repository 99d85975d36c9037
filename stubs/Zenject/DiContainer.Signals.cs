// Stand-in for the Zenject signal add-on's container methods (written from the game's calls).
using System;
using System.Collections.Generic;

namespace Zenject
{
    public partial class DiContainer
    {
        private readonly Dictionary<Type, Binding> _declaredSignals = new Dictionary<Type, Binding>();
        private readonly List<Type> _movedSignals = new List<Type>();

        /// <summary>One instance of the signal, resolvable here and in child containers.</summary>
        public SignalCopyBinder DeclareSignal<TSignal>() where TSignal : class
        {
            DeclareSignalType(typeof(TSignal));
            return new SignalCopyBinder(this, typeof(TSignal));
        }

        public BindSignalToBinder<TSignal> BindSignal<TSignal>() where TSignal : class
        {
            return new BindSignalToBinder<TSignal>(this, DeclareSignalType(typeof(TSignal)));
        }

        public BindSignalToBinder<TSignal> BindSignal<TSignal, TParam1>() where TSignal : class
        {
            return new BindSignalToBinder<TSignal>(this, DeclareSignalType(typeof(TSignal)));
        }

        public BindSignalToBinder<TSignal> BindSignal<TSignal, TParam1, TParam2>() where TSignal : class
        {
            return new BindSignalToBinder<TSignal>(this, DeclareSignalType(typeof(TSignal)));
        }

        public BindSignalToBinder<TSignal> BindSignal<TSignal, TParam1, TParam2, TParam3>() where TSignal : class
        {
            return new BindSignalToBinder<TSignal>(this, DeclareSignalType(typeof(TSignal)));
        }

        /// <summary>Declares the signal in this container unless it already is; returns its core.</summary>
        internal SignalCore DeclareSignalType(Type signalType)
        {
            if (!_declaredSignals.TryGetValue(signalType, out var binding))
            {
                binding = BindInstanceAs(signalType, Activator.CreateInstance(signalType));
                _declaredSignals[signalType] = binding;
            }
            return ((ISignalCoreOwner)binding.GetInstance()).Core;
        }

        internal void MoveSignal(Type signalType)
        {
            if (_declaredSignals.TryGetValue(signalType, out var binding))
            {
                Unregister(binding);
                _declaredSignals.Remove(signalType);
            }
            if (!_movedSignals.Contains(signalType))
            {
                _movedSignals.Add(signalType);
            }
        }

        /// <summary>Declares here every signal an ancestor moved into its subcontainers.</summary>
        internal void DeclareMovedSignals()
        {
            for (var container = _parent; container != null; container = container._parent)
            {
                foreach (var signalType in container._movedSignals)
                {
                    DeclareSignalType(signalType);
                }
            }
        }

        /// <summary>Makes a bound command resolvable here (once, however often it is bound).</summary>
        internal void EnsureCommandBound(Type commandType)
        {
            if (!_bindings.ContainsKey(commandType))
            {
                Register(new Binding(this, commandType) { Cached = true });
            }
        }
    }
}
