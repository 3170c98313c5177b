/*
 * Declares, without implementation, the operations on remessas of partners' registration data.
 * These run from building a remessa for an agreement and adding partners to it, through processing
 * it and writing its file, to cancelling or removing it. Lookups return a remessa by id, or every
 * remessa of an agreement in a given status.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.Parceiros;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.DadosCadastrais
{
    /// <summary>
    /// Remessas of partners' registration data to a credit bureau: building, writing, cancelling
    /// and removing them.
    /// </summary>
    public interface IServicoRemessaDadosParceiros
    {
        AdminCreditoRemessaDadosParceiros AdicionarRemessa(ConvenioAdminCredito convenio, string layoutRemessa, int tipoMovimento);
        void AdicionarParceirosNaRemessa(AdminCreditoRemessaDadosParceiros remessaDadosParceiros, List<Parceiro> parceirosParaRemessa);
        /// <summary>
        /// Every parameter except the remessa is optional; the progress callback takes two integers
        /// and a message.
        /// </summary>
        bool Processar(AdminCreditoRemessaDadosParceiros remessaDadosParceiros, EmpresaLocal empresaLocal = null, List<RemessaDadosParceirosArquivo> remessaArquivos = null, Action<int, int, string> progressoArgs = null);
        /// <summary>
        /// comLinhas defaults to true, so lines are requested unless the caller passes false.
        /// </summary>
        AdminCreditoRemessaDadosParceiros ObterPor(int remessaId, bool comLinhas = true);
        List<AdminCreditoRemessaDadosParceiros> ObterPor(int convenioId, RemessaCobrancaStatusEnum statusEnum);
        void SalvarArquivo(AdminCreditoRemessaDadosParceiros remessaDadosParceiros, string diretorioSelecionado);
        void Remover(AdminCreditoRemessaDadosParceiros remessaDadosParceiros);
        /// <summary>
        /// Removes lines given as objects rather than by remessa id.
        /// </summary>
        void RemoverRemessaLinhas(List<RemessaDadosParceirosLinha> remessaParceiros);
        bool Cancelar(AdminCreditoRemessaDadosParceiros remessaDadosParceiros);
        List<RemessaDadosParceirosLinha> ObterRemessaLinhasPor(int remessaId);
    }
}
