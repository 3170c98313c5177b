/*
 * Declares the local-company repository. ObterPor accepts any number of IFiltroEmpresaLocal
 * filters as params, and each one supplies an expression over EmpresaLocal. Include, update and
 * remove work on lists, while the two token updates take a single company.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    public interface ITodasAsEmpresaLocal
    {
        EmpresaLocal ObterPor(int id);
        List<EmpresaLocal> ObterTodas();
        List<EmpresaLocal> ObterPor(params IFiltroEmpresaLocal[] filtros);
        void Incluir(List<EmpresaLocal> empresas);
        void Atualizar(List<EmpresaLocal> empresas);
        void Remover(List<EmpresaLocal> empresas);
        List<EmpresaLocal> ObterTodasPorTaxNfeOuTaxNfse();
        void AtualizarTokenApiWhatsApp(EmpresaLocal empresaLocal);
        void AtualizarTokenApiEmail(EmpresaLocal empresaLocal);
    }
}
