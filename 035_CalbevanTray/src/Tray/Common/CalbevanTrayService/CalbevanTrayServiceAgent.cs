namespace Calbevan.Tray.Common.CalbevanTrayService
{
    using System;


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class FeatureScaleClientClient : System.ServiceModel.DuplexClientBase<Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClient>, Calbevan.Tray.Common.CalbevanTrayService.IFeatureScaleClient
    {
        
        public FeatureScaleClientClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance)
        {
        }
        
        public FeatureScaleClientClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName)
        {
        }
        
        public FeatureScaleClientClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }
        
        public FeatureScaleClientClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }
        
        public FeatureScaleClientClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress)
        {
        }
        
        public void ScaleClose(string DeviceID)
        {
            base.Channel.ScaleClose(DeviceID);
        }
        
        public void ScaleGetMethods(string DeviceID)
        {
            base.Channel.ScaleGetMethods(DeviceID);
        }
        
        public void ScaleTest(string DeviceID, string parameter)
        {
            base.Channel.ScaleTest(DeviceID, parameter);
        }
        
        public void RefreshSettings(string setting)
        {
            base.Channel.RefreshSettings(setting);
        }
        
        public void InitScale(string connectionString, bool IsNewScale)
        {
            base.Channel.InitScale(connectionString, IsNewScale);
        }
        
        public void ClearProducts(string DeviceID)
        {
            base.Channel.ClearProducts(DeviceID);
        }
        
        public void RemoveProductByMemoryNumber(string DeviceID, int number)
        {
            base.Channel.RemoveProductByMemoryNumber(DeviceID, number);
        }
        
        public void SetProducts(string DeviceID, Calbevan.Feature.Base.ScaleProductBase[] scaleProducts)
        {
            base.Channel.SetProducts(DeviceID, scaleProducts);
        }
        
        public bool SendProductByScaleGroup(int GroupNo, bool UpdateDatabaseItems)
        {
            return base.Channel.SendProductByScaleGroup(GroupNo, UpdateDatabaseItems);
        }
        
        public void UpdateDbProductScaleByScaleGroup(int GroupNo)
        {
            base.Channel.UpdateDbProductScaleByScaleGroup(GroupNo);
        }
        
        public bool ClearProductByScaleGroup(int GroupNo)
        {
            return base.Channel.ClearProductByScaleGroup(GroupNo);
        }
        
        public void SetProduct(string DeviceID, Calbevan.Feature.Base.ScaleProductBase product)
        {
            base.Channel.SetProduct(DeviceID, product);
        }
        
        public void SetDateTime(string DeviceID, string datetime)
        {
            base.Channel.SetDateTime(DeviceID, datetime);
        }
        
        public void GetProducts(string DeviceID, int offset, int limit)
        {
            base.Channel.GetProducts(DeviceID, offset, limit);
        }
        
        public void GetProduct(string DeviceID, int number)
        {
            base.Channel.GetProduct(DeviceID, number);
        }
        
        public void GetFactor(string DeviceID, int number)
        {
            base.Channel.GetFactor(DeviceID, number);
        }
        
        public void GetFactorByBarcode(string barcode)
        {
            base.Channel.GetFactorByBarcode(barcode);
        }
        
        public void GetFactorByDate(string DeviceID, int number, string Date)
        {
            base.Channel.GetFactorByDate(DeviceID, number, Date);
        }
        
        public void GetLastFactor(string DeviceID)
        {
            base.Channel.GetLastFactor(DeviceID);
        }
        
        public void GetUnReadFactors(string DeviceID)
        {
            base.Channel.GetUnReadFactors(DeviceID);
        }
        
        public void GetFirstBlankMemoryNumber(string DeviceID)
        {
            base.Channel.GetFirstBlankMemoryNumber(DeviceID);
        }
        
        public void GetDateTime(string DeviceID)
        {
            base.Channel.GetDateTime(DeviceID);
        }
        
        public void GetScaleWeight(string DeviceID)
        {
            base.Channel.GetScaleWeight(DeviceID);
        }
        
        public void SetZero(string DeviceID)
        {
            base.Channel.SetZero(DeviceID);
        }
        
        public void SetTare(string DeviceID)
        {
            base.Channel.SetTare(DeviceID);
        }
        
        public void ConnectToScale(string deviceSetting, bool IsNewScale)
        {
            base.Channel.ConnectToScale(deviceSetting, IsNewScale);
        }
        
        public bool IsScaleReady(string scaleIp)
        {
            return base.Channel.IsScaleReady(scaleIp);
        }
        
        public void ScaleCheck()
        {
            base.Channel.ScaleCheck();
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class FeatureCommunicationClientClient : System.ServiceModel.DuplexClientBase<Calbevan.Tray.Common.CalbevanTrayService.IFeatureCommunicationClient>, Calbevan.Tray.Common.CalbevanTrayService.IFeatureCommunicationClient
    {
        
        public FeatureCommunicationClientClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance)
        {
        }
        
        public FeatureCommunicationClientClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName)
        {
        }
        
        public FeatureCommunicationClientClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }
        
        public FeatureCommunicationClientClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }
        
        public FeatureCommunicationClientClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress)
        {
        }
        
        public void CommunicationClose(System.Guid UniqueID)
        {
            base.Channel.CommunicationClose(UniqueID);
        }
        
        public void ConnectToCommunication(CommunicationSettings deviceSetting)
        {
            base.Channel.ConnectToCommunication(deviceSetting);
        }
        
        public void CommunicationGetMethods(System.Guid UniqueID)
        {
            base.Channel.CommunicationGetMethods(UniqueID);
        }
        
        public void CommunicationTest(System.Guid UniqueID, string parameter)
        {
            base.Channel.CommunicationTest(UniqueID, parameter);
        }
        
        public void InitCommunication(string connectionString)
        {
            base.Channel.InitCommunication(connectionString);
        }
        
        public void SelectCommunication(System.Guid UniqueID, string parameter1)
        {
            base.Channel.SelectCommunication(UniqueID, parameter1);
        }
        
        public string SendMessage(System.Guid UniqueID, string phone, string message)
        {
            return base.Channel.SendMessage(UniqueID, phone, message);
        }
        
        public string SendMultiMediaMessage(System.Guid UniqueID, string phone, string message)
        {
            return base.Channel.SendMultiMediaMessage(UniqueID, phone, message);
        }
        
        public string SendUSSD(System.Guid UniqueID, string message, int timeout)
        {
            return base.Channel.SendUSSD(UniqueID, message, timeout);
        }
        
        public Calbevan.Tray.Common.DataMessageItem[] ReadMessageFromMemory(System.Guid UniqueID, int memoryNumber, int timeout)
        {
            return base.Channel.ReadMessageFromMemory(UniqueID, memoryNumber, timeout);
        }
        
        public bool RemoveMessageFromMemory(System.Guid UniqueID, int memoryNumber, int timeout)
        {
            return base.Channel.RemoveMessageFromMemory(UniqueID, memoryNumber, timeout);
        }
        
        public Calbevan.Tray.Common.DataMessageItem[] GetMessageInbox(System.Guid UniqueID, int timeout)
        {
            return base.Channel.GetMessageInbox(UniqueID, timeout);
        }
        
        public bool IsCommunicationReady(System.Guid UniqueID)
        {
            return base.Channel.IsCommunicationReady(UniqueID);
        }
        
        public Calbevan.Tray.Common.DataCommunicationInfoItem GetCommunicationInfo(System.Guid UniqueID, string[] arquments)
        {
            return base.Channel.GetCommunicationInfo(UniqueID, arquments);
        }
        
        public void CommunicationCheck()
        {
            base.Channel.CommunicationCheck();
        }
        
        public object[] DynamicalMethod(System.Guid UniqueID, string Method, string[] Arguments)
        {
            return base.Channel.DynamicalMethod(UniqueID, Method, Arguments);
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class FeatureCallerIDClientClient : System.ServiceModel.DuplexClientBase<Calbevan.Tray.Common.CalbevanTrayService.IFeatureCallerIDClient>, Calbevan.Tray.Common.CalbevanTrayService.IFeatureCallerIDClient
    {
        
        public FeatureCallerIDClientClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance)
        {
        }
        
        public FeatureCallerIDClientClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName)
        {
        }
        
        public FeatureCallerIDClientClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }
        
        public FeatureCallerIDClientClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }
        
        public FeatureCallerIDClientClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress)
        {
        }
        
        public void CallerIDClose(string DeviceID)
        {
            base.Channel.CallerIDClose(DeviceID);
        }
        
        public void CallerIDGetMethods(string DeviceID)
        {
            base.Channel.CallerIDGetMethods(DeviceID);
        }
        
        public void CallerIDTest(string DeviceID, string parameter)
        {
            base.Channel.CallerIDTest(DeviceID, parameter);
        }
        
        public void InitCallerID(string connectionString)
        {
            base.Channel.InitCallerID(connectionString);
        }
        
        public void GetCalls(string DeviceID, long time)
        {
            base.Channel.GetCalls(DeviceID, time);
        }
        
        public string[] GetDevicesCallerID()
        {
            return base.Channel.GetDevicesCallerID();
        }
        
        public void GetSerialNumberCallerID(string DeviceID)
        {
            base.Channel.GetSerialNumberCallerID(DeviceID);
        }
        
        public void CallerIDCheck()
        {
            base.Channel.CallerIDCheck();
        }
    }
}
