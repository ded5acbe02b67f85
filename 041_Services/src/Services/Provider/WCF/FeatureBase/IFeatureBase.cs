/*
 * WCF base contract whose operations and callbacks are all request-reply, since none of them sets
 * IsOneWay; the three .NET events have no OperationContract and so are not exposed over WCF.
 */
using Calbevan.Feature.Base;
using Calbevan.Tray.Defines.Classes;
using System.ServiceModel;

namespace Calbevan.Tray.Service
{
    [ServiceContract(Namespace = "Calbevan.Tray.Service", CallbackContract = typeof(IFeatureBaseCallback), SessionMode = SessionMode.Required)]
    public interface IFeatureBase
    {
        [OperationContract]
        void GetMethods();
        [OperationContract]
        void Test(string parameter);
        [OperationContract]
        void Close();

        event OnException OnException;
        event OnTest OnTest;
        event OnFeatureStatusChange OnFeatureStatusChange;
    }

    public interface IFeatureBaseCallback
    {
        /// <summary>
        /// The params object[] reaches the client as a single object array.
        /// </summary>
        [OperationContract]
        void OnEvent(string EventName, params object[] Arguments);
        [OperationContract]
        void OnTest(string Argument);
        [OperationContract]
        void OnGetMethods(MethodInfo[] Methods);
        [OperationContract]
        void OnException(string exception);
    }
}
