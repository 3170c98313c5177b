using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.DadosCadastrais
{
    /// <summary>
    /// Persistence of the remessas of partners' registration data.
    /// </summary>
    public interface ITodasAsRemessaDadosParceiros
    {
        AdminCreditoRemessaDadosParceiros ObterPor(int remessaId);
        /// <summary>
        /// The agreement's remessas in the status; with a date, only those of that day.
        /// </summary>
        List<AdminCreditoRemessaDadosParceiros> ObterPor(int convenioId, RemessaCobrancaStatusEnum statusEnum, DateTime? dataRemessa = null);
        int Incluir(AdminCreditoRemessaDadosParceiros remessa);
        void Atualizar(AdminCreditoRemessaDadosParceiros remessa);
        void Remover(AdminCreditoRemessaDadosParceiros remessa);
        bool ExisteArquivoProcessado(string nomeDoArquivo, int convenioId);
    }
}
