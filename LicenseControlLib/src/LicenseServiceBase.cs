using System.Diagnostics;
using System.Globalization;
using LicenseControlLib.ApiRequests;
using LicenseControlLib.ApiRequests.Exceptions;
using LicenseControlLib.ApiRequests.Models;
using LicenseControlLib.DataExtraction;
using LicenseControlLib.Exceptions;
using LicenseControlLib.Models;
using LicenseControlLib.Repositorio;
using SAPBusinessOneLicense;
using SAPBusinessOneLicense.Interfaces;

namespace LicenseControlLib
{
    /// <summary>
    /// The licence checks shared by the add-on and the web programs: the licence that the server
    /// handed over is kept in the company database, and the server confirms it, its expiry, its
    /// users and the company tax IDs. Init must run before the checks.
    /// </summary>
    public abstract class LicenseServiceBase : IDisposable
    {
        private const int DiasDeAvisoAntesDeExpirar = 15;

        public Dictionary<MessageTypeEnum, string> NofitierDictionary { get; } = new Dictionary<MessageTypeEnum, string>();
        public DbConnectionString ConnectionString { get; private set; }
        public DadosDoAmbiente DadosDoAmbiente { get; private set; }
        public string DbName { get; private set; }
        public string Prefix { get; private set; }
        public bool IsDisposed { get; private set; }
        protected ILicenseHelper LicenseHelper { get; } = new SldLicenseHelper();
        protected ServidorDeLicencaApi ServidorDeLicenca { get; } = new ServidorDeLicencaApi();
        protected IDataExtractionService DataExtractionService { get; private set; }

        /// <summary>
        /// Reads the versions, creates the licence tables when missing and completes the SAP
        /// identifiers of the environment.
        /// </summary>
        public void Init(string dbName, string prefix, DadosDoAmbiente dadosDoAmbiente, DbConnectionString connectionString, IDataExtractionService dataExtractionService)
        {
            DbName = dbName;
            Prefix = prefix;
            DadosDoAmbiente = dadosDoAmbiente ?? new DadosDoAmbiente();
            ConnectionString = connectionString;
            DataExtractionService = dataExtractionService;

            DadosDoAmbiente.IsHana = connectionString.IsHana();
            DadosDoAmbiente.SapVersion = QueryService.GetSapVersion(connectionString);
            DadosDoAmbiente.DataBaseVersion = QueryService.GetDataBaseVersion(connectionString);

            NovaLicenca().CreateTableIfNoExist(connectionString);
            NovoLogDeUsuarios().CreateTableLicenseLogUserIfNoExist(connectionString, dbName);

            DefinirDadosDoAmbienteDoSAP(DadosDoAmbiente);
        }

        protected abstract void DefinirDadosDoAmbienteDoSAP(DadosDoAmbiente dadosDoAmbiente);

        /// <summary>
        /// With ExtractData the company tax IDs are added to FiscalIds first; CheckExpirationLocally
        /// checks the stored licence only, otherwise the server is asked.
        /// </summary>
        public void CheckExpiration(LicenseParameters licenseParameters)
        {
            licenseParameters = licenseParameters ?? new LicenseParameters();
            if (licenseParameters.ExtractData && DataExtractionService != null)
            {
                licenseParameters.FiscalIds = licenseParameters.FiscalIds
                    .Concat(DataExtractionService.GetFiscalIds() ?? new List<string>())
                    .Distinct()
                    .ToList();
            }

            if (licenseParameters.CheckExpirationLocally)
                CheckExpirationLocal(null, licenseParameters.AtConsoleOrService);
            else
                CheckExpirationServer(licenseParameters);
        }

        public virtual void CheckExpirationServer(LicenseParameters licenseParameters)
        {
            var licInfo = GetLicenseInfoFromServerOrDB(useDateInfo: true);
            DiasParaExpirarPeloServidor(licInfo, licenseParameters);
            ControlLicenseUsers(licInfo);
        }

