using System;
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    /// <summary>
    /// One title sent to or read back from a credit bureau: the debtor, the commitment and its
    /// dates, the bureau's reserved fields, and, after a return or an online query, the occurrence,
    /// its errors and the score found.
    /// </summary>
    public class TransacaoAnaliseCredito : IDocumento
    {
        public TransacaoAnaliseCredito()
        {
            // Readers and online queries add to these lists without checking for null.
            ErrosProcessamento = new List<string>();
            OcorrenciaErro = new List<OcorrenciaErroAdminCredito>();
        }

        public IEntidadeBancaria Sacado { get; set; }
        public string ParceiroCodigo { get; set; }
        public string InscricaoSacado { get; set; }
        public DateTime DataCadastroCliente { get; set; }
        public bool ClienteAtivo { get; set; }

        /// <summary>
        /// Partner registration records of a registration-data remittance; their type belongs to
        /// whoever builds them.
        /// </summary>
        public IEnumerable<object> DadosDoParceiro { get; set; }

        public string NossoNumero { get; set; }
        public string DocumentoId { get; set; }
        public string SerialDaNf { get; set; }
        public int Parcela { get; set; }

        /// <summary>
        /// Which of DocumentoId and SerialDaNf names the title in the file, as an
        /// IdentificadorDoDocumentoEnum value.
        /// </summary>
        public int IdentificadorDoDocumento { get; set; }

        public DateTime DataEmissao { get; set; }
        public DateTime DataVencimento { get; set; }
        public DateTime DataCompromisso { get; set; }
        public DateTime DataOcorrencia { get; set; }
        public DateTime? DataPagamento { get; set; }

        /// <summary>
        /// Kept as the text of the file or of the agreement (yyyyMMdd).
        /// </summary>
        public string DataTerminoContrato { get; set; }

        public decimal ValorCompromisso { get; set; }
        public bool Pago { get; set; }

        /// <summary>
        /// An EnumTipoDeOperacao value: inclusion or exclusion of the title at the bureau.
        /// </summary>
        public int CodigoOperacao { get; set; }

        public string CodigoNaturesa { get; set; }
        public string ReservadoSerasa1 { get; set; }
        public string ReservadoSerasa2 { get; set; }
        public string ReservadoSerasa3 { get; set; }

        public string OcorrenciaCodigo { get; set; }
        public MotivoOcorrenciaAdminCredito MotivoOcorrencia { get; set; }

        /// <summary>
        /// Code of the first error of OcorrenciaErro, or empty.
        /// </summary>
        public string ErroCodigo { get; set; }
        public List<OcorrenciaErroAdminCredito> OcorrenciaErro { get; set; }

        /// <summary>
        /// Score found by an online query; null until one answers.
        /// </summary>
        public AnaliseCreditoScore Score { get; set; }

        /// <summary>
        /// Error texts of online queries that failed for this title.
        /// </summary>
        public List<string> ErrosProcessamento { get; set; }
    }
}
