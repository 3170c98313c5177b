/*
 * Declares storage of approver lines, looked up and removed by model code or by model object. The
 * approval service reads lines back by code after inserting them to learn their generated codes,
 * and it removes a model's lines only after their branches.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao
{
    /// <summary>
    /// The approver lines of the payment approval models.
    /// </summary>
    public interface ITodasAsAdministracaoAprovacaoLinha
    {
        List<AdministracaoAprovacaoLinha> ObterPor(int administracaoAprovacaoCodigo);

        List<AdministracaoAprovacaoLinha> ObterPor(List<int> administracoesAprovacaoCodigos);

        List<AdministracaoAprovacaoLinha> ObterPor(AdministracaoAprovacao administracaoAprovacao);

        void Incluir(List<AdministracaoAprovacaoLinha> linhas);

        void Atualizar(List<AdministracaoAprovacaoLinha> linhas);

        void Remover(List<AdministracaoAprovacaoLinha> linhas);

        void RemoverPor(AdministracaoAprovacao administracaoAprovacao);

        void RemoverPor(int administracaoAprovacaoCodigo);
    }
}
