/*
 * Service contract over per-company renegotiation parameters and the report layout catalogue. It
 * saves parameters, fetches them by code or company, lists all of them or those for given company
 * codes, and removes them. It also builds a name-to-value map and a journal remark for a
 * renegotiation, the latter from a template string the caller supplies.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.LayoutRelatorios;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros
{
    /// <summary>
    /// Renegotiation parameters per company, their report layouts and the journal remark.
    /// </summary>
    public interface IServicoDeRenegociacaoParametro
    {
        void Salvar(RenegociacaoParametro renegociacaoParametro);
        RenegociacaoParametro Obter(int codigo);
        /// <summary>
        /// preencherCombos defaults to false; ObterTodosPor instead has a comLogoDaEmpresa switch.
        /// </summary>
        RenegociacaoParametro ObterPor(int empresaId, bool preencherCombos = false);
        List<RenegociacaoParametro> ObterTodos(bool preencherCombos = false);
        List<RenegociacaoParametro> ObterTodosPor(List<int> empresaIds, bool comLogoDaEmpresa = false);
        Dictionary<string, object> ObterCamposParaObservacaoNoDiario(Renegociacao renegociacao);
        string ObterObservacaoDiario(Renegociacao renegociacao, string template);
        void RemoverPor(int codigo);
        List<RenegociacaoLayoutRelatorio> ObterTodosOsLayoutRelatorio();
        RenegociacaoLayoutRelatorio ObterLayoutRelatorioPor(int layoutCodigo);
    }
}
