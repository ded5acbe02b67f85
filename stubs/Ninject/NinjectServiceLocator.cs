// Stand-in for CommonServiceLocator.NinjectAdapter.Unofficial (not served): the CommonServiceLocator 2.0.5 locator over a
// Ninject kernel, as Sms.Design's (047) ViewModelLocator sets it.
using System;
using System.Collections.Generic;
using CommonServiceLocator;
using Ninject;

namespace CommonServiceLocator.NinjectAdapter.Unofficial
{
    public class NinjectServiceLocator : ServiceLocatorImplBase
    {
        public IKernel Kernel { get; private set; }

        public NinjectServiceLocator(IKernel kernel)
        {
            Kernel = kernel;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return Kernel.Get(serviceType);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return new[] { Kernel.Get(serviceType) };
        }
    }
}
