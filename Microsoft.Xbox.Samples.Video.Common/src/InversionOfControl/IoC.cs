using System.ComponentModel;
using System.Threading;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using System;

namespace Microsoft.Xbox.Samples.Video.Common.InversionOfControl
{
    /// <summary>
    /// Provides a static Inversion Of Control mechanism.
    /// </summary>
    public static class IoC
    {
        /// <summary>
        /// Blocks readers on other threads until DeclareReady; once set it is never reset.
        /// </summary>
        private static ManualResetEvent readyEvent = new ManualResetEvent(false);
        /// <summary>
        /// -1 means DeclareInit has not run; 0 means ready, so CheckAccess then never waits.
        /// </summary>
        private static int threadId = -1;

        private static DependencyInjectionKernel container = new DependencyInjectionKernel();

        /// <summary>
        /// Marks the IOC as not being ready to accept requests.  Call this from CtorShared of your application type.
        /// Note that this function may not be called from more than one thread in your application.
        /// </summary>
        public static void DeclareInit()
        {
            threadId = Thread.CurrentThread.ManagedThreadId;
        }

        public static void Clear()
        {
            // Replaces every registration; the ready state is unchanged.
            container = new DependencyInjectionKernel();
        }

        /// <summary>
        /// Marks the IOC as ready to accept requests.  Call this from Page_Loaded.
        /// Note that this function may be called from any thread, and will succeed,
        /// but will have no effect if called from a thread other than the root thread.
        /// 
        /// After this method is called, it may not be called again, and Init may not
        /// be called again.
        /// </summary>
        public static void DeclareReady()
        {
            if (threadId > 0 && Thread.CurrentThread.ManagedThreadId != threadId)
            {
                return;
            }

            threadId = 0;
            readyEvent.Set();
        }

        /// <summary>
        /// Ensures that the IOC is available, and if not, will blocking waiting for it
        /// to become available.
        /// </summary>
        public static void CheckAccess()
        {
            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }

            // Only threads other than the initializing one wait; the init thread may resolve
            // services before ready without blocking.
            if (threadId != 0 && Thread.CurrentThread.ManagedThreadId != threadId)
            {
                readyEvent.WaitOne();
            }
        }

        /// <summary>
        /// Registers types in this application's IOC container.
        /// </summary>
        /// <typeparam name="TFrom">The base-type or interface to register</typeparam>
        /// <typeparam name="TTo">The type to resolve to when TFrom is requested</typeparam>
        public static void Register<TFrom, TTo>()
            where TFrom : class 
            where TTo : TFrom
        {
            container.AddByTemplatedType<TFrom, TTo>();
        }

        public static void RegisterAsSingleton<TFrom, TTo>()
            where TFrom : class
            where TTo : class, TFrom
        {
            // Reuses an existing TTo instance, so several interfaces registered to the same TTo
            // share one object.
            TTo service = default(TTo);

            object existing = container.GetServiceOrSingleton(typeof(TTo));
            if (existing != null)
            {
                service = existing as TTo;
            }

            if (service == null)
            {
                // Needs a public parameterless constructor; the instance is stored under its
                // concrete type as well as TFrom.
                service = Activator.CreateInstance<TTo>();
                container.AddService(typeof(TTo), service);
            }

            container.AddService(typeof(TFrom), service);
        }

        /// <summary>
        /// Registers types in this application's IOC container.
        /// </summary>
        /// <param name="from">The base-type or interface to register</param>
        /// <param name="to">The type to resolve to when from is requested</param>
        public static void Register(Type from, Type to)
        {
            container.AddByType(from, to);
        }

        /// <summary>
        /// Register types to an instance
        /// </summary>
        /// <param name="from">Concrete type to bind the instance to</param>
        /// <param name="instance">Instance to bind to the concrete type</param>
        public static void Register(Type from, object instance)
        {
            container.AddService(from, instance);
        }

        /// <summary>
        /// Registers a singleton instance to IoC container. The instance can exist across app sessions.
        /// </summary>
        /// <typeparam name="T">Concrete type to bind the instance to</typeparam>
        /// <param name="instance">The instance to bind to the concrete type</param>
        public static void Register<T>(T instance)
        {
            container.AddService(typeof(T), instance);
        }

        /// <summary>
        /// Returns an object of the requested type.
        /// </summary>
        /// <typeparam name="T">The type of object to return.</typeparam>
        /// <returns>A pointer to the object.</returns>
        public static T Get<T>() where T : class
        {
            CheckAccess();
            return container.Get<T>();
        }

        /// <summary>
        /// Returns an object of the requested type.
        /// </summary>
        /// <param name="type">The type of object to return.</param>
        /// <returns>An object of Type type.</returns>
        public static object Get(Type type)
        {
            CheckAccess();
            return container.Get(type);
        }

        /// <summary>
        /// Invokes the dependency injection within the container for the given value.
        /// </summary>
        public static void Buildup<T>(T t)
        {
            CheckAccess();
            container.PopulateProperties(t);
        }

        /// <summary>
        /// Does not call CheckAccess, so it can run before the container is ready.
        /// </summary>
        public static bool IsRegistered(Type type)
        {
            return container.IsMapped(type);
        }

        /// <summary>
        /// Unregisters a bound interface
        /// </summary>
        /// <param name="interfaceType"></param>
        public static void Unregister(Type interfaceType)
        {
            container.Remove(interfaceType);
        }
    }
}
