/*
 * Describes a credit-administration file: the settings of one remittance, its list of
 * credit-analysis transactions and the Cedente's bank entity and account. It also has the two
 * operations that read a return file or write a remittance file.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Layouts;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public interface IAdministracaoCredito
    {
        /// <summary>
        /// The name and date of the file cannot be set through this interface, unlike the settings
        /// below, so only the implementation decides them.
        /// </summary>
        string NomeArquivo { get; }
        DateTime DataDoArquivo { get; }
        string LayoutRemessa { get; set; }
        int CodigoConvenio { get; set; }
        string OutrasInformacoes1 { get; set; }
        string OutrasInformacoes2 { get; set; }
        string OutrasInformacoes3 { get; set; }
        DateTime DataGeracao { set; get; }
        DateTime DataInicioPeriodo { set; get; }
        DateTime DataFimPeriodo { set; get; }
        int NumeroRemessa { set; get; }
        int Periodicidade { set; get; }
        bool GerarRegistroComplementar { set; get; }
        int SequenciaArquivo { get; set; }
        List<TransacaoAnaliseCredito> TransacoesAnaliseCredito { get; set; }
        IEntidadeBancaria Cedente { get; set; }
        IIdentificacaoDaContaCorrente ContaCedente { get; set; }

        /// <summary>
        /// The progress callback defaults to null, so every implementation has to check it before
        /// invoking it.
        /// </summary>
        void LeiaArquivoDeRetorno(string nomeELocalDoArquivo, Action<int, int, string> progresso = null);
        void GeraArquivoDeRemessa(string nomeELocalDoArquivo);
    }
}
