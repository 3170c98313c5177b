/*
 * Declares storage for occurrences of payment return records. They are read all at once, by
 * status, by code, or by one return code or a list of them. Lists are inserted and updated in bulk
 * and single occurrences updated. Removal works on one occurrence by code or on all that belong to
 * an array of return codes.
 */
using MeldeVel.Dominio.Parceiros;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq.Expressions;
namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
public interface ITodasAsOcorrenciasDeRetornoDePagamento
{
    List<OcorrenciaDoRetornoDeOrdemDePagamento> ObterTodas();

    List<OcorrenciaDoRetornoDeOrdemDePagamento> ObterTodasPorStatus(StatusDoRetornoDeOrdemDePagamento tiposDeStatus);

    OcorrenciaDoRetornoDeOrdemDePagamento ObterPeloCodigo(int codigo);

    void IncluirListaDeOcorrencia(List<OcorrenciaDoRetornoDeOrdemDePagamento> listaDeOcorrencias);

    void Remover(int codigo);

    void RemoverTodos(int[] codigoRetornoDePagamento);

    void Atualizar(OcorrenciaDoRetornoDeOrdemDePagamento ocorrenciaDoRetorno);

    void AtualizarLista(List<OcorrenciaDoRetornoDeOrdemDePagamento> listaDeOcorrencias);

    List<OcorrenciaDoRetornoDeOrdemDePagamento> ObterTodasCodigoRetorno(int codigoRetorno);

    List<OcorrenciaDoRetornoDeOrdemDePagamento> ObterTodasCodigosRetornos(List<int> codigoRetorno);
}