        public virtual void CheckExpirationLocal(string module = null, bool atConsoleOrService = false)
        {
            if (!HasAnyLicense())
                throw new LicencaBancoNaoEncontradaException("Os dados da licença não estão presentes.");

            if (!IsSystemInfoSame())
                throw new DadosSistemaDiferemException("Os dados do sistema não correspondem com os encontrados no Ambiente onde esta sendo instalado o addon.");

            LancarExcecaoSeLicencaExpiradaLocalmente(module);
        }

        /// <summary>
        /// True when the server says the tax ID belongs to the licence. A same-day answer kept with
        /// the licence is used without asking again; a refusal for that ID gives false, and any
        /// other failure is thrown.
        /// </summary>
        public bool VerificarCnpjValido(string cnpj)
        {
            var licenca = GetLicenseInfoFromDbOrNull();
            var verificados = ServicoVerificacaoDeCnpj.ObterListaParaString(licenca?.CheckedFiscalIds);
            var validoLocalmente = ServicoVerificacaoDeCnpj.CNPJValidoLocalmente(verificados, cnpj);
            if (validoLocalmente.HasValue)
                return validoLocalmente.Value;

            bool valido;
            try
            {
                ServidorDeLicenca.Enviar<RetornoDoCnpjValido>("licencas/cnpj", NovaRequisicao(licenca, cnpj: cnpj));
                valido = true;
            }
            catch (CNPJNaoValidoParaProdutoPedidoException)
            {
                valido = false;
            }

            if (licenca != null)
            {
                ServicoVerificacaoDeCnpj.AtualizarListaComCNPJ(verificados, cnpj, valido);
                licenca.CheckedFiscalIds = ServicoVerificacaoDeCnpj.ObterStringParaLista(verificados);
                licenca.UpdateCheckedFiscalIds(ConnectionString);
            }
            return valido;
        }

        /// <summary>
        /// The SLD link from SBO-COMMON's SLIC, else from SLDData's LicenseServers; null when
        /// neither has one.
        /// </summary>
        public string ObterSLDLinkPeloBanco(DbConnectionString connectionString)
        {
            try
            {
                var link = SLDLicenseServers.Instance.ValueSldFromCommon(connectionString)?.AccessUrl;
                if (string.IsNullOrWhiteSpace(link) && QueryService.TemOBancoSldDate(connectionString))
                    link = SLDLicenseServers.Instance.GetSldLicenseServer(connectionString).AccessUrl;
                return string.IsNullOrWhiteSpace(link) ? null : link.Trim();
            }
            catch (Exception ex)
            {
                throw new ErroSLDServerNaoEncontradoException(ex);
            }
        }

        /// <summary>
        /// Asks the SLD for the hardware key, installation and system numbers that are still
        /// blank; the ones given are kept.
        /// </summary>
        protected void PreencherIdentificadoresDoSAPSeVazios(DadosDoAmbiente dadosDoAmbiente)
        {
            if (dadosDoAmbiente.IdentificadoresDoSAPForamInformados())
                return;

            if (string.IsNullOrWhiteSpace(dadosDoAmbiente.SLDLink))
                throw new ErroSLDServerVazioException();

            try
            {
                LicenseHelper.Init(dadosDoAmbiente.SLDLink);
                if (string.IsNullOrWhiteSpace(dadosDoAmbiente.HardwareKey))
                    dadosDoAmbiente.HardwareKey = LicenseHelper.GetHardwareKey()?.HardwareKey;
                if (string.IsNullOrWhiteSpace(dadosDoAmbiente.InstallNumber))
                    dadosDoAmbiente.InstallNumber = LicenseHelper.GetInstallationNumberList()?.InstallationNumbers?.FirstOrDefault();
                if (string.IsNullOrWhiteSpace(dadosDoAmbiente.SystemNumber))
                    dadosDoAmbiente.SystemNumber = LicenseHelper.GetSystemNumber(new GetSystemNumberParam
                    {
                        HardwareKey = dadosDoAmbiente.HardwareKey,
                        InstallationNumber = dadosDoAmbiente.InstallNumber
                    })?.SystemNumber;
            }
            catch (Exception ex)
            {
                throw new ErroSLDServerException(dadosDoAmbiente.SLDLink, ex);
            }
        }

