/*
 * Declares storage for files attached to payment orders. Files can be listed in full, by order
 * code or by file code, added and removed. Contents travel as raw byte arrays kept apart from the
 * record: they are read with ObterDadosBinarios and passed alongside the record to Incluir.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
public interface ITodosOsArquivosDeOrdensDePagamento
{
    List<ArquivoDaOrdemDePagamento> ObterTodos();

    List<ArquivoDaOrdemDePagamento> ObterPor(int codigoDaOrdem);

    /// <summary>
    /// The return type is nullable, so callers must handle getting no file back.
    /// </summary>
    ArquivoDaOrdemDePagamento? ObterPorCodigo(int codigoDoArquivo);

    byte[] ObterDadosBinarios(int codigoDoArquivo);

    int Incluir(ArquivoDaOrdemDePagamento arquivoDaOrdemDePagamento, byte[] dadosBinarios);

    void Remover(int codigoDoArquivo);
}
