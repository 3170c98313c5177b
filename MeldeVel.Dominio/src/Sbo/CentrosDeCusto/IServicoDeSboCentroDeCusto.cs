/*
 * Declares the service for SAP dimensions and cost centres: five read-only dimension ids and
 * lookups of one or all dimensions and cost centres. The cost centres of one dimension are
 * returned as a string-to-string dictionary.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.Sbo.CentrosDeCusto
{
    public interface IServicoDeSboCentroDeCusto
    {
        int DimensaoId1 { get; }
        int DimensaoId2 { get; }
        int DimensaoId3 { get; }
        int DimensaoId4 { get; }
        int DimensaoId5 { get; }
        /// <summary>
        /// Every lookup here takes an optional IEmpresaLocal defaulting to null.
        /// </summary>
        SboDimensao ObterDimensaoPor(int dimensaoId, IEmpresaLocal empresaLocal = null);
        List<SboDimensao> ObterTodasDimensaoPor(IEmpresaLocal empresaLocal = null);
        SboCentroDeCusto ObterCentroDeCustoPor(string codigo, IEmpresaLocal empresaLocal = null);
        Dictionary<string, string> ObterTodosCentroDeCustoPor(int dimensaoId, IEmpresaLocal empresaLocal = null);
        List<SboCentroDeCusto> ObterTodosCentroDeCusto(IEmpresaLocal empresaLocal = null);

    }
}
