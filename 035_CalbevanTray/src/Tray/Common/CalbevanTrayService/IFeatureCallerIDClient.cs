namespace Calbevan.Tray.Common.CalbevanTrayService
{
    using System;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="Calbevan.Tray.Service", ConfigurationName="CalbevanTrayService.IFeatureCallerIDClient", CallbackContract=typeof(Calbevan.Tray.Common.CalbevanTrayService.IFeatureCallerIDClientCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IFeatureCallerIDClient
    {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/CallerIDClose")]
        void CallerIDClose(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/CallerIDGetMethods")]
        void CallerIDGetMethods(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/CallerIDTest")]
        void CallerIDTest(string DeviceID, string parameter);

        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCallerIDClient/InitCallerID", ReplyAction="Calbevan.Tray.Service/IFeatureCallerIDClient/InitCallerIDResponse")]
        void InitCallerID(string connectionString);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/GetCalls")]
        void GetCalls(string DeviceID, long time);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCallerIDClient/GetDevicesCallerID", ReplyAction="Calbevan.Tray.Service/IFeatureCallerIDClient/GetDevicesCallerIDResponse")]
        string[] GetDevicesCallerID();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/GetSerialNumberCallerID")]
        void GetSerialNumberCallerID(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCallerIDClient/CallerIDCheck", ReplyAction="Calbevan.Tray.Service/IFeatureCallerIDClient/CallerIDCheckResponse")]
        void CallerIDCheck();
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IFeatureCallerIDClientCallback
    {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/OnCallerIDTest")]
        void OnCallerIDTest(string Argument);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/OnCallerIDGetMethods")]
        void OnCallerIDGetMethods(Calbevan.Feature.Base.MethodInfo[] Methods);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/OnCallerIDException")]
        void OnCallerIDException(string exception);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/OnCallerIDDisconnect")]
        void OnCallerIDDisconnect(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/OnCallerIDConnect")]
        void OnCallerIDConnect(string DeviceID);

        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/OnCallResive")]
        void OnCallResive(string serialNumber, int line, string call);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/OnRingResive")]
        void OnRingResive(string serialNumber, int line, int rings);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/OnLineHookOff")]
        void OnLineHookOff(string serialNumber, int line);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/OnLineHookOn")]
        void OnLineHookOn(string serialNumber, int line);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/OnGetSerialNumber")]
        void OnGetSerialNumber(string serialNumber);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/OnGetDevices")]
        void OnGetDevices(string[] device);
    }
}
