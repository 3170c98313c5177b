/*
 * Serializable record for one entry read from a statement file, kept in
 * ExtratoArquivo.ListaExtratoTransacao and exposed as an IDocumento. It holds no logic; every
 * property is a settable text, date, number or flag.
 */
using System;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria
{
    /// <summary>
    /// Classe que irá armazenar os dados do extrato lidos do arquivo
    /// </summary>
	[Serializable()]
	public class ExtratoTransacao : IDocumento
	{
        public string CnpjExtrato { get; set; }

        public string Convenio { get; set; }

        public DateTime DataContabil { get; set; }

        public DateTime DataLancamento { get; set; }

        public string Banco { get; set; }

        public string Agencia { get; set; }

        public string Conta { get; set; }

        /// <summary>
        /// Kept as an int; the FormatarInscricaoCnpjCpf extension on int casts such a value to
        /// EnumTipoDeInscricaoGenerico and formats an inscription text with it.
        /// </summary>
        public int TipoInscricao { get; set; }

        public string Inscricao { get; set; }

        public string Documento { get; set; }

        public string ComplementoDocumento { get; set; }

        public string NumeroLancamento { get; set; }

        public string TipoOcorrencia { get; set; }

        public string Historico { get; set; }

        public string Ocorrencia { get; set; }

        public int TipoLancamento { get; set; }

        public decimal ValorLancamento { get; set; }

        public string BancoOrigem { get; set; }

        public string AgenciaOrigem { get; set; }

        public string ContaOrigem { get; set; }

        public bool TipoOperacaoVemDoArquivo { get; set; }

        /// <summary>
        /// A per-entry starting balance, separate from ExtratoArquivo.SaldoInicial; nothing here
        /// keeps the two in step.
        /// </summary>
        public decimal SaldoInicial { get; set; }

        public string Pais { get; set; }

        public string TextoInformacaoComplementar { get; set; }
	}
}
