using System;
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.WebHook
{
    /// <summary>
    /// One notice read from a bank's webhook: which title it is about (Id, SeuNumero, TxidPix or
    /// RecorrenciaId, as the integration's TipoIdentificadoWebHookTituloEnum says), the status it
    /// reports and, for a settled title, the occurrence to post.
    /// </summary>
    public class DocumentoWebHook : IDocumento
    {
        public DocumentoWebHook()
        {
            ErrosRegistro = new List<string>();
        }

        /// <summary>
        /// The bank's identifier of the title: nosso número or txid, as the reader sets.
        /// </summary>
        public string Id { get; set; }
        public string SeuNumero { get; set; }
        public string TxidPix { get; set; }

        /// <summary>
        /// Pix Automático recurrence the notice is about, the payer's id at the bank for it, and the
        /// status it reports for it.
        /// </summary>
        public string RecorrenciaId { get; set; }
        public string ClienteRecorrenciaId { get; set; }
        public StatusRecorrenciaEnum StatusRecorrencia { get; set; }

        /// <summary>
        /// Status of a collection slip; NaoAlterar leaves the title as it is.
        /// </summary>
        public StatusDeBoletoEnum StatusRegistro { get; set; }

        /// <summary>
        /// Status of a payment notice, and the date it was paid when the bank gives one.
        /// </summary>
        public SituacaoDaOcorrenciaEnum StatusPagamento { get; set; }
        public DateTime? DataPagmento { get; set; }

        public string LinhaDigitavel { get; set; }
        public string LinkUrl { get; set; }
        public string Observacoes { get; set; }

        /// <summary>
        /// Settlement to post on the title; set only for a settled slip.
        /// </summary>
        public OcorrenciaCobranca OcorrenciaCobranca { get; set; }

        /// <summary>
        /// Messages about the notice: status, bank return codes, reasons.
        /// </summary>
        public List<string> ErrosRegistro { get; set; }

        /// <summary>
        /// The notice's body as the bank sent it.
        /// </summary>
        public string JsonRetorno { get; set; }
    }
}
