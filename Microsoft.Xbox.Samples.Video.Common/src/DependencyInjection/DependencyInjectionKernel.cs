using System;
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Xbox.Samples.Video.Common.DependencyInjection
{
    /// <summary>
    /// The container behind IoC: maps requested types to the types that serve them, holds bound
    /// instances and ISingleton instances, builds objects and fills their [Inject] properties.
    /// </summary>
    public class DependencyInjectionKernel
    {
        private readonly object syncRoot = new object();

        /// <summary>
        /// Requested type to the type built for it.
        /// </summary>
        private readonly Dictionary<Type, Type> typeMap = new Dictionary<Type, Type>();

        /// <summary>
        /// Instances bound to a type by AddService.
        /// </summary>
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary>
        /// ISingleton instances the kernel built, under the requested type and the built type, so
        /// two interfaces mapped to one class share its instance.
        /// </summary>
        private readonly Dictionary<Type, object> singletons = new Dictionary<Type, object>();

        /// <summary>
        /// Maps TFrom to TTo; a later mapping of TFrom replaces this one.
        /// </summary>
        public void AddByTemplatedType<TFrom, TTo>()
            where TFrom : class
            where TTo : TFrom
        {
            AddByType(typeof(TFrom), typeof(TTo));
        }

        /// <summary>
        /// Maps a requested type to the type built for it. Any instance bound to or built for the
        /// requested type is dropped, so the new mapping takes effect.
        /// </summary>
        public void AddByType(Type from, Type to)
        {
            lock (syncRoot)
            {
                typeMap[from] = to;
                services.Remove(from);
                singletons.Remove(from);
            }
        }

        /// <summary>
        /// Binds an instance to a type; Get of that type returns it.
        /// </summary>
        public void AddService(Type type, object instance)
        {
            lock (syncRoot)
            {
                services[type] = instance;
            }
        }

        /// <summary>
        /// Returns the instance bound to the type or the singleton already built for it, or null.
        /// Never builds anything.
        /// </summary>
        public object GetServiceOrSingleton(Type type)
        {
            lock (syncRoot)
            {
                return FindInstance(type);
            }
        }

        public T Get<T>() where T : class
        {
            return (T)Get(typeof(T));
        }

        /// <summary>
        /// Returns the instance bound to the type; otherwise builds the type it is mapped to, or the
        /// type itself when it is a class that can be built, and fills its [Inject] properties.
        /// An ISingleton class is built once. A type that is neither mapped nor buildable (an
        /// interface nobody registered) gives null, which callers check for.
        /// </summary>
        public object Get(Type type)
        {
            Type implementation;
            lock (syncRoot)
            {
                object existing = FindInstance(type);
                if (existing != null)
                {
                    return existing;
                }

                if (!typeMap.TryGetValue(type, out implementation))
                {
                    implementation = type;
                }

                if (implementation != type)
                {
                    existing = FindInstance(implementation);
                    if (existing != null)
                    {
                        return existing;
                    }
                }

                if (!IsBuildable(implementation))
                {
                    return null;
                }

                if (typeof(ISingleton).IsAssignableFrom(implementation))
                {
                    // Built under the lock so only one instance is ever made. It is cached before
                    // its properties are filled, so singletons that inject each other resolve.
                    object singleton = Activator.CreateInstance(implementation);
                    singletons[implementation] = singleton;
                    singletons[type] = singleton;
                    PopulateProperties(singleton);
                    return singleton;
                }
            }

            object instance = Activator.CreateInstance(implementation);
            PopulateProperties(instance);
            return instance;
        }

        /// <summary>
        /// Sets each [Inject] property of the object, public or not and including those of its base
        /// classes, to Get of the property's type. A property whose type resolves to null is left as
        /// it is.
        /// </summary>
        public void PopulateProperties(object instance)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            // An overridden property appears on each class that declares it; it is set once.
            HashSet<MethodInfo> setters = new HashSet<MethodInfo>();

            for (Type type = instance.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (PropertyInfo property in type.GetProperties(flags))
                {
                    MethodInfo setter = property.GetSetMethod(true);
                    if (setter == null || property.GetIndexParameters().Length != 0 ||
                        !Attribute.IsDefined(property, typeof(InjectAttribute), true) ||
                        !setters.Add(setter.GetBaseDefinition()))
                    {
                        continue;
                    }

                    object value = Get(property.PropertyType);
                    if (value != null)
                    {
                        property.SetValue(instance, value, null);
                    }
                }
            }
        }

        /// <summary>
        /// Whether the type is mapped to a type or has an instance bound to it.
        /// </summary>
        public bool IsMapped(Type type)
        {
            lock (syncRoot)
            {
                return typeMap.ContainsKey(type) || services.ContainsKey(type);
            }
        }

        /// <summary>
        /// Forgets the type's mapping, bound instance and singleton.
        /// </summary>
        public void Remove(Type type)
        {
            lock (syncRoot)
            {
                typeMap.Remove(type);
                services.Remove(type);
                singletons.Remove(type);
            }
        }

        /// <summary>
        /// Call with the lock held.
        /// </summary>
        private object FindInstance(Type type)
        {
            object instance;
            if (services.TryGetValue(type, out instance) && instance != null)
            {
                return instance;
            }

            if (singletons.TryGetValue(type, out instance))
            {
                return instance;
            }

            return null;
        }

        private static bool IsBuildable(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters;
        }
    }
}
