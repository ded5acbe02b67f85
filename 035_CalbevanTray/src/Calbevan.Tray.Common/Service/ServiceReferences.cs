namespace Calbevan.Tray.Common.CalbevanTrayService {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="Calbevan.Tray.Service", ConfigurationName="CalbevanTrayService.IFeatureCommunicationClient", CallbackContract=typeof(CalbevanTrayService.IFeatureCommunicationClientCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IFeatureCommunicationClient {
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/CommunicationClose", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/CommunicationCloseResponse")]
        void CommunicationClose(System.Guid UniqueID);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/ConnectToCommunication", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/ConnectToCommunicationResponse")]
        void ConnectToCommunication(CommunicationSettings deviceSetting);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCommunicationClient/CommunicationGetMethods")]
        void CommunicationGetMethods(System.Guid UniqueID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCommunicationClient/CommunicationTest")]
        void CommunicationTest(System.Guid UniqueID, string parameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/InitCommunication", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/InitCommunicationResponse")]
        void InitCommunication(string connectionString);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/SelectCommunication", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/SelectCommunicationResponse")]
        void SelectCommunication(System.Guid UniqueID, string parameter1);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/SendMessage", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/SendMessageResponse")]
        string SendMessage(System.Guid UniqueID, string phone, string message);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/SendMultiMediaMessage", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/SendMultiMediaMessageResponse")]
        string SendMultiMediaMessage(System.Guid UniqueID, string phone, string message);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/SendUSSD", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/SendUSSDResponse")]
        string SendUSSD(System.Guid UniqueID, string message, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/ReadMessageFromMemory", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/ReadMessageFromMemoryResponse")]
        DataMessageItem[] ReadMessageFromMemory(System.Guid UniqueID, int memoryNumber, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/RemoveMessageFromMemory", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/RemoveMessageFromMemoryResponse")]
        bool RemoveMessageFromMemory(System.Guid UniqueID, int memoryNumber, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/GetMessageInbox", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/GetMessageInboxResponse")]
        DataMessageItem[] GetMessageInbox(System.Guid UniqueID, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/IsCommunicationReady", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/IsCommunicationReadyResponse")]
        bool IsCommunicationReady(System.Guid UniqueID);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/GetCommunicationInfo", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/GetCommunicationInfoResponse")]
        DataCommunicationInfoItem GetCommunicationInfo(System.Guid UniqueID, string[] arquments);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCommunicationClient/CommunicationCheck")]
        void CommunicationCheck();
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureCommunicationClient/DynamicalMethod", ReplyAction="Calbevan.Tray.Service/IFeatureCommunicationClient/DynamicalMethodResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Feature.BaudRate))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Feature.ConnectionType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Feature.Base.ScaleProductBase[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Feature.Base.ScaleProductBase))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Feature.Base.ScaleHotKey))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Feature.Base.EnProductType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Feature.Base.MethodInfo[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Feature.Base.MethodInfo))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Feature.Base.ParameterInfo[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Feature.Base.ParameterInfo))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Feature.Base.ScaleFactorBase))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Feature.Base.FactorItemBase[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Feature.Base.FactorItemBase))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(string[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Tray.Common.Storage.Records.RecordDeviceID))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Tray.Common.CommunicationSettings))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Tray.Common.DeviceSettings))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Tray.Common.DataMessageItem[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Tray.Common.DataMessageItem))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Calbevan.Tray.Common.DataCommunicationInfoItem))]
        object[] DynamicalMethod(System.Guid UniqueID, string Method, string[] Arguments);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IFeatureCommunicationClientCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCommunicationClient/OnCommunicationTest")]
        void OnCommunicationTest(string Argument);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCommunicationClient/OnCommunicationGetMethods")]
        void OnCommunicationGetMethods(Calbevan.Feature.Base.MethodInfo[] Methods);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCommunicationClient/OnCommunicationException")]
        void OnCommunicationException(string exception);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCommunicationClient/OnCommunicationDisconnect")]
        void OnCommunicationDisconnect(Calbevan.Tray.Common.Storage.Records.RecordDeviceID device);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCommunicationClient/OnCommunicationConnect")]
        void OnCommunicationConnect(Calbevan.Tray.Common.Storage.Records.RecordDeviceID device);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCommunicationClient/OnGetMessage")]
        void OnGetMessage(Calbevan.Tray.Common.Storage.Records.RecordDeviceID device, string Phone, int ReferenceNumber, int SequenceNumber, string TextMessage, System.DateTime TimeStamp, int TotalParts);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCommunicationClient/OnGetDelivery")]
        void OnGetDelivery(Calbevan.Tray.Common.Storage.Records.RecordDeviceID device, string Phone, int ReferenceNumber, System.DateTime TimeStamp, bool Status);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureCommunicationClient/OnGetUSSDResponse")]
        void OnGetUSSDResponse(Calbevan.Tray.Common.Storage.Records.RecordDeviceID device, string Message, string Status);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="Calbevan.Tray.Service", ConfigurationName="CalbevanTrayService.IFeatureGeneralClient", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IFeatureGeneralClient {
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureGeneralClient/GetDeviceUniqueID", ReplyAction="Calbevan.Tray.Service/IFeatureGeneralClient/GetDeviceUniqueIDResponse")]
        System.Guid GetDeviceUniqueID(string DeviceID, bool CreateOnNew);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureGeneralClient/CreateDeviceUniqueID", ReplyAction="Calbevan.Tray.Service/IFeatureGeneralClient/CreateDeviceUniqueIDResponse")]
        Calbevan.Tray.Common.Storage.Records.RecordDeviceID CreateDeviceUniqueID(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureGeneralClient/IsGeneralServiceReady", ReplyAction="Calbevan.Tray.Service/IFeatureGeneralClient/IsGeneralServiceReadyResponse")]
        bool IsGeneralServiceReady();
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="Calbevan.Tray.Service", ConfigurationName="CalbevanTrayService.IFeatureScaleClient", CallbackContract=typeof(CalbevanTrayService.IFeatureScaleClientCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IFeatureScaleClient {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/ScaleClose")]
        void ScaleClose(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/ScaleGetMethods")]
        void ScaleGetMethods(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/ScaleTest")]
        void ScaleTest(string DeviceID, string parameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureScaleClient/RefreshSettings", ReplyAction="Calbevan.Tray.Service/IFeatureScaleClient/RefreshSettingsResponse")]
        void RefreshSettings(string setting);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureScaleClient/InitScale", ReplyAction="Calbevan.Tray.Service/IFeatureScaleClient/InitScaleResponse")]
        void InitScale(string connectionString, bool IsNewScale);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/ClearProducts")]
        void ClearProducts(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/RemoveProductByMemoryNumber")]
        void RemoveProductByMemoryNumber(string DeviceID, int number);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/SetProducts")]
        void SetProducts(string DeviceID, Calbevan.Feature.Base.ScaleProductBase[] scaleProducts);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureScaleClient/SendProductByScaleGroup", ReplyAction="Calbevan.Tray.Service/IFeatureScaleClient/SendProductByScaleGroupResponse")]
        bool SendProductByScaleGroup(int GroupNo, bool UpdateDatabaseItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureScaleClient/UpdateDbProductScaleByScaleGroup", ReplyAction="Calbevan.Tray.Service/IFeatureScaleClient/UpdateDbProductScaleByScaleGroupResponse")]
        void UpdateDbProductScaleByScaleGroup(int GroupNo);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureScaleClient/ClearProductByScaleGroup", ReplyAction="Calbevan.Tray.Service/IFeatureScaleClient/ClearProductByScaleGroupResponse")]
        bool ClearProductByScaleGroup(int GroupNo);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/SetProduct")]
        void SetProduct(string DeviceID, Calbevan.Feature.Base.ScaleProductBase product);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/SetDateTime")]
        void SetDateTime(string DeviceID, string datetime);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/GetProducts")]
        void GetProducts(string DeviceID, int offset, int limit);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/GetProduct")]
        void GetProduct(string DeviceID, int number);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/GetFactor")]
        void GetFactor(string DeviceID, int number);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/GetFactorByBarcode")]
        void GetFactorByBarcode(string barcode);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/GetFactorByDate")]
        void GetFactorByDate(string DeviceID, int number, string Date);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/GetLastFactor")]
        void GetLastFactor(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/GetUnReadFactors")]
        void GetUnReadFactors(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/GetFirstBlankMemoryNumber")]
        void GetFirstBlankMemoryNumber(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/GetDateTime")]
        void GetDateTime(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/GetScaleWeight")]
        void GetScaleWeight(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/SetZero")]
        void SetZero(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/SetTare")]
        void SetTare(string DeviceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureScaleClient/ConnectToScale", ReplyAction="Calbevan.Tray.Service/IFeatureScaleClient/ConnectToScaleResponse")]
        void ConnectToScale(string deviceSetting, bool IsNewScale);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureScaleClient/IsScaleReady", ReplyAction="Calbevan.Tray.Service/IFeatureScaleClient/IsScaleReadyResponse")]
        bool IsScaleReady(string scaleIp);
        
        [System.ServiceModel.OperationContractAttribute(Action="Calbevan.Tray.Service/IFeatureScaleClient/ScaleCheck", ReplyAction="Calbevan.Tray.Service/IFeatureScaleClient/ScaleCheckResponse")]
        void ScaleCheck();
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IFeatureScaleClientCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnScaleTest")]
        void OnScaleTest(string Argument);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnScaleGetMethods")]
        void OnScaleGetMethods(Calbevan.Feature.Base.MethodInfo[] Methods);
        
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
        void OnDeliveredProductToScale(string DeviceID, Calbevan.Feature.Base.ScaleProductBase product);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnGetBlankMemoryNumber")]
        void OnGetBlankMemoryNumber(string DeviceID, int MemoryNumber);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnGetDateTime")]
        void OnGetDateTime(string DeviceID, System.DateTime datetime);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnGetFactor")]
        void OnGetFactor(string DeviceID, Calbevan.Feature.Base.ScaleFactorBase factor);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnGetProduct")]
        void OnGetProduct(string DeviceID, Calbevan.Feature.Base.ScaleProductBase[] products);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="Calbevan.Tray.Service/IFeatureScaleClient/OnWeightChange")]
        void OnWeightChange(string ServiceLocation, string DeviceID, double value);
    }
}
