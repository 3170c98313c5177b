using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// Keeps, per bank, what each return occurrence (and reason) does to a slip.
    /// </summary>
    public interface IServicoDeRetornoBancoConfiguracao
    {
        List<RetornoBancoConfiguracao> ObterPor(int bancoId);
        List<RetornoBancoConfiguracao> ObterPor(int bancoId, string ocorrenciaCodigo, ModalidadeDeBoletoEnum modalidade);
        List<RetornoBancoConfiguracaoMotivo> ObterMotivosPor(int configId);
        /// <summary>
        /// The occurrences that the return layout of the contract knows, as configurations.
        /// </summary>
        List<RetornoBancoConfiguracao> ObterDoLayoutDoBanco(ContratoBancario contrato);
        void Salvar(int bancoId, List<RetornoBancoConfiguracao> retornosBancoConfig);
        void Remover(int bancoId);
    }
}