        /// <summary>
        /// The stored licence of the product; throws LicencaBancoNaoEncontradaException when there
        /// is none.
        /// </summary>
        public LicenseInfo GetLicenseInfo(string module = null) =>
            GetLicenseInfoFromDbOrNull(module) ?? throw new LicencaBancoNaoEncontradaException("Os dados da licença não estão presentes.");

        protected License GetLicenseInfoFromDbOrNull(string module = null) =>
            NovaLicenca().GetLatestLicense(ConnectionString, module ?? DadosDoAmbiente.ProductName);

        /// <summary>
        /// Asks the server for the licence of this installation and keeps its answer in the
        /// database; with useDateInfo the server date is kept as the date of the last check. A
        /// change in the licence's users is written to LicenseLogUser.
        /// </summary>
        protected LicenseInfo GetLicenseInfoFromServerOrDB(bool useDateInfo = false)
        {
            var licenca = GetLicenseInfoFromDbOrNull() ?? NovaLicenca();
            var resposta = ServidorDeLicenca.Enviar<RetornoDosUsuariosDaLicenca>("licencas/consulta", NovaRequisicao(licenca));
            var usuariosAntes = string.Join(",", licenca.Users ?? new List<string>());

            licenca.ProductName = resposta.Produto ?? DadosDoAmbiente.ProductName;
            licenca.HashLicenseId = resposta.HashLicenseId;
            licenca.SystemNumber = DadosDoAmbiente.SystemNumber;
            licenca.InstallNumber = DadosDoAmbiente.InstallNumber;
            licenca.HardwareKey = DadosDoAmbiente.HardwareKey;
            licenca.DateExpiration = resposta.DataDeExpiracao ?? DateTime.MinValue;
            licenca.LicenceType = resposta.TipoDeLicenca;
            licenca.Users = resposta.NomeDeUsuarios ?? new List<string>();
            licenca.ValidateUsers = resposta.ValidaUsuarios;

            var dataDoServidor = QueryService.GetServerDate(ConnectionString);
            if (licenca.Id == 0)
            {
                licenca.DateAdd = dataDoServidor;
                licenca.Add(ConnectionString);
            }
            else
            {
                licenca.UpdateServerData(ConnectionString);
            }

            var usuariosDepois = string.Join(",", licenca.Users);
            if (usuariosAntes != usuariosDepois)
            {
                var log = NovoLogDeUsuarios();
                log.DateAdd = dataDoServidor;
                log.LicenseUsers = usuariosDepois;
                log.UnassignedUserLicense = usuariosAntes;
                log.UserName = DadosDoAmbiente.LoggedUser;
                log.MachineName = Environment.MachineName;
                log.LicenseId = licenca.Id;
                log.Add(ConnectionString);
            }

            if (useDateInfo)
            {
                licenca.LastCheck = BasicEncrypt.EncryptString(dataDoServidor.ToString("O"));
                licenca.Update(ConnectionString);
            }
            return licenca;
        }

        /// <summary>
        /// Sends the licence with the company tax IDs to the server, which refuses an expired
        /// licence or tax IDs outside the order; returns the days it says are left, or null.
        /// </summary>
        protected int? DiasParaExpirarPeloServidor(LicenseInfo licInfo, LicenseParameters licenseParameters)
        {
            var requisicao = NovaRequisicao(licInfo as License);
            requisicao.Cnpjs = licenseParameters?.FiscalIds ?? new List<string>();
            return ServidorDeLicenca.Enviar<RetornoDaLicenca>("licencas/validacao", requisicao)?.DiasParaExpirar;
        }

