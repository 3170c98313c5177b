/*
 * Service contract for credit-administration remittances: naming the output file, loading
 * remittances and their lines, creating a remittance for an agreement, layout and movement type,
 * adding available boletos, processing, saving the file to a directory, cancelling, removing, and
 * building lines from an agreement and a return.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas
{
    public interface IServicoAdminCreditoRemessa
    {
        /// <summary>
        /// The file name is built from a format string, two sequence numbers and the CNPJ root.
        /// </summary>
        string ObterNomeDoArquivo(string formatoDoArquivo, int sequenciaDoArquivo, int sequenciaDaRemessa, string raizCnpj);
        AdminCreditoRemessa ObterPor(int remessaId, bool comLinhas = true);
        List<AdminCreditoRemessa> ObterPor(int convenioId, RemessaCobrancaStatusEnum statusEnum);
        List<AdminCreditoRemessaLinha> ObterRemessaLinhasPor(int remessaId, int movimentoId);
        void Remover(AdminCreditoRemessa remessaAdminCredito);
        bool Cancelar(ConvenioAdminCredito convenio, AdminCreditoRemessa remessaAdminCredito);
        void RemoverRemessaLinhas(List<AdminCreditoRemessaLinha> remessaBoletos);
        List<AdminCreditoRemessaLinha> ObterBoletosDisponiveisParaRemessa(FiltroAdminCreditoRemessaLinha filtroRemessa, int tipoMovimento);
        void AdicionarBoletosNaRemessa(AdminCreditoRemessa remessaAdminCredito, List<AdminCreditoRemessaLinha> boletosParaRemessa, int retornoId = 0);
        AdminCreditoRemessa AdicionarRemessa(ConvenioAdminCredito convenio, string layoutRemessa, int tipoMovimento);
        /// <summary>
        /// Every parameter after the remittance is optional and defaults to null; progressoArgs
        /// takes two integers and a string, and the method reports its outcome as a bool.
        /// </summary>
        bool Processar(AdminCreditoRemessa remessaAdminCredito, EmpresaLocal empresaLocal = null, List<AdminCreditoRemessaArquivo> remessaArquivos = null, List<BoletoExcecao> boletoExcecaos = null, Action<int, int, string> progressoArgs = null);
        void SalvarArquivo(AdminCreditoRemessa remessaAdminCredito, string diretorioSelecionado);
        List<AdminCreditoRemessaLinha> ObterPor(FiltroAdminCreditoRemessaLinha filtro);
        List<AdminCreditoRemessaLinha> ObterAdminCreditoRemessaLinhaDe(ConvenioAdminCredito convenio, AdminCreditoRetorno adminCreditoRetorno);
    }
}
