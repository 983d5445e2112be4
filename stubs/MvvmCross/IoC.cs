// Stand-in for MvvmCross: the IoC container (Mvx.IoCProvider) with constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross
{
    public static class Mvx
    {
        public static IoC.IMvxIoCProvider IoCProvider { get; set; } = new IoC.MvxIoCProvider();
    }
}

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        void RegisterType(Type interfaceType, Type implementationType);
        void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class;
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        void LazyConstructAndRegisterSingleton(Type interfaceType, Type implementationType);
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        object IoCConstruct(Type type);
    }

    /// <summary>
    /// RegisterType gives a new instance on every Resolve; a singleton is built once, on its first
    /// Resolve when lazy. Classes are built through their widest public constructor, each
    /// parameter resolved from the registrations.
    /// </summary>
    public class MvxIoCProvider : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();

        public void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => RegisterType(typeof(TInterface), typeof(TType));

        public void RegisterType(Type interfaceType, Type implementationType)
        {
            lock (_factories) _factories[interfaceType] = () => IoCConstruct(implementationType);
        }

        public void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
        {
            lock (_factories) _factories[typeof(TInterface)] = () => instance;
        }

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => LazyConstructAndRegisterSingleton(typeof(TInterface), typeof(TType));

        public void LazyConstructAndRegisterSingleton(Type interfaceType, Type implementationType)
        {
            var instance = new Lazy<object>(() => IoCConstruct(implementationType));
            lock (_factories) _factories[interfaceType] = () => instance.Value;
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            Func<object> factory;
            lock (_factories)
            {
                if (!_factories.TryGetValue(type, out factory))
                {
                    if (type.IsInterface || type.IsAbstract)
                        throw new InvalidOperationException($"Nothing is registered for {type.FullName}.");
                    // An unregistered class is built afresh on each Resolve here; MvvmCross throws
                    // for any type nobody registered.
                    factory = () => IoCConstruct(type);
                }
            }
            return factory();
        }

        public object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }

    /// <summary>
    /// Kept by the app's linker list only; nothing is injected by properties here.
    /// </summary>
    public class MvxPropertyInjector
    {
    }
}
