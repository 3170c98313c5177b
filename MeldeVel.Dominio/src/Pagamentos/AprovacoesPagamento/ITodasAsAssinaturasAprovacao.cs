/*
 * Declares the store of approval signatures: reading all of them, those of one payment order, or
 * those of given documents for one user, and adding, updating and removing them singly, in bulk,
 * by order codes, by code or by user name.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.AprovacoesPagamento
{
    public interface ITodasAsAssinaturasAprovacao
    {
        List<AssinaturasAprovacao> ObterTodos();
        List<AssinaturasAprovacao> ObterPor(string codigoDaOrdemDePagamento);
        List<AssinaturasAprovacao> ObterPor(List<string> codigosDosDocumentos, string usuario);
        void Incluir(AssinaturasAprovacao assinatura);
        void Incluir(List<AssinaturasAprovacao> assinaturas);
        void Atualizar(AssinaturasAprovacao assinatura);
        void RemoverPor(List<string> codigosDasOrdensDePagamento);
        void RemoverPor(AssinaturasAprovacao assinatura);
        void RemoverPor(int codigo);
        /// <summary>
        /// Removes every signature of the user.
        /// </summary>
        void RemoverPor(string nomeUsuario);
    }
}
