/*
 * Service contract for a cheque remittance's lifecycle. It creates a remittance for a contract,
 * optionally seeded with cheques, finds cheques available to send, and adds or removes them. It
 * then processes the remittance with optional progress reporting, saves its file to a chosen
 * directory, and can cancel or remove it. File naming combines a format with two separate sequence
 * numbers.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using System;
using System.Collections.Generic;
namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas
{
    /// <summary>
    /// Processar's optional progress callback takes two integers and a message. The callback, the
    /// remessaArquivos list and empresaLocal all default to null, so callers may omit them.
    /// </summary>
    public interface IServicoCustodiaDeChequeRemessa
    {
        // Obter o Nome da Remessa
        string ObterNomeDoArquivo(string formatoDoArquivo, int sequenciaDoArquivo, int sequenciaDaRemessa);

        // Obter Remessa para Alteração
        CustodiaDeChequeRemessa ObterPor(int remessaId, bool comLinhas = false);
        /// <summary>
        /// Lists the remittances of one contract in one status. The single-id overload above takes
        /// a comLinhas flag that is false by default.
        /// </summary>
        List<CustodiaDeChequeRemessa> ObterPor(int contratoId, CustodiaDeChequeRemessaStatusEnum statusEnum);

        // Obter cheques da remessa
        List<CustodiaDeChequeRemessaCheque> ObterRemessaChequesPor(int remessaId);

        // Atualizar
        void AtualizarRemessaCheque(List<CustodiaDeChequeRemessaCheque> remessaCheques);

        // Deletar
        void Remover(CustodiaDeChequeRemessa remessa);
        /// <summary>
        /// Cancelar returns a bool, while Remover returns nothing.
        /// </summary>
        bool Cancelar(CustodiaDeChequeRemessa remessa);
        /// <summary>
        /// Removes individual remittance-cheque rows rather than the remittance itself.
        /// </summary>
        void RemoverRemessaCheques(List<CustodiaDeChequeRemessaCheque> remessaCheques);

        // Busca cheques disponível para remessa
        List<CustodiaDeChequeRemessaCheque> ObterChequesDisponivelParaRemessa(EmpresaLocal empresaLocal = null);

        // Adicionar Cheques para Remessa
        void AdicionarChequesRemessa(CustodiaDeChequeRemessa remessa, List<CustodiaDeChequeRemessaCheque> chequesParaRemessa);

        // Criar Remessa
        CustodiaDeChequeRemessa AdicionarRemessa(ContratoBancario contratroBancario);
        /// <summary>
        /// Overload that receives an initial list of remittance cheques together with the contract.
        /// </summary>
        CustodiaDeChequeRemessa AdicionarRemessa(List<CustodiaDeChequeRemessaCheque> custodiaDeChequeRemessaCheques, ContratoBancario contratroBancario);

        // Processar cheques da Remessa e gerar o arquivo
        bool Processar(CustodiaDeChequeRemessa remessa, EmpresaLocal empresaLocal = null, List<CustodiaDeChequeRemessaArquivo> remessaArquivos = null, Action<int, int, string> progressoArgs = null);
        
        // Salvar Arquivo
        void SalvarArquivo(CustodiaDeChequeRemessa remessa, string diretorioSelecionado);

        /// <summary>
        /// Takes the raw codigoDeBarraCheque string alongside the remittance cheque it fills, and
        /// returns nothing.
        /// </summary>
        void PrencherDadosChequeComCodigoDeBarras( CustodiaDeChequeRemessaCheque custodiaDeChequeRemessaCheque, string codigoDeBarraCheque);
    }
}
