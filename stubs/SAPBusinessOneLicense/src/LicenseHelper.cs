// Stand-in for the client of the SAP Business One licence service on the SLD server (the host's
// System Landscape Directory). No SAP host runs here, so the service knows no hardware key,
// installation or system number: every answer comes back empty.
using System;
using System.Collections.Generic;
using System.Net;

namespace SAPBusinessOneLicense
{
    public class LicenseHelper
    {
        private string _url;

        public void Init(string url, WebProxy _webProxy = null)
        {
            _url = url;
        }

        public GetHardwareKeyResult GetHardwareKey() => new GetHardwareKeyResult { HardwareKey = Iniciado(string.Empty) };

        public GetInstallationNumberListResult GetInstallationNumberList() =>
            new GetInstallationNumberListResult { InstallationNumbers = Iniciado(new List<string>()) };

        public GetSystemNumberResult GetSystemNumber(GetSystemNumberParam param) =>
            new GetSystemNumberResult { SystemNumber = Iniciado(string.Empty) };

        private T Iniciado<T>(T resposta) =>
            _url == null ? throw new InvalidOperationException("Init must run before the other calls.") : resposta;
    }
}
