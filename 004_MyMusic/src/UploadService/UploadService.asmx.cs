using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace MyMusic.UploadService
{
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.3053")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "UploadServiceSoap", Namespace = "http://uploadServer/")]
    public class UploadService : SoapHttpClientProtocol
    {
        private SendOrPostCallback UploadOperationCompleted;

        private SendOrPostCallback DeleteOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;

        public UploadService()
        {
            this.Url = MyMusic.Properties.Settings.Default.MyMusic_UploadService_UploadService;
            if (this.IsLocalFileSystemWebService(this.Url))
            {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else
            {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url
        {
            get
            {
                return base.Url;
            }
            set
            {
                if (this.IsLocalFileSystemWebService(base.Url)
                    && !this.useDefaultCredentialsSetExplicitly
                    && !this.IsLocalFileSystemWebService(value))
                {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }

        public new bool UseDefaultCredentials
        {
            get
            {
                return base.UseDefaultCredentials;
            }
            set
            {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public event UploadCompletedEventHandler UploadCompleted;

        public event DeleteCompletedEventHandler DeleteCompleted;

        [SoapDocumentMethod("http://uploadServer/Upload", RequestNamespace = "http://uploadServer/", ResponseNamespace = "http://uploadServer/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string Upload([XmlElement(DataType = "base64Binary")] byte[] fs, string fileName, string path)
        {
            object[] results = this.Invoke("Upload", new object[] { fs, fileName, path });
            return (string)results[0];
        }

        public void UploadAsync(byte[] fs, string fileName, string path)
        {
            this.UploadAsync(fs, fileName, path, null);
        }

        public void UploadAsync(byte[] fs, string fileName, string path, object userState)
        {
            if (this.UploadOperationCompleted == null)
            {
                this.UploadOperationCompleted = new SendOrPostCallback(this.OnUploadOperationCompleted);
            }
            this.InvokeAsync("Upload", new object[] { fs, fileName, path }, this.UploadOperationCompleted, userState);
        }

        private void OnUploadOperationCompleted(object arg)
        {
            if (this.UploadCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.UploadCompleted(this, new UploadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://uploadServer/Delete", RequestNamespace = "http://uploadServer/", ResponseNamespace = "http://uploadServer/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string Delete(string path, string fileName)
        {
            object[] results = this.Invoke("Delete", new object[] { path, fileName });
            return (string)results[0];
        }

        public void DeleteAsync(string path, string fileName)
        {
            this.DeleteAsync(path, fileName, null);
        }

        public void DeleteAsync(string path, string fileName, object userState)
        {
            if (this.DeleteOperationCompleted == null)
            {
                this.DeleteOperationCompleted = new SendOrPostCallback(this.OnDeleteOperationCompleted);
            }
            this.InvokeAsync("Delete", new object[] { path, fileName }, this.DeleteOperationCompleted, userState);
        }

        private void OnDeleteOperationCompleted(object arg)
        {
            if (this.DeleteCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.DeleteCompleted(this, new DeleteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }

        private bool IsLocalFileSystemWebService(string url)
        {
            if (url == null || url == string.Empty)
            {
                return false;
            }
            Uri wsUri = new Uri(url);
            if (wsUri.Port >= 1024 && string.Compare(wsUri.Host, "localHost", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }
            return false;
        }
    }
}
