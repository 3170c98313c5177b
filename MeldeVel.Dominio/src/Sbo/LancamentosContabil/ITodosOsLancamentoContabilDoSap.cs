/*
 * Contract for SAP journal entries. It reads one entry by transaction id (with lines by default)
 * or many by a list of ids, optionally with chosen user fields. It also includes, updates and
 * cancels entries, and checks whether one was already cancelled. Most members take an optional
 * EmpresaLocal.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Sbo.LancamentosContabil
{
    public interface ITodosOsLancamentoContabilDoSap
    {
        MeldeVel.Dominio.Sbo.LancamentosContabil.LancamentoContabil ObterPor(int transacaoId, bool comLinhas = true, EmpresaLocal empresaLocal = null);
        List<MeldeVel.Dominio.Sbo.LancamentosContabil.LancamentoContabil> ObterPor(List<int> transacaoIds, EmpresaLocal empresaLocal = null);
        List<MeldeVel.Dominio.Sbo.LancamentosContabil.LancamentoContabil> ObterPorComCampoDeUsuario(List<int> transacaoIds, string[] camposDeUsuario, EmpresaLocal empresaLocal = null);
        /// <summary>
        /// Returns an int for the entry just included.
        /// </summary>
        int Incluir(MeldeVel.Dominio.Sbo.LancamentosContabil.LancamentoContabil lancamento, EmpresaLocal empresaLocal = null);
        /// <summary>
        /// Takes the edited entry first and the entry as read from the database second; keep that
        /// argument order.
        /// </summary>
        void Atualizar(MeldeVel.Dominio.Sbo.LancamentosContabil.LancamentoContabil lancamento, MeldeVel.Dominio.Sbo.LancamentosContabil.LancamentoContabil lancamentoDoBanco, EmpresaLocal empresaLocal = null);
        void Cancelar(MeldeVel.Dominio.Sbo.LancamentosContabil.LancamentoContabil lancamento, EmpresaLocal empresaLocal = null);
        /// <summary>
        /// Unlike the other members, it has no EmpresaLocal parameter.
        /// </summary>
        bool LancamentoJaCancelado(int trasacaoId);
    }
}
