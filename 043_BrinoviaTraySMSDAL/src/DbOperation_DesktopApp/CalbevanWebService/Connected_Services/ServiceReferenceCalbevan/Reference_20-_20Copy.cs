namespace ServiceReferenceCalbevan {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EnProductType", Namespace="http://schemas.datacontract.org/2004/07/Calbevan.Feature.Base")]
    public enum EnProductType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Weight = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Number = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Enums = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="Calbevan.Tray.Service", ConfigurationName="ServiceReferenceCalbevan.IFeatureCallerIDClient", CallbackContract=typeof(ServiceReferenceCalbevan.IFeatureCallerIDClientCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IFeatureCallerIDClient {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/CallerIDClose")]
        void CallerIDClose(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/CallerIDGetMethods")]
        void CallerIDGetMethods(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/CallerIDTest")]
        void CallerIDTest(string DeviceID, string parameter);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/InitCallerID")]
        void InitCallerID(string connectionString);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureCallerIDClient/GetCalls")]
        void GetCalls(string DeviceID, long time);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/GetDevicesCallerID")]
        void GetDevicesCallerID();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/GetSerialNumberCallerID")]
        void GetSerialNumberCallerID(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/CallerIDCheck")]
        void CallerIDCheck();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IFeatureCallerIDClientCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/OnCallerIDTest")]
        void OnCallerIDTest(string Argument);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCallerIDClient/OnCallerIDGetMethods")]
        void OnCallerIDGetMethods(ServiceReferenceCalbevan.MethodInfo[] Methods);
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="Calbevan.Tray.Service", ConfigurationName="ServiceReferenceCalbevan.IFeatureCommunicationClient", CallbackContract=typeof(ServiceReferenceCalbevan.IFeatureCommunicationClientCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IFeatureCommunicationClient {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCommunicationClient/CommunicationClose")]
        void CommunicationClose(string DeviceID);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureCommunicationClient/CommunicationGetMethods")]
        void CommunicationGetMethods(string DeviceID);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureCommunicationClient/CommunicationTest")]
        void CommunicationTest(string DeviceID, string parameter);

        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/InitCommunication", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/InitCommunicationResponse")]
        void InitCommunication(string connectionString);

        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/SelectCommunication", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/SelectCommunicationResponse")]
        void SelectCommunication(string DeviceID, string parameter1);

        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/SendMessage", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/SendMessageResponse")]
        string SendMessage(string DeviceID, string phone, string message);

        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/SendMultiMediaMessage", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/SendMultiMediaMessageResponse")]
        string SendMultiMediaMessage(string DeviceID, string phone, string message);

        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/SendUSSD", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/SendUSSDResponse")]
        bool SendUSSD(string DeviceID, string message);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/ReadMessageFromMemory", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/ReadMessageFromMemoryResponse")]
        void ReadMessageFromMemory(string DeviceID, int memoryNumber);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IFeatureCommunicationClientCallback {
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/OnCommunicationTest", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/OnCommunicationTestResponse")]
        void OnCommunicationTest(string Argument);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/OnCommunicationGetMethods", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/OnCommunicationGetMethodsResponse")]
        void OnCommunicationGetMethods(ServiceReferenceCalbevan.MethodInfo[] Methods);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/OnCommunicationException", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/OnCommunicationExceptionResponse")]
        void OnCommunicationException(string exception);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/OnCommunicationDisconnect", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/OnCommunicationDisconnectResponse")]
        void OnCommunicationDisconnect();
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/OnCommunicationConnect", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/OnCommunicationConnectResponse")]
        void OnCommunicationConnect();
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/OnGetMessage", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/OnGetMessageResponse")]
        void OnGetMessage(string Phone, int ReferenceNumber, int SequenceNumber, string TextMessage, System.DateTime TimeStamp, int TotalParts);

        [System.ServiceModel.OperationContractAttribute(Action = "Calbevan.Tray.Service/IFeatureCommunicationClient/OnGetDelivery", ReplyAction = "Calbevan.Tray.Service/IFeatureCommunicationClient/OnGetDeliveryResponse")]
        void OnGetDelivery(string Phone, int ReferenceNumber, System.DateTime TimeStamp, bool Status);

        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/OnGetUSSDResponse", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/OnGetUSSDResponseResponse")]
        void OnGetUSSDResponse(string Message, string Status);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="Calbevan.Tray.Service", ConfigurationName="ServiceReferenceCalbevan.IFeatureScaleClient", CallbackContract=typeof(ServiceReferenceCalbevan.IFeatureScaleClientCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IFeatureScaleClient {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/ScaleClose")]
        void ScaleClose(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/ScaleGetMethods")]
        void ScaleGetMethods(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/ScaleTest")]
        void ScaleTest(string DeviceID, string parameter);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/RefreshSettings")]
        void RefreshSettings(string Parameter);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/InitScale")]
        void InitScale(string connectionString, bool IsNewScale);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureScaleClient/ClearProducts")]
        void ClearProducts(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/RemoveProductByMemoryNumber")]
        void RemoveProductByMemoryNumber(string DeviceID, int number);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/SetProducts")]
        void SetProducts(string DeviceID, ServiceReferenceCalbevan.ScaleProductBase[] scaleProducts);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureScaleClient/SendProductByScaleGroup", ReplyAction="Calbevan.Tray.Service/IFeatureScaleClient/SendProductByScaleGroupResponse")]
        bool SendProductByScaleGroup(int GroupNo);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureScaleClient/ClearProductByScaleGroup", ReplyAction="Calbevan.Tray.Service/IFeatureScaleClient/ClearProductByScaleGroupResponse")]
        bool ClearProductByScaleGroup(int GroupNo);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/SetProduct")]
        void SetProduct(string DeviceID, ServiceReferenceCalbevan.ScaleProductBase product);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureScaleClient/SetDateTime")]
        void SetDateTime(string DeviceID, string datetime);

        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/GetProducts")]
        void GetProducts(string DeviceID, int offset, int limit);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureScaleClient/GetProduct")]
        void GetProduct(string DeviceID, int number);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureScaleClient/GetFactor")]
        void GetFactor(string DeviceID, int number);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureScaleClient/GetFactorByBarcode")]
        void GetFactorByBarcode(string barcode);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureScaleClient/GetFactorByDate")]
        void GetFactorByDate(string DeviceID, int number, string Date);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureScaleClient/GetLastFactor")]
        void GetLastFactor(string DeviceID);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureScaleClient/GetUnReadFactors")]
        void GetUnReadFactors(string DeviceID);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureScaleClient/GetFirstBlankMemoryNumber")]
        void GetFirstBlankMemoryNumber(string DeviceID);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureScaleClient/GetDateTime")]
        void GetDateTime(string DeviceID);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureScaleClient/GetScaleWeight")]
        void GetScaleWeight(string DeviceID);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureScaleClient/SetZero")]
        void SetZero(string DeviceID);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureScaleClient/SetTare")]
        void SetTare(string DeviceID);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "Calbevan.Tray.Service/IFeatureScaleClient/AddScale")]
        void AddScale(string scaleIp);

        [System.ServiceModel.OperationContractAttribute(Action = "Calbevan.Tray.Service/IFeatureScaleClient/IsScaleReady", ReplyAction = "Calbevan.Tray.Service/IFeatureScaleClient/IsScaleReadyResponse")]
        bool IsScaleReady(string scaleIp);

        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/ScaleCheck")]
        void ScaleCheck();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IFeatureScaleClientCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnScaleTest")]
        void OnScaleTest(string Argument);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnScaleGetMethods")]
        void OnScaleGetMethods(ServiceReferenceCalbevan.MethodInfo[] Methods);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnScaleException")]
        void OnScaleException(string exception);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnScaleDisconnect")]
        void OnScaleDisconnect(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnScaleConnect")]
        void OnScaleConnect(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnClearAllMemory")]
        void OnClearAllMemory(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnClearMemoryByNumber")]
        void OnClearMemoryByNumber(string DeviceID, int MemoryNumber);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnDeliveredProductToScale")]
        void OnDeliveredProductToScale(string DeviceID, ServiceReferenceCalbevan.ScaleProductBase product);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnGetBlankMemoryNumber")]
        void OnGetBlankMemoryNumber(string DeviceID, int MemoryNumber);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnGetDateTime")]
        void OnGetDateTime(string DeviceID, System.DateTime datetime);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnGetFactor")]
        void OnGetFactor(string DeviceID, ServiceReferenceCalbevan.ScaleFactorBase factor);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnGetProduct")]
        void OnGetProduct(string DeviceID, ServiceReferenceCalbevan.ScaleProductBase[] products);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnWeightChange")]
        void OnWeightChange(string DeviceID, double value);
    }
}
