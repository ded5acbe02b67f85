using System.Web.Services;
using System.Web.Services.Protocols;

namespace FenvoBex {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void AllCost_VoiceCompletedEventHandler(object sender, AllCost_VoiceCompletedEventArgs e);
}

namespace FenvoBex {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void Credit_VoiceCompletedEventHandler(object sender, Credit_VoiceCompletedEventArgs e);
}

namespace FenvoBex {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void Credit_Voice_sendCompletedEventHandler(object sender, Credit_Voice_sendCompletedEventArgs e);
}

namespace FenvoBex {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void GetAuthorization_VoiceCompletedEventHandler(object sender, GetAuthorization_VoiceCompletedEventArgs e);
}

namespace FenvoBex {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void GetNameWebserviceVoiceCompletedEventHandler(object sender, GetNameWebserviceVoiceCompletedEventArgs e);
}

namespace FenvoBex {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void GetVoiceStateCompletedEventHandler(object sender, GetVoiceStateCompletedEventArgs e);
}

namespace FenvoBex {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void SendMessageCalbevanCompletedEventHandler(object sender, SendMessageCalbevanCompletedEventArgs e);
}
