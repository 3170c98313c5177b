using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// Repository of the return configurations; Incluir returns the code of the new one.
    /// </summary>
    public interface ITodosOsRetornoBancoConfiguracao
    {
        List<RetornoBancoConfiguracao> ObterPor(int bancoId);
        List<RetornoBancoConfiguracao> ObterPor(int bancoId, string ocorrenciaCodigo, ModalidadeDeBoletoEnum modalidade);
        /// <summary>
        /// True when another configuration of the same bank, occurrence and modality is stored.
        /// </summary>
        bool ValidaSeExisteConfiguracaoCadastrada(RetornoBancoConfiguracao configuracao);
        int Incluir(RetornoBancoConfiguracao configuracao);
        void Atualizar(List<RetornoBancoConfiguracao> configuracoes);
        void Remover(List<RetornoBancoConfiguracao> configuracoes);
        /// <summary>
        /// Removes every configuration of the bank.
        /// </summary>
        void Remover(int bancoId);
    }
}
