/*
 * Contract for license handling: verifying a list of licensing companies, checking or initializing
 * a license from connection data, getting the SLD link, and exposing the LicenseService.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Licenciamentos;
using LicenseControlLib;

namespace TortaRia.InjecaoDependencia.Licenciamentos;

public interface IValidadorDeLicenciamento
{
    void VerificarLicenciamento(List<EmpresaLicenciamento> empresas);
    void ChecarOuInicializarLicenca(DadoConexaoLicenciamento dadoConexaoLicenciamento);
    string ObterSLDLinkPeloBanco(DadoConexaoLicenciamento dadoConexaoLicenciamento);
    LicenseService ObterServicoLicenca();
}
