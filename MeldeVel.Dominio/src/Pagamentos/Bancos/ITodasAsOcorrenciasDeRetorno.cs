/*
 * Defines the storage contract for bank return occurrences, keyed by bank code and occurrence
 * code, with reads, single and batch inserts and removals. Unlike the TED or DOC purpose store, it
 * also has Atualizar for updating a single record.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Bancos
{
    public interface ITodasAsOcorrenciasDeRetorno
    {
        List<OcorrenciaDeRetorno> ObterTodos();

        List<OcorrenciaDeRetorno> ObterPor(string codigoDoBanco);
        OcorrenciaDeRetorno ObterPor(string codigoDoBanco, string codigo);

        void Remover(OcorrenciaDeRetorno ocorrencia);

        void Remover(List<OcorrenciaDeRetorno> ocorrencias);
        void RemoverPor(string codigoDoBanco);

        void Incluir(OcorrenciaDeRetorno ocorrencia);

        void Incluir(List<OcorrenciaDeRetorno> ocorrencias);

        void Atualizar(OcorrenciaDeRetorno ocorrencia);

        List<OcorrenciaDeRetorno> ObterPor(List<string> codigoDoBanco);
    }
}
