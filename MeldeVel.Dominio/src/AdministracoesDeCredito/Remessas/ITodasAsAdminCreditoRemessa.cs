using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas
{
    /// <summary>
    /// Persistence of the remessas to the credit bureau.
    /// </summary>
    public interface ITodasAsAdminCreditoRemessa
    {
        AdminCreditoRemessa ObterPor(int remessaId);
        /// <summary>
        /// The agreement's remessas in the status; with a date, only those of that day.
        /// </summary>
        List<AdminCreditoRemessa> ObterPor(int convenioId, RemessaCobrancaStatusEnum statusEnum, DateTime? dataRemessa = null);
        int Incluir(AdminCreditoRemessa remessa);
        void Atualizar(AdminCreditoRemessa remessa);
        void Remover(AdminCreditoRemessa remessa);
        bool ExisteArquivoProcessado(string nomeDoArquivo, int convenioId);
        bool ExisteRemessasVinculadasAoConvenio(int convenioId);
    }
}