        /// <summary>
        /// When the licence validates users, the SAP user logged in must be one of them.
        /// </summary>
        protected void ControlLicenseUsers(LicenseInfo licInfo)
        {
            if (licInfo == null)
                throw new LicencaBancoNaoEncontradaException("Os dados da licença não estão presentes.");

            var usuario = DadosDoAmbiente.LoggedUser?.Trim();
            if (!licInfo.ValidateUsers || string.IsNullOrEmpty(usuario))
                return;

            if (!(licInfo.Users ?? new List<string>()).Any(u => string.Equals(u?.Trim(), usuario, StringComparison.OrdinalIgnoreCase)))
                throw new LimiteMaximoUsuariosPorLicencaException($"O usuário [{usuario}] não está entre os usuários da licença do produto [{licInfo.ProductName}].");
        }

        /// <summary>
        /// True unless the stored licence was checked on the server's current date.
        /// </summary>
        protected bool ForaDoPeriodoDeChecagem()
        {
            var ultimaChecagem = BasicEncrypt.DecryptString(GetLicenseInfoFromDbOrNull()?.LastCheck ?? string.Empty);
            if (!DateTime.TryParse(ultimaChecagem, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var data))
                return true;
            return data.Date != QueryService.GetServerDate(ConnectionString).Date;
        }

        public bool HasAnyLicense() => GetLicenseInfoFromDbOrNull() != null;

        /// <summary>
        /// The stored licence must name the system number, installation number and hardware key
        /// of this environment, ignoring case and outer spaces.
        /// </summary>
        public bool IsSystemInfoSame()
        {
            var licenca = GetLicenseInfoFromDbOrNull();
            bool Igual(string a, string b) => !string.IsNullOrWhiteSpace(a) && string.Equals(a.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
            return licenca != null
                   && Igual(licenca.SystemNumber, DadosDoAmbiente.SystemNumber)
                   && Igual(licenca.InstallNumber, DadosDoAmbiente.InstallNumber)
                   && Igual(licenca.HardwareKey, DadosDoAmbiente.HardwareKey);
        }

        public bool IsProductionLicense(string module = null) => GetLicenseInfo(module).LicenceType == LicenceTypeEnum.Production;

        /// <summary>
        /// Days from the database server's date to the expiry; negative once expired.
        /// </summary>
        public int DaysOfExpiration(string module = null) =>
            (GetLicenseInfo(module).DateExpiration.Date - QueryService.GetServerDate(ConnectionString).Date).Days;

        public bool IsNearExpiration(int daysOfExpiration) => daysOfExpiration <= DiasDeAvisoAntesDeExpirar;

        /// <summary>
        /// A production licence does not expire; any other expires after its expiry date.
        /// </summary>
        protected void LancarExcecaoSeLicencaExpiradaLocalmente(string module, LicenseInfo licInfo = null)
        {
            licInfo = licInfo ?? GetLicenseInfo(module);
            if (licInfo.LicenceType == LicenceTypeEnum.Production)
                return;

            if (licInfo.DateExpiration.Date < QueryService.GetServerDate(ConnectionString).Date)
                throw new LicencaExpiradaException(licInfo.ProductName);
        }

        protected void WriteErrorLog(Exception ex) => Trace.TraceError(ex.ToString());

        public void Dispose() => IsDisposed = true;

        private License NovaLicenca()
        {
            var licenca = new License(DbName);
            licenca.SetPrefix(Prefix);
            return licenca;
        }

        private LicenseLogUser NovoLogDeUsuarios()
        {
            var log = new LicenseLogUser(DbName);
            log.SetPrefix(Prefix);
            return log;
        }

        private RequisicaoDaLicenca NovaRequisicao(License licenca, string cnpj = null) =>
            new RequisicaoDaLicenca(DadosDoAmbiente) { HashLicenseId = licenca?.HashLicenseId, Cnpj = cnpj };
    }
}
