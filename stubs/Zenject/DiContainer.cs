// Stand-in for Zenject's DiContainer (written from the game's calls): bindings, resolution with parent fallback, injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    /// <summary>
    /// A container of bindings. A miss falls back to the parent container (scene → project).
    /// Objects it builds get constructor injection (the public constructor with most parameters,
    /// extra arguments matched by type), then field injection ([Inject], [InjectOptional], also
    /// private fields of base classes), then their [Inject] methods.
    /// </summary>
    public partial class DiContainer
    {
        private readonly DiContainer _parent;
        private readonly Dictionary<Type, List<Binding>> _bindings = new Dictionary<Type, List<Binding>>();
        private readonly List<Binding> _nonLazy = new List<Binding>();
        private readonly List<Action> _afterInstall = new List<Action>();

        /// <summary>
        /// This is internal in this stub, whereas Zenject's DiContainer has public constructors.
        /// </summary>
        internal DiContainer(DiContainer parent)
        {
            _parent = parent;
        }

        // ------------------------------------------------------------------ binding

        public ConcreteIdBinderGeneric<TContract> Bind<TContract>()
        {
            var binding = new Binding(this, typeof(TContract));
            Register(binding);
            return new ConcreteIdBinderGeneric<TContract>(binding);
        }

        public ConcreteIdBinderGeneric<TContract> BindInstance<TContract>(TContract instance)
        {
            return new ConcreteIdBinderGeneric<TContract>(BindInstanceAs(typeof(TContract), instance));
        }

        /// <summary>Binds each object to its own runtime type.</summary>
        public void BindInstances(params object[] instances)
        {
            foreach (var instance in instances)
            {
                BindInstanceAs(instance.GetType(), instance);
            }
        }

        /// <summary>Binds every interface of TConcrete (not TConcrete itself) to one binding.</summary>
        public ConcreteIdBinderGeneric<object> BindInterfacesTo<TConcrete>()
        {
            var binding = new Binding(this, typeof(TConcrete).GetInterfaces());
            binding.ConcreteType = typeof(TConcrete);
            Register(binding);
            return new ConcreteIdBinderGeneric<object>(binding);
        }

        public T Resolve<T>()
        {
            return (T)ResolveType(typeof(T), null, false, null);
        }

        // ------------------------------------------------------------------ internals

        internal Binding BindInstanceAs(Type contract, object instance)
        {
            var binding = new Binding(this, contract);
            binding.SetInstance(instance);
            Register(binding);
            return binding;
        }

        internal void Register(Binding binding)
        {
            foreach (var contract in binding.Contracts)
            {
                if (!_bindings.TryGetValue(contract, out var list))
                {
                    list = new List<Binding>();
                    _bindings[contract] = list;
                }
                list.Add(binding);
            }
        }

        internal void Unregister(Binding binding)
        {
            foreach (var contract in binding.Contracts)
            {
                if (_bindings.TryGetValue(contract, out var list))
                {
                    list.Remove(binding);
                }
            }
        }

        internal void AddNonLazy(Binding binding)
        {
            if (!_nonLazy.Contains(binding))
            {
                _nonLazy.Add(binding);
            }
        }

        internal void AddAfterInstall(Action action)
        {
            _afterInstall.Add(action);
        }

        /// <summary>Builds NonLazy bindings and fills pools with an initial size.</summary>
        internal void ResolveNonLazy()
        {
            foreach (var binding in _nonLazy.ToArray())
            {
                binding.GetInstance();
            }
            foreach (var action in _afterInstall.ToArray())
            {
                action();
            }
        }

        /// <summary>Every object bound in this container (not its parents) under the contract.</summary>
        internal List<object> ResolveAllOwn(Type contract)
        {
            var result = new List<object>();
            if (_bindings.TryGetValue(contract, out var list))
            {
                foreach (var binding in list.ToArray())
                {
                    var instance = binding.GetInstance();
                    if (instance != null && !result.Contains(instance))
                    {
                        result.Add(instance);
                    }
                }
            }
            return result;
        }

        private Binding FindOwn(Type contract, object id, Type injectee)
        {
            if (!_bindings.TryGetValue(contract, out var list))
            {
                return null;
            }
            // A binding whose WhenInjectedInto condition holds wins over one without a condition.
            Binding unconditional = null;
            foreach (var binding in list)
            {
                if (!Equals(binding.Id, id))
                {
                    continue;
                }
                if (binding.WhenInjectedInto == null)
                {
                    unconditional = unconditional ?? binding;
                }
                else if (injectee != null && binding.WhenInjectedInto.IsAssignableFrom(injectee))
                {
                    return binding;
                }
            }
            // Several unconditional matches give the first one registered, whereas Zenject throws
            // when a single resolve finds more than one match.
            return unconditional;
        }

        internal object ResolveType(Type contract, object id, bool optional, Type injectee)
        {
            if (contract == typeof(DiContainer) && id == null)
            {
                return this;
            }
            for (var container = this; container != null; container = container._parent)
            {
                var binding = container.FindOwn(contract, id, injectee);
                if (binding != null)
                {
                    return binding.GetInstance();
                }
            }
            if (optional)
            {
                return null;
            }
            // Errors here are InvalidOperationException, where Zenject throws its own
            // ZenjectException.
            throw new InvalidOperationException(
                "Zenject: no binding for " + contract.FullName
                + (id != null ? " with id '" + id + "'" : "")
                + (injectee != null ? " (injecting into " + injectee.FullName + ")" : ""));
        }

        /// <summary>Creates an object of the type by its constructor, then injects it.</summary>
        internal object Instantiate(Type type, List<KeyValuePair<Type, object>> extraArgs)
        {
            var instance = Construct(type, extraArgs);
            Inject(instance);
            return instance;
        }

        internal object Construct(Type type, List<KeyValuePair<Type, object>> extraArgs)
        {
            if (typeof(UnityEngine.Component).IsAssignableFrom(type))
            {
                throw new InvalidOperationException("Zenject: cannot create component " + type.FullName + " with new");
            }
            // An [Inject] attribute on a constructor is not consulted here, though Zenject uses it
            // to choose among several constructors.
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var unused = extraArgs != null ? new List<KeyValuePair<Type, object>>(extraArgs) : null;
            var parameters = constructor.GetParameters();
            var values = new object[parameters.Length];
            for (var i = 0; i < parameters.Length; i++)
            {
                var parameterType = parameters[i].ParameterType;
                var matched = false;
                if (unused != null)
                {
                    for (var j = 0; j < unused.Count; j++)
                    {
                        if (parameterType.IsAssignableFrom(unused[j].Key))
                        {
                            values[i] = unused[j].Value;
                            unused.RemoveAt(j);
                            matched = true;
                            break;
                        }
                    }
                }
                if (!matched)
                {
                    values[i] = ResolveType(parameterType, null, false, type);
                }
            }
            return constructor.Invoke(values);
        }

        /// <summary>Injects fields (own and inherited, any access), then calls [Inject] methods (no parameters).</summary>
        internal void Inject(object instance)
        {
            var info = InjectInfo.Get(instance.GetType());
            foreach (var field in info.Fields)
            {
                var value = ResolveType(field.Field.FieldType, field.Id, field.Optional, instance.GetType());
                if (value != null)
                {
                    field.Field.SetValue(instance, value);
                }
            }
            foreach (var method in info.Methods)
            {
                // Methods are invoked with no arguments, while Zenject resolves and passes the
                // parameters of [Inject] methods.
                method.Invoke(instance, null);
            }
        }

        /// <summary>Cached reflection of what to inject into a type.</summary>
        private sealed class InjectInfo
        {
            private static readonly Dictionary<Type, InjectInfo> Cache = new Dictionary<Type, InjectInfo>();

            internal readonly List<InjectField> Fields = new List<InjectField>();
            internal readonly List<MethodInfo> Methods = new List<MethodInfo>();

            internal static InjectInfo Get(Type type)
            {
                lock (Cache)
                {
                    if (!Cache.TryGetValue(type, out var info))
                    {
                        info = new InjectInfo(type);
                        Cache[type] = info;
                    }
                    return info;
                }
            }

            /// <summary>
            /// Only fields and methods are scanned in this stub; Zenject also injects properties
            /// marked [Inject].
            /// </summary>
            private InjectInfo(Type type)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.DeclaredOnly;
                var hierarchy = new List<Type>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    hierarchy.Insert(0, t);
                }
                foreach (var t in hierarchy)
                {
                    foreach (var field in t.GetFields(flags))
                    {
                        var inject = field.GetCustomAttribute<InjectAttribute>(false);
                        var injectOptional = field.GetCustomAttribute<InjectOptionalAttribute>(false);
                        if (inject != null || injectOptional != null)
                        {
                            Fields.Add(new InjectField
                            {
                                Field = field,
                                Id = inject?.Id,
                                Optional = injectOptional != null || inject.Optional,
                            });
                        }
                    }
                    foreach (var method in t.GetMethods(flags))
                    {
                        if (method.GetCustomAttribute<InjectAttribute>(false) != null)
                        {
                            Methods.Add(method);
                        }
                    }
                }
            }
        }

        private struct InjectField
        {
            internal FieldInfo Field;
            internal object Id;
            internal bool Optional;
        }
    }

    /// <summary>One binding: its contracts, id, how it makes its object and whether it keeps it.</summary>
    internal sealed class Binding
    {
        internal readonly DiContainer Container;
        internal readonly Type[] Contracts;
        internal object Id;
        internal Type ConcreteType;
        internal Type WhenInjectedInto;
        internal bool Cached;
        internal readonly List<KeyValuePair<Type, object>> Arguments = new List<KeyValuePair<Type, object>>();

        /// <summary>Makes the object; null means "construct ConcreteType".</summary>
        internal Func<object> Provider;

        /// <summary>Whether the provider's object still needs field/method injection.</summary>
        internal bool InjectProvided;

        /// <summary>Runs once per new object, after injection (factories get their create logic here).</summary>
        internal Action<object> OnCreated;

        private bool _hasInstance;
        private object _instance;
        private bool _constructing;

        internal Binding(DiContainer container, params Type[] contracts)
        {
            Container = container;
            Contracts = contracts;
            ConcreteType = contracts.Length == 1 ? contracts[0] : null;
        }

        internal void SetInstance(object instance)
        {
            _instance = instance;
            _hasInstance = true;
            Cached = true;
        }

        internal object GetInstance()
        {
            if (Cached && _hasInstance)
            {
                return _instance;
            }
            if (_constructing)
            {
                throw new InvalidOperationException("Zenject: circular constructor dependency on "
                    + (ConcreteType ?? Contracts[0]).FullName);
            }
            object instance;
            bool inject;
            _constructing = true;
            try
            {
                if (Provider != null)
                {
                    instance = Provider();
                    inject = InjectProvided;
                }
                else
                {
                    instance = Container.Construct(ConcreteType, Arguments);
                    inject = true;
                }
            }
            finally
            {
                _constructing = false;
            }
            if (Cached)
            {
                _instance = instance;
                _hasInstance = true;
            }
            if (instance != null)
            {
                if (inject)
                {
                    Container.Inject(instance);
                }
                OnCreated?.Invoke(instance);
            }
            return instance;
        }
    }
}
