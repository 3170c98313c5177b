/*
 * Contract for SAP salespeople of a company: one by code, several by codes, or all of them
 * (company optional).
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.Sbo.Vendedores
{
    public interface ITodosOsVendedoresSap
    {
        VendedorSap ObterPor(int codigo, EmpresaLocal empresaLocal);
        List<VendedorSap> ObterPor(List<int> codigos, EmpresaLocal empresaLocal);
        List<VendedorSap> ObterTodos(EmpresaLocal empresaLocal = null);
    }
}
