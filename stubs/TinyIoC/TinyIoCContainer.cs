// Stand-in for the TinyIoC package: a small IoC container with the members the app calls.
// Register<TInterface, TImpl>().AsSingleton() maps an interface to a class; Resolve builds the
// class through its constructor, filling its parameters from the container, and keeps singletons.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TinyIoC
{
    /// <summary>
    /// Maps service types to implementation types and builds them on request.
    /// </summary>
    public sealed class TinyIoCContainer
    {
        #region [ Fields ]

        readonly object sync = new object();
        readonly Dictionary<Type, RegisterOptions> registrations = new Dictionary<Type, RegisterOptions>();

        #endregion

        #region [ Current ]

        /// <summary>
        /// The container the whole app shares.
        /// </summary>
        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        #endregion

        #region [ Register ]

        /// <summary>
        /// Maps TInterface to TImpl, replacing any earlier mapping. Each Resolve builds a new
        /// TImpl until AsSingleton is called on the returned options.
        /// </summary>
        public RegisterOptions Register<TInterface, TImpl>()
            where TInterface : class
            where TImpl : class, TInterface
        {
            var options = new RegisterOptions(this, typeof(TImpl));
            lock (sync)
                registrations[typeof(TInterface)] = options;
            return options;
        }

        #endregion

        #region [ Resolve ]

        /// <summary>
        /// Returns the registered implementation of T, or a new T when T is an unregistered class.
        /// </summary>
        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        /// <summary>
        /// Returns the registered implementation of the type, or a new instance when the type is
        /// an unregistered class.
        /// </summary>
        public object Resolve(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            RegisterOptions registration;
            lock (sync)
                registrations.TryGetValue(type, out registration);

            if (registration != null)
                return registration.GetInstance();

            if (!IsConstructible(type))
                throw new TinyIoCResolutionException(type, "it is not registered and cannot be built");
            return Construct(type);
        }

        #endregion

        #region [ Construction ]

        bool IsRegistered(Type type)
        {
            lock (sync)
                return registrations.ContainsKey(type);
        }

        static bool IsConstructible(Type type) =>
            type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters
            && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type)
            && type.GetConstructors().Length > 0;

        bool CanFill(ParameterInfo parameter) =>
            IsRegistered(parameter.ParameterType) || IsConstructible(parameter.ParameterType) || parameter.HasDefaultValue;

        /// <summary>
        /// Builds the type through the public constructor with the most parameters the container
        /// can fill; a parameter it cannot fill takes its default value.
        /// </summary>
        internal object Construct(Type type)
        {
            var constructor = type.GetConstructors()
                .Where(c => c.GetParameters().All(CanFill))
                .OrderByDescending(c => c.GetParameters().Count(p => IsRegistered(p.ParameterType) || IsConstructible(p.ParameterType)))
                .ThenByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();

            if (constructor == null)
                throw new TinyIoCResolutionException(type, "no public constructor has parameters the container can fill");

            var arguments = constructor.GetParameters()
                .Select(p => IsRegistered(p.ParameterType) || IsConstructible(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue)
                .ToArray();

            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw new TinyIoCResolutionException(type, ex.InnerException.Message, ex.InnerException);
            }
        }

        #endregion

        #region [ RegisterOptions ]

        /// <summary>
        /// One registration: the implementation type and whether one instance is kept.
        /// </summary>
        public sealed class RegisterOptions
        {
            readonly TinyIoCContainer container;
            readonly Type implementation;
            readonly object sync = new object();
            bool singleton;
            bool building;
            object instance;

            internal RegisterOptions(TinyIoCContainer container, Type implementation)
            {
                this.container = container;
                this.implementation = implementation;
            }

            /// <summary>
            /// Keeps the first instance built and returns it on every later Resolve.
            /// </summary>
            public RegisterOptions AsSingleton()
            {
                singleton = true;
                return this;
            }

            /// <summary>
            /// A singleton is built once, under a lock; a constructor that needs its own type
            /// fails instead of building a second one. A failed build is tried again next time.
            /// </summary>
            internal object GetInstance()
            {
                if (!singleton)
                    return container.Construct(implementation);

                lock (sync)
                {
                    if (instance != null)
                        return instance;
                    if (building)
                        throw new TinyIoCResolutionException(implementation, "its constructor needs itself");
                    building = true;
                    try
                    {
                        return instance = container.Construct(implementation);
                    }
                    finally
                    {
                        building = false;
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Thrown when the container cannot build a requested type.
    /// </summary>
    public class TinyIoCResolutionException : Exception
    {
        public TinyIoCResolutionException(Type type, string reason, Exception inner = null)
            : base($"Unable to resolve type: {type.FullName} ({reason})", inner)
        {
        }
    }
}
