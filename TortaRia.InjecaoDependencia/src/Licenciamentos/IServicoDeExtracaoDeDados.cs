/*
 * Adds to the license library's data extraction contract a lookup of the CPF or CNPJ for a
 * licensing company.
 */
using MeldeVel.Dominio.Licenciamentos;
using LicenseControlLib.DataExtraction;

namespace TortaRia.InjecaoDependencia.Licenciamentos;

public interface IServicoDeExtracaoDeDados: IDataExtractionService
{
    string ObterCnpjDaEmpresa(EmpresaLicenciamento empresa);
}
