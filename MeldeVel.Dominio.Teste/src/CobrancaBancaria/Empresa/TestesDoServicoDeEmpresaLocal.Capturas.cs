/*
 * Installs Moq callbacks on the company-location, registration-log and certificate repository
 * mocks and hands back a reader of what they received. A capture must be set up before the service
 * acts, and its Func invoked after, because the Func reads the captured local at the moment it is
 * called. The list writes keep only the list from the latest call, while the single-certificate
 * writes gather every call into one list.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Infra.Tipos.LogsCadastro;
using Moq;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.Empresa;

/// <summary>
/// Each capture records what the service hands to a repository write. It gives null while the
/// write was never called, so "not called" differs from "called with an empty list".
/// </summary>
public partial class TestesDoServicoDeEmpresaLocal
{
    private Func<List<EmpresaLocal>?> CapturarEmpresasIncluidas()
    {
        List<EmpresaLocal>? capturadas = null;
        // A later Setup of Incluir with the same matcher on this mock replaces this one, so only
        // one capture of inclusions can be live at a time.
        _todasAsEmpresaLocal.Setup(x => x.Incluir(It.IsAny<List<EmpresaLocal>>())).Callback<List<EmpresaLocal>>(e => capturadas = e);
        return () => capturadas;
    }

    private Func<List<EmpresaLocal>?> CapturarEmpresasAtualizadas()
    {
        List<EmpresaLocal>? capturadas = null;
        _todasAsEmpresaLocal.Setup(x => x.Atualizar(It.IsAny<List<EmpresaLocal>>())).Callback<List<EmpresaLocal>>(e => capturadas = e);
        return () => capturadas;
    }

    private Func<List<EmpresaLocal>?> CapturarEmpresasRemovidas()
    {
        List<EmpresaLocal>? capturadas = null;
        _todasAsEmpresaLocal.Setup(x => x.Remover(It.IsAny<List<EmpresaLocal>>())).Callback<List<EmpresaLocal>>(e => capturadas = e);
        return () => capturadas;
    }

    private Func<List<LogCadastro>?> CapturarLogsIncluidos()
    {
        List<LogCadastro>? capturados = null;
        ObterMock<ITodosOsLogCadastro>().Setup(x => x.Incluir(It.IsAny<List<LogCadastro>>())).Callback<List<LogCadastro>>(l => capturados = l);
        return () => capturados;
    }

    private Func<List<Certificado>?> CapturarCertificadosIncluidos()
    {
        List<Certificado>? capturados = null;
        // The list is created on the first call and grows by one per call, so two inclusions give
        // two items rather than only the last one.
        ObterMock<ITodosOsCertificado>().Setup(x => x.Incluir(It.IsAny<Certificado>())).Callback<Certificado>(c => (capturados ??= new()).Add(c));
        return () => capturados;
    }

    private Func<List<Certificado>?> CapturarCertificadosAtualizados()
    {
        List<Certificado>? capturados = null;
        ObterMock<ITodosOsCertificado>().Setup(x => x.Atualizar(It.IsAny<Certificado>())).Callback<Certificado>(c => (capturados ??= new()).Add(c));
        return () => capturados;
    }

    /// <summary>
    /// Captures the list overload of Atualizar; the single-certificate overload above is a separate
    /// setup and does not see list calls.
    /// </summary>
    private Func<List<Certificado>?> CapturarListaDeCertificadosAtualizados()
    {
        List<Certificado>? capturados = null;
        ObterMock<ITodosOsCertificado>().Setup(x => x.Atualizar(It.IsAny<List<Certificado>>())).Callback<List<Certificado>>(c => capturados = c);
        return () => capturados;
    }
}
