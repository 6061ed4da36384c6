// Stand-in for Ninject and Ninject.Web.WebApi, which are not served here: a kernel that binds an
// interface to a class, creates it and sets its [Inject] properties, and the Web API resolver over it.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.Http.Dependencies;

namespace Ninject
{
    /// <summary>
    /// Marks a property that the kernel sets when it creates the object
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class InjectAttribute : Attribute
    {
    }

    public class StandardKernel
    {
        private readonly Dictionary<Type, Type> _bindings = new Dictionary<Type, Type>();

        public BindingTo<T> Bind<T>()
        {
            return new BindingTo<T>(_bindings);
        }

        /// <summary>
        /// Creates the bound class, or the type itself when it is a class that can be created, else null
        /// </summary>
        public object TryGet(Type service)
        {
            Type implementation;
            if (!_bindings.TryGetValue(service, out implementation))
            {
                implementation = service;
            }
            if (implementation.IsAbstract || implementation.ContainsGenericParameters || implementation.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }
            object instance = Activator.CreateInstance(implementation);
            foreach (PropertyInfo property in implementation.GetProperties())
            {
                if (property.IsDefined(typeof(InjectAttribute), true))
                {
                    property.SetValue(instance, TryGet(property.PropertyType));
                }
            }
            return instance;
        }
    }

    public class BindingTo<T>
    {
        private readonly Dictionary<Type, Type> _bindings;

        public BindingTo(Dictionary<Type, Type> bindings)
        {
            _bindings = bindings;
        }

        public void To<TImplementation>() where TImplementation : T
        {
            _bindings[typeof(T)] = typeof(TImplementation);
        }
    }
}

namespace Ninject.Web.WebApi
{
    /// <summary>
    /// Hands Web API the kernel's objects; types the kernel cannot create fall back to Web API's defaults
    /// </summary>
    public class NinjectDependencyResolver : IDependencyResolver
    {
        private readonly StandardKernel _kernel;

        public NinjectDependencyResolver(StandardKernel kernel)
        {
            _kernel = kernel;
        }

        public IDependencyScope BeginScope()
        {
            return this;
        }

        public object GetService(Type serviceType)
        {
            return _kernel.TryGet(serviceType);
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            object service = _kernel.TryGet(serviceType);
            return service == null ? new object[0] : new[] { service };
        }

        public void Dispose()
        {
        }
    }
}
