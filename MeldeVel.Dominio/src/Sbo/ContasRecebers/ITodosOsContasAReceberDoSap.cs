/*
 * Declares reading, adding and cancelling a receivable by docEntry, with an optional EmpresaLocal
 * that is null when omitted.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace MeldeVel.Dominio.Sbo.ContasRecebers
{
    public interface ITodosOsContasAReceberDoSap
    {
        ContaReceber ObterPor(int docEntry, EmpresaLocal empresaLocal = null);
        void Incluir(ContaReceber contaReceber, EmpresaLocal empresaLocal = null);
        /// <summary>
        /// This is the only member without an EmpresaLocal; it returns yes or no from an error
        /// message alone.
        /// </summary>
        bool ValidaMensagemOrcamento(string mensagemUltimaErro);
        void Cancelar(ContaReceber contaReceber, EmpresaLocal empresaLocal = null);
    }
}
