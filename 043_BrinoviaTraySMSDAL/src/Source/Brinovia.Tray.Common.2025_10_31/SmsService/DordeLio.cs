using System.Web.Services;
using System.Web.Services.Protocols;
namespace DordeLio {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void ChangePasswordCompletedEventHandler(object sender, ChangePasswordCompletedEventArgs e);
}

namespace DordeLio {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void GetAuthorizationCompletedEventHandler(object sender, GetAuthorizationCompletedEventArgs e);
}

namespace DordeLio {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void GetCreditCompletedEventHandler(object sender, GetCreditCompletedEventArgs e);
}

namespace DordeLio {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void GetInfoCompletedEventHandler(object sender, GetInfoCompletedEventArgs e);
}

namespace DordeLio {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void GetMessageStatusCompletedEventHandler(object sender, GetMessageStatusCompletedEventArgs e);
}

namespace DordeLio {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void GetNameWebserviceCompletedEventHandler(object sender, GetNameWebserviceCompletedEventArgs e);
}

namespace DordeLio {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void GetReceivedSms2CompletedEventHandler(object sender, GetReceivedSms2CompletedEventArgs e);
}

namespace DordeLio {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void GetSmsCostCompletedEventHandler(object sender, GetSmsCostCompletedEventArgs e);
}

namespace DordeLio {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void GetStauseMessageCompletedEventHandler(object sender, GetStauseMessageCompletedEventArgs e);
}

namespace DordeLio {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void GetTemplatesUpdateCompletedEventHandler(object sender, GetTemplatesUpdateCompletedEventArgs e);
}

namespace DordeLio {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void IsAvailableCompletedEventHandler(object sender, IsAvailableCompletedEventArgs e);
}

namespace DordeLio {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void SendByDeleyCompletedEventHandler(object sender, SendByDeleyCompletedEventArgs e);
}

namespace DordeLio {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void SendSmsCompletedEventHandler(object sender, SendSmsCompletedEventArgs e);
}

namespace DordeLio {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void WebGetErrorMsgCompletedEventHandler(object sender, WebGetErrorMsgCompletedEventArgs e);
}
