namespace WS2Client.Cytavio {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void RunSynchrousCompletedEventHandler(object sender, RunSynchrousCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void RunAsynchrousCompletedEventHandler(object sender, RunAsynchrousCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void CheckRQResultCompletedEventHandler(object sender, CheckRQResultCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetActualDateTimeCompletedEventHandler(object sender, GetActualDateTimeCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void UploadCompletedEventHandler(object sender, UploadCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [WebServiceBindingAttribute(Name="CytavioServiceSoap", Namespace="urn:cytavio/")]
    public partial class CytavioService : Microsoft.Web.Services2.WebServicesClientProtocol {
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("urn:cytavio/RunSynchrous")]
        public OutParams RunSynchrous(InParams inParams) {
            object[] results = this.Invoke("RunSynchrous", new object[] {
                        inParams});
            return ((OutParams)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("urn:cytavio/RunAsynchrous")]
        public OutParams RunAsynchrous(InParams inParams) {
            object[] results = this.Invoke("RunAsynchrous", new object[] {
                        inParams});
            return ((OutParams)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("urn:cytavio/CheckRQResult")]
        public OutParams CheckRQResult(int RQID) {
            object[] results = this.Invoke("CheckRQResult", new object[] {
                        RQID});
            return ((OutParams)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("urn:cytavio/GetActualDateTime")]
        public OutParams GetActualDateTime() {
            object[] results = this.Invoke("GetActualDateTime", new object[0]);
            return ((OutParams)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [XmlTypeAttribute(Namespace="urn:cytavio/")]
    public partial class InParams {
        public string FID;
        public ParametersCollection Parameters;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [XmlTypeAttribute(Namespace="urn:cytavio/")]
    public partial class ParametersCollection {
        [XmlElementAttribute("BooleanParam")]
        public BooleanParam[] BooleanParam;
        [XmlElementAttribute("DateParam")]
        public DateParam[] DateParam;
        [XmlElementAttribute("DateTimeParam")]
        public DateTimeParam[] DateTimeParam;
        [XmlElementAttribute("DecimalParam")]
        public DecimalParam[] DecimalParam;
        [XmlElementAttribute("IntParam")]
        public IntParam[] IntParam;
        [XmlElementAttribute("StringParam")]
        public StringParam[] StringParam;
        [XmlElementAttribute("XmlParam")]
        public XmlParam[] XmlParam;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [XmlTypeAttribute(Namespace="urn:cytavio/")]
    public partial class BooleanParam {
        [XmlAttributeAttribute()]
        public string Name;
        [XmlTextAttribute()]
        public bool Value;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [XmlTypeAttribute(Namespace="urn:cytavio/")]
    public partial class DateParam {
        [XmlAttributeAttribute()]
        public string Name;
        [XmlTextAttribute(DataType="date")]
        public System.DateTime Value;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [XmlTypeAttribute(Namespace="urn:cytavio/")]
    public partial class DateTimeParam {
        [XmlAttributeAttribute()]
        public string Name;
        [XmlTextAttribute()]
        public System.DateTime Value;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [XmlTypeAttribute(Namespace="urn:cytavio/")]
    public partial class DecimalParam {
        [XmlAttributeAttribute()]
        public string Name;
        [XmlTextAttribute()]
        public decimal Value;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [XmlTypeAttribute(Namespace="urn:cytavio/")]
    public partial class IntParam {
        [XmlAttributeAttribute()]
        public string Name;
        [XmlTextAttribute()]
        public int Value;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [XmlTypeAttribute(Namespace="urn:cytavio/")]
    public partial class StringParam {
        [XmlAttributeAttribute()]
        public string Name;
        [XmlTextAttribute()]
        public string Value;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [XmlTypeAttribute(Namespace="urn:cytavio/")]
    public partial class XmlParam {
        [XmlAttributeAttribute()]
        public string Name;
        [XmlAnyElementAttribute()]
        public System.Xml.XmlElement Any;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [XmlTypeAttribute(Namespace="urn:cytavio/")]
    public partial class OutParams {
        public int RQID;
        public string Result;
        public RQState RQState;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [XmlTypeAttribute(Namespace="urn:cytavio/")]
    public partial class RQState {
        public int Code;
        public string Description;
    }
    
    public partial class RunSynchrousCompletedEventArgs : System.EventArgs { }
    
    public partial class RunAsynchrousCompletedEventArgs : System.EventArgs { }
    
    public partial class CheckRQResultCompletedEventArgs : System.EventArgs { }
    
    public partial class GetActualDateTimeCompletedEventArgs : System.EventArgs { }
    
    public partial class UploadCompletedEventArgs : System.EventArgs { }
}

namespace WS2Client.ETrace {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void RunSynchrousCompletedEventHandler(object sender, RunSynchrousCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void RunAsynchrousCompletedEventHandler(object sender, RunAsynchrousCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void CheckRQResultCompletedEventHandler(object sender, CheckRQResultCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetChangesOverviewCompletedEventHandler(object sender, GetChangesOverviewCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetActualDateTimeCompletedEventHandler(object sender, GetActualDateTimeCompletedEventArgs e);
    
    public partial class RunSynchrousCompletedEventArgs : System.EventArgs { }
    
    public partial class RunAsynchrousCompletedEventArgs : System.EventArgs { }
    
    public partial class CheckRQResultCompletedEventArgs : System.EventArgs { }
    
    public partial class GetChangesOverviewCompletedEventArgs : System.EventArgs { }
    
    public partial class GetActualDateTimeCompletedEventArgs : System.EventArgs { }
}
