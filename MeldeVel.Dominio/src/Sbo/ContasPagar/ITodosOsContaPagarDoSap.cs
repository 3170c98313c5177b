/*
 * Declares reading, adding, updating and cancelling payables by id. Every method takes an optional
 * EmpresaLocal, which is null when omitted.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Sbo.ContasPagar
{
    public interface ITodosOsContaPagarDoSap
    {
        MeldeVel.Dominio.Sbo.ContasPagar.ContaPagar ObterPor(int contaPagarId, EmpresaLocal empresaLocal = null);
        /// <summary>
        /// The list overload reads several payables in one call instead of one call per id.
        /// </summary>
        List<MeldeVel.Dominio.Sbo.ContasPagar.ContaPagar> ObterPor(List<int> contaPagarIds, EmpresaLocal empresaLocal = null);
        void Incluir(MeldeVel.Dominio.Sbo.ContasPagar.ContaPagar contaPagar, EmpresaLocal empresaLocal = null);
        void Atualizar(MeldeVel.Dominio.Sbo.ContasPagar.ContaPagar contaPagar, EmpresaLocal empresaLocal = null);
        void Cancelar(MeldeVel.Dominio.Sbo.ContasPagar.ContaPagar contaPagar, EmpresaLocal empresaLocal = null);
    }
}
