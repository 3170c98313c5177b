/*
 * Web-side license service, exposed as a lazily created singleton that is rebuilt once disposed.
 * It fills SAP environment identifiers from the installed license or from the base class, reads
 * the SLD link from the database when none is given, and rejects blanks. Server expiry runs
 * outside the check period and falls back to the database license when the server is unreachable.
 * Warnings accumulate as newline-joined text under the Warning key.
 */
using LicenseControlLib;
using LicenseControlLib.ApiRequests.Exceptions;
using LicenseControlLib.Exceptions;
using LicenseControlLib.Models;

namespace LicenseControlLibWeb;

public class LicenseServiceWeb : LicenseServiceBase
{
    static LicenseServiceWeb instance;

    private LicenseServiceWeb()
    {
    }
    public static LicenseServiceWeb Instance
    {
        get
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new LicenseServiceWeb();
            }

            return instance;
        }
    }
    protected override void DefinirDadosDoAmbienteDoSAP(LicenseControlLib.DadosDoAmbiente dadosDoAmbiente)
    {
        // The license identifiers are copied all together or not at all, so a partial set is
        // ignored.
        if (!dadosDoAmbiente.IdentificadoresDoSAPForamInformados()) PreencherIdentificadoresDoSAPPelaLicencaInventInstalada(dadosDoAmbiente);

        if (string.IsNullOrWhiteSpace(dadosDoAmbiente.SLDLink))
            dadosDoAmbiente.SLDLink = ObterSLDLinkPeloBanco(this.ConnectionString);

        if (string.IsNullOrWhiteSpace(dadosDoAmbiente.SLDLink)) throw new ErroSLDServerNaoEncontradoException();

        // Resolves to the logging wrapper in this class, so failures are logged before they are
        // rethrown.
        if (!dadosDoAmbiente.IdentificadoresDoSAPForamInformados()) PreencherIdentificadoresDoSAPSeVazios(dadosDoAmbiente);

        // Final guard: whichever source filled them, all three identifiers must be non-blank, or a
        // plain Exception is thrown.
        if (string.IsNullOrWhiteSpace(dadosDoAmbiente.HardwareKey)) throw new Exception("HardwareKey deve ser informado");
        if (string.IsNullOrWhiteSpace(dadosDoAmbiente.SystemNumber)) throw new Exception("SystemNumber deve ser informado");
        if (string.IsNullOrWhiteSpace(dadosDoAmbiente.InstallNumber)) throw new Exception("InstallNumber deve ser informado");
    }

    private void PreencherIdentificadoresDoSAPPelaLicencaInventInstalada(LicenseControlLib.DadosDoAmbiente dadosDoAmbiente)
    {
        var licenca = this.GetLicenseInfo();

        if (!string.IsNullOrWhiteSpace(licenca.SystemNumber) && !string.IsNullOrWhiteSpace(licenca.InstallNumber) && !string.IsNullOrWhiteSpace(licenca.HardwareKey))
        {
            dadosDoAmbiente.SystemNumber = licenca.SystemNumber;
            dadosDoAmbiente.InstallNumber = licenca.InstallNumber;
            dadosDoAmbiente.HardwareKey = licenca.HardwareKey;
        }
    }

    public override void CheckExpirationServer(LicenseControlLib.LicenseParameters licenseParameters)
    {
        try
        {
            LicenseInfo licInfo;
            // The server expiry check and its warnings run only outside the check period, while
            // user control below runs on every call.
            if (ForaDoPeriodoDeChecagem())
            {
                licInfo = this.GetLicenseInfoFromServerOrDB(useDateInfo: true);
                var daysOfExpiration = this.DiasParaExpirarPeloServidor(licInfo, licenseParameters);

                this.AddLicenseExpirationWarnings(daysOfExpiration, licInfo);
            }

            licInfo = GetLicenseInfo();
            ControlLicenseUsers(licInfo);
        }
        catch (Exception ex) when (ex is ServidorIndisponivelException)
        {
            WriteErrorLog(ex);

            var licInfo = GetLicenseInfoFromDbOrNull();
            if (licInfo != null)
            {
                LancarExcecaoSeLicencaExpiradaLocalmente(null, licInfo);
            }
            else
            {
                throw ex;
            }
        }
    }

    public override void CheckExpirationLocal(string module = null, bool atConsoleOrService = false)
    {
        if (!this.HasAnyLicense())
        {
            throw new LicencaBancoNaoEncontradaException("Os dados da licença não estão presentes.");
        }

        if (!this.IsSystemInfoSame())
        {
            throw new DadosSistemaDiferemException("Os dados do sistema não correspondem com os encontrados no Ambiente onde esta sendo instalado o addon.");
        }

        // Production licenses return here, after the existence and system-identity checks but
        // before any expiry check or warning.
        if (IsProductionLicense(module))
        {
            return;
        }

        LancarExcecaoSeLicencaExpiradaLocalmente(module);

        var daysOfExpiration = DaysOfExpiration(module);
        // Console or service callers get no expiring-soon warning, though an expired license still
        // throws above.
        if (IsNearExpiration(daysOfExpiration) && !atConsoleOrService)
        {
            var licInfo = this.GetLicenseInfo();
            AddLicenseExpiringSoonMessage(licInfo);
        }
    }

    /// <summary>
    /// Hides the base method rather than overriding it, so a call through a LicenseServiceBase
    /// reference skips this logging.
    /// </summary>
    protected new void PreencherIdentificadoresDoSAPSeVazios(LicenseControlLib.DadosDoAmbiente dadosDoAmbiente)
    {
        try
        {
            base.PreencherIdentificadoresDoSAPSeVazios(dadosDoAmbiente);
        }
        catch (Exception ex)
        {
            WriteErrorLog(ex);
            throw ex;
        }
    }

    public void AddLicenseExpirationWarnings(int? daysOfExpiration, LicenseInfo licInfo)
    {
        // A missing day count adds a contact-the-administrator message, and since
        // nearLicenseExpiration stays false, no expiring-soon message is added.
        if (daysOfExpiration == null)
        {
            NofitierDictionary[MessageTypeEnum.Warning] = $"{(NofitierDictionary.TryGetValue(MessageTypeEnum.Warning, out var tmpMessage) ? tmpMessage + "\n" : "")}"
                    + "O servidor não retornou a quantidade de dias para a licença expirar, favor entrar em contato com o administrador.";
        }

        bool nearLicenseExpiration = false;
        if (daysOfExpiration != null)
        {
            nearLicenseExpiration = IsNearExpiration(daysOfExpiration.Value);
        }

        if (nearLicenseExpiration)
        {
            AddLicenseExpiringSoonMessage(licInfo);
        }
    }

    private void AddLicenseExpiringSoonMessage(LicenseInfo licInfo)
    {
        // Appends to any existing warning: with "A" already stored, the result is "A\n" followed
        // by this text. The date uses the current culture's long date format.
        NofitierDictionary[MessageTypeEnum.Warning] = $"{(NofitierDictionary.TryGetValue(MessageTypeEnum.Warning, out var tmpMessage) ? tmpMessage + "\n" : "")}"
        + $"A licença do [{licInfo.ProductName}] está próxima de expirar. Data de Expiração [{licInfo.DateExpiration.Date:D}].";
    }
}
