namespace Sms.DAL.FenvoBex {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="VoiceMessageSoap", Namespace="http://tempuri.org/")]
    public class VoiceMessage : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback UploadFileOperationCompleted;
        private System.Threading.SendOrPostCallback SendVoice_MessageOperationCompleted;
        private System.Threading.SendOrPostCallback voice_expiry_dateOperationCompleted;
        private System.Threading.SendOrPostCallback state_all_voiceOperationCompleted;
        private System.Threading.SendOrPostCallback Credit_VoiceOperationCompleted;
        private System.Threading.SendOrPostCallback Credit_Voice_sendOperationCompleted;
        private System.Threading.SendOrPostCallback AllCost_VoiceOperationCompleted;
        private System.Threading.SendOrPostCallback GetAuthorization_VoiceOperationCompleted;
        private System.Threading.SendOrPostCallback GetVoiceStateOperationCompleted;
        private System.Threading.SendOrPostCallback get_Creidt_costOperationCompleted;
        private System.Threading.SendOrPostCallback SendMessageCalbevanOperationCompleted;
        private System.Threading.SendOrPostCallback GetNameWebserviceVoiceOperationCompleted;
        private bool useDefaultCredentialsSetExplicitly;
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        public VoiceMessage() {
            this.Url = Sms.DAL.Properties.Settings.Default.Sms_DAL_FenvoBex_VoiceMessage;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            get {
                return base.Url;
            }
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }

        public new bool UseDefaultCredentials {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            get {
                return base.UseDefaultCredentials;
            }
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event UploadFileCompletedEventHandler UploadFileCompleted;
        
        public event SendVoice_MessageCompletedEventHandler SendVoice_MessageCompleted;
        
        public event voice_expiry_dateCompletedEventHandler voice_expiry_dateCompleted;
        
        public event state_all_voiceCompletedEventHandler state_all_voiceCompleted;
        
        public event Credit_VoiceCompletedEventHandler Credit_VoiceCompleted;
        
        public event Credit_Voice_sendCompletedEventHandler Credit_Voice_sendCompleted;
        
        public event AllCost_VoiceCompletedEventHandler AllCost_VoiceCompleted;
        
        public event GetAuthorization_VoiceCompletedEventHandler GetAuthorization_VoiceCompleted;
        
        public event GetVoiceStateCompletedEventHandler GetVoiceStateCompleted;
        
        public event get_Creidt_costCompletedEventHandler get_Creidt_costCompleted;
        
        public event SendMessageCalbevanCompletedEventHandler SendMessageCalbevanCompleted;
        
        public event GetNameWebserviceVoiceCompletedEventHandler GetNameWebserviceVoiceCompleted;
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UploadFile", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long UploadFile(string username, string Password, string nameAcc, bool https, string Title, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] FileArray) {
            object[] results = this.Invoke("UploadFile", new object[] {
                        username,
                        Password,
                        nameAcc,
                        https,
                        Title,
                        FileArray});
            return ((long)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        public void UploadFileAsync(string username, string Password, string nameAcc, bool https, string Title, byte[] FileArray) {
            this.UploadFileAsync(username, Password, nameAcc, https, Title, FileArray, null);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        public void UploadFileAsync(string username, string Password, string nameAcc, bool https, string Title, byte[] FileArray, object userState) {
            if ((this.UploadFileOperationCompleted == null)) {
                this.UploadFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUploadFileOperationCompleted);
            }
            this.InvokeAsync("UploadFile", new object[] {
                        username,
                        Password,
                        nameAcc,
                        https,
                        Title,
                        FileArray}, this.UploadFileOperationCompleted, userState);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        private void OnUploadFileOperationCompleted(object arg) {
            if ((this.UploadFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UploadFileCompleted(this, new UploadFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SendVoice_Message", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("stateMessage")]
        public long SendVoice_Message(string Username, string Password, string NameAcc, bool Https, string Title, string Numbers, int MaxTryCount, int MinuteBitweenTries, string StartTime, string EndTime, long MessageId, System.DateTime DateSend, [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] out MessageState[] messgestate) {
            object[] results = this.Invoke("SendVoice_Message", new object[] {
                        Username,
                        Password,
                        NameAcc,
                        Https,
                        Title,
                        Numbers,
                        MaxTryCount,
                        MinuteBitweenTries,
                        StartTime,
                        EndTime,
                        MessageId,
                        DateSend});
            messgestate = ((MessageState[])(results[1]));
            return ((long)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        public void SendVoice_MessageAsync(string Username, string Password, string NameAcc, bool Https, string Title, string Numbers, int MaxTryCount, int MinuteBitweenTries, string StartTime, string EndTime, long MessageId, System.DateTime DateSend) {
            this.SendVoice_MessageAsync(Username, Password, NameAcc, Https, Title, Numbers, MaxTryCount, MinuteBitweenTries, StartTime, EndTime, MessageId, DateSend, null);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        public void SendVoice_MessageAsync(string Username, string Password, string NameAcc, bool Https, string Title, string Numbers, int MaxTryCount, int MinuteBitweenTries, string StartTime, string EndTime, long MessageId, System.DateTime DateSend, object userState) {
            if ((this.SendVoice_MessageOperationCompleted == null)) {
                this.SendVoice_MessageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendVoice_MessageOperationCompleted);
            }
            this.InvokeAsync("SendVoice_Message", new object[] {
                        Username,
                        Password,
                        NameAcc,
                        Https,
                        Title,
                        Numbers,
                        MaxTryCount,
                        MinuteBitweenTries,
                        StartTime,
                        EndTime,
                        MessageId,
                        DateSend}, this.SendVoice_MessageOperationCompleted, userState);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        private void OnSendVoice_MessageOperationCompleted(object arg) {
            if ((this.SendVoice_MessageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendVoice_MessageCompleted(this, new SendVoice_MessageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/voice_expiry_date", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool voice_expiry_date(string Username, string Password, string NameAcc, bool Https, out System.DateTime date) {
            object[] results = this.Invoke("voice_expiry_date", new object[] {
                        Username,
                        Password,
                        NameAcc,
                        Https});
            date = ((System.DateTime)(results[1]));
            return ((bool)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        public void voice_expiry_dateAsync(string Username, string Password, string NameAcc, bool Https) {
            this.voice_expiry_dateAsync(Username, Password, NameAcc, Https, null);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        public void voice_expiry_dateAsync(string Username, string Password, string NameAcc, bool Https, object userState) {
            if ((this.voice_expiry_dateOperationCompleted == null)) {
                this.voice_expiry_dateOperationCompleted = new System.Threading.SendOrPostCallback(this.Onvoice_expiry_dateOperationCompleted);
            }
            this.InvokeAsync("voice_expiry_date", new object[] {
                        Username,
                        Password,
                        NameAcc,
                        Https}, this.voice_expiry_dateOperationCompleted, userState);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        private void Onvoice_expiry_dateOperationCompleted(object arg) {
            if ((this.voice_expiry_dateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.voice_expiry_dateCompleted(this, new voice_expiry_dateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/state_all_voice", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public DetailVoiceMessage[] state_all_voice(string Username, string Password, string NameAcc, bool Https) {
            object[] results = this.Invoke("state_all_voice", new object[] {
                        Username,
                        Password,
                        NameAcc,
                        Https});
            return ((DetailVoiceMessage[])(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        public void state_all_voiceAsync(string Username, string Password, string NameAcc, bool Https) {
            this.state_all_voiceAsync(Username, Password, NameAcc, Https, null);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        public void state_all_voiceAsync(string Username, string Password, string NameAcc, bool Https, object userState) {
            if ((this.state_all_voiceOperationCompleted == null)) {
                this.state_all_voiceOperationCompleted = new System.Threading.SendOrPostCallback(this.Onstate_all_voiceOperationCompleted);
            }
            this.InvokeAsync("state_all_voice", new object[] {
                        Username,
                        Password,
                        NameAcc,
                        Https}, this.state_all_voiceOperationCompleted, userState);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        private void Onstate_all_voiceOperationCompleted(object arg) {
            if ((this.state_all_voiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.state_all_voiceCompleted(this, new state_all_voiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Credit_Voice", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long Credit_Voice(string Username, string Password, string NameAcc, bool Https) {
            object[] results = this.Invoke("Credit_Voice", new object[] {
                        Username,
                        Password,
                        NameAcc,
                        Https});
            return ((long)(results[0]));
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        public void Credit_VoiceAsync(string Username, string Password, string NameAcc, bool Https) {
            this.Credit_VoiceAsync(Username, Password, NameAcc, Https, null);
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
        public void Credit_VoiceAsync(string Username, string Password, string NameAcc, bool Https, object userState) {
            if ((this.Credit_VoiceOperationCompleted == null)) {
                this.Credit_VoiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCredit_VoiceOperationCompleted);
            }
            this.InvokeAsync("Credit_Voice", new object[] {
                        Username,
                        Password,
                        NameAcc,
                        Https}, this.Credit_VoiceOperationCompleted, userState);
        }
        
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            private void OnCredit_VoiceOperationCompleted(object arg) {
                if ((this.Credit_VoiceCompleted != null)) {
                    System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                    this.Credit_VoiceCompleted(this, new Credit_VoiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
                }
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Credit_Voice_send", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
            public bool Credit_Voice_send(string Username, string Password, string NameAcc, bool Https, int CountNumber) {
                object[] results = this.Invoke("Credit_Voice_send", new object[] {
                            Username,
                            Password,
                            NameAcc,
                            Https,
                            CountNumber});
                return ((bool)(results[0]));
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            public void Credit_Voice_sendAsync(string Username, string Password, string NameAcc, bool Https, int CountNumber) {
                this.Credit_Voice_sendAsync(Username, Password, NameAcc, Https, CountNumber, null);
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            public void Credit_Voice_sendAsync(string Username, string Password, string NameAcc, bool Https, int CountNumber, object userState) {
                if ((this.Credit_Voice_sendOperationCompleted == null)) {
                    this.Credit_Voice_sendOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCredit_Voice_sendOperationCompleted);
                }
                this.InvokeAsync("Credit_Voice_send", new object[] {
                            Username,
                            Password,
                            NameAcc,
                            Https,
                            CountNumber}, this.Credit_Voice_sendOperationCompleted, userState);
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            private void OnCredit_Voice_sendOperationCompleted(object arg) {
                if ((this.Credit_Voice_sendCompleted != null)) {
                    System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                    this.Credit_Voice_sendCompleted(this, new Credit_Voice_sendCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
                }
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AllCost_Voice", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
            public long AllCost_Voice(string Username, string Password, string NameAcc, bool Https) {
                object[] results = this.Invoke("AllCost_Voice", new object[] {
                            Username,
                            Password,
                            NameAcc,
                            Https});
                return ((long)(results[0]));
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            public void AllCost_VoiceAsync(string Username, string Password, string NameAcc, bool Https) {
                this.AllCost_VoiceAsync(Username, Password, NameAcc, Https, null);
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            public void AllCost_VoiceAsync(string Username, string Password, string NameAcc, bool Https, object userState) {
                if ((this.AllCost_VoiceOperationCompleted == null)) {
                    this.AllCost_VoiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAllCost_VoiceOperationCompleted);
                }
                this.InvokeAsync("AllCost_Voice", new object[] {
                            Username,
                            Password,
                            NameAcc,
                            Https}, this.AllCost_VoiceOperationCompleted, userState);
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            private void OnAllCost_VoiceOperationCompleted(object arg) {
                if ((this.AllCost_VoiceCompleted != null)) {
                    System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                    this.AllCost_VoiceCompleted(this, new AllCost_VoiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
                }
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAuthorization_Voice", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
            public string GetAuthorization_Voice(string Username, string Password, string NameAcc, bool Https) {
                object[] results = this.Invoke("GetAuthorization_Voice", new object[] {
                            Username,
                            Password,
                            NameAcc,
                            Https});
                return ((string)(results[0]));
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            public void GetAuthorization_VoiceAsync(string Username, string Password, string NameAcc, bool Https) {
                this.GetAuthorization_VoiceAsync(Username, Password, NameAcc, Https, null);
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            public void GetAuthorization_VoiceAsync(string Username, string Password, string NameAcc, bool Https, object userState) {
                if ((this.GetAuthorization_VoiceOperationCompleted == null)) {
                    this.GetAuthorization_VoiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAuthorization_VoiceOperationCompleted);
                }
                this.InvokeAsync("GetAuthorization_Voice", new object[] {
                            Username,
                            Password,
                            NameAcc,
                            Https}, this.GetAuthorization_VoiceOperationCompleted, userState);
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            private void OnGetAuthorization_VoiceOperationCompleted(object arg) {
                if ((this.GetAuthorization_VoiceCompleted != null)) {
                    System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                    this.GetAuthorization_VoiceCompleted(this, new GetAuthorization_VoiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
                }
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetVoiceState", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
            [return: System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
            public MessageState[] GetVoiceState(string Username, string Password, string NameAcc, bool Https, long[] ArrayIdVoiceMessage) {
                object[] results = this.Invoke("GetVoiceState", new object[] {
                            Username,
                            Password,
                            NameAcc,
                            Https,
                            ArrayIdVoiceMessage});
                return ((MessageState[])(results[0]));
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            public void GetVoiceStateAsync(string Username, string Password, string NameAcc, bool Https, long[] ArrayIdVoiceMessage) {
                this.GetVoiceStateAsync(Username, Password, NameAcc, Https, ArrayIdVoiceMessage, null);
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            public void GetVoiceStateAsync(string Username, string Password, string NameAcc, bool Https, long[] ArrayIdVoiceMessage, object userState) {
                if ((this.GetVoiceStateOperationCompleted == null)) {
                    this.GetVoiceStateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVoiceStateOperationCompleted);
                }
                this.InvokeAsync("GetVoiceState", new object[] {
                            Username,
                            Password,
                            NameAcc,
                            Https,
                            ArrayIdVoiceMessage}, this.GetVoiceStateOperationCompleted, userState);
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            private void OnGetVoiceStateOperationCompleted(object arg) {
                if ((this.GetVoiceStateCompleted != null)) {
                    System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                    this.GetVoiceStateCompleted(this, new GetVoiceStateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
                }
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/get_Creidt_cost", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
            [return: System.Xml.Serialization.XmlElementAttribute("cost")]
            public long get_Creidt_cost(string Username, string Password, string NameAcc, bool Https, out long credit) {
                object[] results = this.Invoke("get_Creidt_cost", new object[] {
                            Username,
                            Password,
                            NameAcc,
                            Https});
                credit = ((long)(results[1]));
                return ((long)(results[0]));
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            public void get_Creidt_costAsync(string Username, string Password, string NameAcc, bool Https) {
                this.get_Creidt_costAsync(Username, Password, NameAcc, Https, null);
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            public void get_Creidt_costAsync(string Username, string Password, string NameAcc, bool Https, object userState) {
                if ((this.get_Creidt_costOperationCompleted == null)) {
                    this.get_Creidt_costOperationCompleted = new System.Threading.SendOrPostCallback(this.Onget_Creidt_costOperationCompleted);
                }
                this.InvokeAsync("get_Creidt_cost", new object[] {
                            Username,
                            Password,
                            NameAcc,
                            Https}, this.get_Creidt_costOperationCompleted, userState);
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            private void Onget_Creidt_costOperationCompleted(object arg) {
                if ((this.get_Creidt_costCompleted != null)) {
                    System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                    this.get_Creidt_costCompleted(this, new get_Creidt_costCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
                }
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SendMessageCalbevan", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
            public int SendMessageCalbevan(string Number) {
                object[] results = this.Invoke("SendMessageCalbevan", new object[] {
                            Number});
                return ((int)(results[0]));
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            public void SendMessageCalbevanAsync(string Number) {
                this.SendMessageCalbevanAsync(Number, null);
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            public void SendMessageCalbevanAsync(string Number, object userState) {
                if ((this.SendMessageCalbevanOperationCompleted == null)) {
                    this.SendMessageCalbevanOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendMessageCalbevanOperationCompleted);
                }
                this.InvokeAsync("SendMessageCalbevan", new object[] {
                            Number}, this.SendMessageCalbevanOperationCompleted, userState);
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            private void OnSendMessageCalbevanOperationCompleted(object arg) {
                if ((this.SendMessageCalbevanCompleted != null)) {
                    System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                    this.SendMessageCalbevanCompleted(this, new SendMessageCalbevanCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
                }
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetNameWebserviceVoice", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
            public System.Data.DataTable GetNameWebserviceVoice() {
                object[] results = this.Invoke("GetNameWebserviceVoice", new object[0]);
                return ((System.Data.DataTable)(results[0]));
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            public void GetNameWebserviceVoiceAsync() {
                this.GetNameWebserviceVoiceAsync(null);
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            public void GetNameWebserviceVoiceAsync(object userState) {
                if ((this.GetNameWebserviceVoiceOperationCompleted == null)) {
                    this.GetNameWebserviceVoiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNameWebserviceVoiceOperationCompleted);
                }
                this.InvokeAsync("GetNameWebserviceVoice", new object[0], this.GetNameWebserviceVoiceOperationCompleted, userState);
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            private void OnGetNameWebserviceVoiceOperationCompleted(object arg) {
                if ((this.GetNameWebserviceVoiceCompleted != null)) {
                    System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                    this.GetNameWebserviceVoiceCompleted(this, new GetNameWebserviceVoiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
                }
            }
            
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
            public new void CancelAsync(object userState) {
                base.CancelAsync(userState);
            }
            
            private bool IsLocalFileSystemWebService(string url) {
                if (((url == null) 
                            || (url == string.Empty))) {
                    return false;
                }
                System.Uri wsUri = new System.Uri(url);
                if (((wsUri.Port >= 1024) 
                            && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                    return true;
                }
                return false;
            }
        }
}
