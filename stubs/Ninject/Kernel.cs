// Stand-in for Ninject (not served), written from what Sms.Design's (047) ViewModelLocator calls: Bind<T>() To<TImpl>(),
// ToSelf(), ToMethod(...), InSingletonScope(), and resolving by type. A type is built through its public constructor with
// the most parameters the kernel can resolve (bound types, or concrete classes bound to themselves); a singleton binding
// keeps its first instance until the kernel is disposed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject.Activation;
using Ninject.Syntax;

namespace Ninject
{
    public interface IKernel : IDisposable
    {
        IBindingToSyntax<T> Bind<T>();
        object Get(Type service);
        bool CanResolve(Type service);
    }

    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, Binding> bindings = new Dictionary<Type, Binding>();

        public IBindingToSyntax<T> Bind<T>()
        {
            var binding = new Binding<T>(this);
            // A second Bind of the same type replaces the first in this stub; Ninject keeps both
            // and throws ActivationException on Get when more than one binding matches.
            lock (bindings)
                bindings[typeof(T)] = binding;
            return binding;
        }

        public bool CanResolve(Type service)
        {
            lock (bindings)
                if (bindings.ContainsKey(service))
                    return true;
            return service.IsClass && !service.IsAbstract && service != typeof(string);
        }

        public object Get(Type service)
        {
            Binding binding;
            lock (bindings)
                bindings.TryGetValue(service, out binding);
            if (binding != null)
                return binding.Resolve();
            if (!CanResolve(service))
                throw new ActivationException("Error activating " + service.Name + ": no binding and the type is not self-bindable.");
            return Create(service);
        }

        internal object Create(Type type)
        {
            ConstructorInfo constructor = type.GetConstructors()
                .Where(c => c.GetParameters().All(p => CanResolve(p.ParameterType)))
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
                throw new ActivationException("Error activating " + type.Name + ": no constructor whose parameters can be resolved.");
            // There is no cycle check: two types that need each other recurse until the stack
            // overflows, where Ninject throws ActivationException for a cyclical dependency.
            return constructor.Invoke(constructor.GetParameters().Select(p => Get(p.ParameterType)).ToArray());
        }

        public void Dispose()
        {
            List<Binding> all;
            lock (bindings)
            {
                all = bindings.Values.ToList();
                bindings.Clear();
            }
            foreach (Binding binding in all)
                binding.Release();
        }
    }

    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message)
        {
        }
    }

    internal abstract class Binding
    {
        public abstract object Resolve();
        public abstract void Release();
    }

    internal class Binding<T> : Binding, IBindingToSyntax<T>, IBindingInSyntax<T>, IContext
    {
        private readonly StandardKernel kernel;
        private Func<IContext, object> provider;
        private bool singleton;
        private object instance;

        public Binding(StandardKernel kernel)
        {
            this.kernel = kernel;
            provider = c => kernel.Create(typeof(T));
        }

        public IKernel Kernel { get { return kernel; } }

        public IBindingInSyntax<T> To<TImplementation>() where TImplementation : T
        {
            provider = c => kernel.Create(typeof(TImplementation));
            return this;
        }

        public IBindingInSyntax<T> ToSelf()
        {
            return this;
        }

        public IBindingInSyntax<T> ToMethod(Func<IContext, T> method)
        {
            provider = c => method(c);
            return this;
        }

        public void InSingletonScope()
        {
            singleton = true;
        }

        public override object Resolve()
        {
            if (!singleton)
                return provider(this);
            lock (this)
                return instance ?? (instance = provider(this));
        }

        public override void Release()
        {
            (instance as IDisposable)?.Dispose();
            instance = null;
        }
    }
}

namespace Ninject.Syntax
{
    public interface IBindingToSyntax<T>
    {
        IBindingInSyntax<T> To<TImplementation>() where TImplementation : T;
        IBindingInSyntax<T> ToSelf();
        IBindingInSyntax<T> ToMethod(Func<IContext, T> method);
    }

    public interface IBindingInSyntax<T>
    {
        void InSingletonScope();
    }
}

namespace Ninject.Activation
{
    public interface IContext
    {
        IKernel Kernel { get; }
    }
}
