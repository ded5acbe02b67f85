// Stand-in for the attributes of Microsoft Pex / IntelliTest (Microsoft.Pex.Framework, not served), as the generated test
// 052_SmsDALTests names them. They only mark the test for the Pex explorer, which is not here; MSTest runs the test
// methods the generator wrote ([TestMethod]).
using System;

namespace Microsoft.Pex.Framework
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PexClassAttribute : Attribute
    {
        public PexClassAttribute(Type typeUnderTest) { TypeUnderTest = typeUnderTest; }
        public Type TypeUnderTest { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PexMethodAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class PexAssumeUnderTestAttribute : Attribute { }
}

namespace Microsoft.Pex.Framework.Generated
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PexGeneratedByAttribute : Attribute
    {
        public PexGeneratedByAttribute(Type explorationType) { ExplorationType = explorationType; }
        public Type ExplorationType { get; private set; }
    }
}

namespace Microsoft.Pex.Framework.Validation
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class PexAllowedExceptionFromTypeUnderTestAttribute : Attribute
    {
        public PexAllowedExceptionFromTypeUnderTestAttribute(Type exceptionType) { ExceptionType = exceptionType; }
        public Type ExceptionType { get; private set; }
        public bool AcceptExceptionSubtypes { get; set; }
    }
}
