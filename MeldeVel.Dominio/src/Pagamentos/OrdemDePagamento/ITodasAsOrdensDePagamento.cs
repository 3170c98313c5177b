/*
 * Declares persistence for payment orders. Lists can be read by status, by contract, by contract
 * and status, by filters or by a list of codes, and a single order by code. Orders are inserted
 * (returning an int), removed by code and updated singly or in bulk. A check tells whether an
 * order already uses a given file name.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq.Expressions;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
public interface ITodasAsOrdensDePagamento
{
    List<OrdemDePagamento> ObterTodasPorStatus(StatusDaOrdemDePagamentoEnum tiposDeStatus);

    /// <summary>
    /// params lets callers pass filters as separate arguments or as one array.
    /// </summary>
    List<OrdemDePagamento> ObterPor(params IFiltraOrdemDePagamento[] filtros);

    List<OrdemDePagamento> ObterPor(List<int> codigos);

    List<OrdemDePagamento> ObterTodasPorContrato(int codigoDoContrato);

    List<OrdemDePagamento> ObterTodasPorStatus(int codigoDoContrato, StatusDaOrdemDePagamentoEnum tiposDeStatus);

    OrdemDePagamento ObterPeloCodigo(int codigo);

    int Incluir(OrdemDePagamento ordemDePagamento);

    void Remover(int codigo);

    void Atualizar(OrdemDePagamento ordemDePagamento);

    void Atualizar(List<OrdemDePagamento> ordensDePagamento);
    bool ExisteOrdemComNomeDeArquivo(string novoNomeDeArquivo);
}
