using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao
{
    /// <summary>
    /// The payment approval models stored, without their lines.
    /// </summary>
    public interface ITodasAsAdministracaoAprovacao
    {
        List<AdministracaoAprovacao> ObterTodos();

        /// <summary>
        /// The model in force today: the one with the latest effective date not after today.
        /// </summary>
        AdministracaoAprovacao ObterPorDataAtual();

        AdministracaoAprovacao ObterPor(int codigo);

        AdministracaoAprovacao ObterUltima();

        int Incluir(AdministracaoAprovacao administracaoAprovacao);

        void Atualizar(AdministracaoAprovacao administracaoAprovacao);

        void RemoverPor(int codigo);
    }
}
