// Stand-in for Zenject, the dependency injection library: a small working replacement with the
// members that the game calls (Bind/To/AsSingle, Resolve, Inject, MonoInstaller).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Only methods take [Inject] here; Zenject also allows fields, properties, constructors and
    /// parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
    }

    public class DiContainer
    {
        readonly Dictionary<Type, Type> _bindings = new Dictionary<Type, Type>();
        readonly Dictionary<Type, object> _singles = new Dictionary<Type, object>();

        public BindInfo Bind<TContract>()
        {
            // Without To nothing is bound, so Resolve throws; Zenject binds the type to itself.
            return new BindInfo(this, typeof(TContract));
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        /// <summary>
        /// Builds a singleton with its constructor's parameters resolved and keeps it before its
        /// [Inject] methods run, so two services that inject each other both resolve.
        /// </summary>
        public object Resolve(Type contract)
        {
            Type concrete;
            if (!_bindings.TryGetValue(contract, out concrete))
                throw new InvalidOperationException("Unable to resolve type " + contract);
            object instance;
            if (_singles.TryGetValue(concrete, out instance))
                return instance;
            var constructor = concrete.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            instance = constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            _singles[concrete] = instance;
            Inject(instance);
            return instance;
        }

        public void Inject(object injectable)
        {
            for (var type = injectable.GetType(); type != null; type = type.BaseType)
            {
                var methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.GetCustomAttribute<InjectAttribute>() != null);
                foreach (var method in methods)
                    method.Invoke(injectable, method.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            }
        }

        public class BindInfo
        {
            readonly DiContainer _container;
            readonly Type _contract;

            internal BindInfo(DiContainer container, Type contract)
            {
                _container = container;
                _contract = contract;
            }

            public BindInfo To<TConcrete>()
            {
                _container._bindings[_contract] = typeof(TConcrete);
                return this;
            }

            /// <summary>
            /// Empty: every binding is already one instance per concrete type; Zenject without a
            /// scope is transient.
            /// </summary>
            public void AsSingle()
            {
            }
        }
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        public DiContainer Container { get; set; }

        public virtual void InstallBindings()
        {
        }
    }

    public abstract class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived>
    {
    }
}
