/*
 * Holds a Pix charge record with its status, calendar strings, debtor, amount, QR code texts and
 * the payments received, each with its own refunds. Every member is a plain settable property
 * except two read-only DateTime properties, which parse the payment and refund request timestamp
 * strings on each read. The calendar fields stay as raw text and are never parsed here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixV20.Retornos
{
    public class RetornoSucessoItauPixV20
    {
        public string Status { get; set; }
        public CalendarioPixItauV20 Calendario { get; set; }
        public string Location { get; set; }
        public string TextoImagemQRcode { get; set; }
        public string Pix_link { get; set; }
        public string Emv { get; set; }
        public string Imagem_base64 { get; set; }
        public string Txid { get; set; }
        public int Revisao { get; set; }
        public PagadorPixItauV20 Devedor { get; set; }
        public ValorPixItauV20 Valor { get; set; }
        /// <summary>
        /// Each entry carries its own TxId, payer and refund list, separate from the charge-level
        /// Txid and Devedor above.
        /// </summary>
        public List<PixItauV20> Pix { get; set; }
        public string Chave { get; set; }
        public string SolicitacaoPagador { get; set; }
        
    }

    public class PagadorPixItauV20
    {
        public string Cpf { get; set; }
        public string Cnpj { get; set; }
        public string Nome { get; set; }
        
    }

    public class CalendarioPixItauV20
    {
        /// <summary>
        /// These dates stay as unparsed strings; there is no DateTime property for the calendar,
        /// unlike Horario and Solicitacao.
        /// </summary>
        public string Criacao { get; set; }
        public string Expiracao { get; set; }
        public string DataDeVencimento { get; set; }
        public string ValidadeAposVencimento { get; set; }
        
    }

    public class ValorPixItauV20
    {
        public decimal Original { get; set; }
        
    }

    public class PixItauV20
    {
        public string EndToEndId { get; set; }
        public string TxId { get; set; }
        public decimal Valor { get; set; }
        public PagadorPixItauV20 Pagador { get; set; }
        public string InfoPagador { get; set; }
        public string Horario { get; set; }
        /// <summary>
        /// Parses Horario such as "2024-05-10T14:03:22.123Z" by dropping T, Z and the fraction,
        /// giving "2024-05-10 14:03:22"; the offset is discarded, not converted. A null or empty
        /// Horario yields DateTime.MinValue, and any other layout makes ParseExact throw.
        /// </summary>
        public DateTime DataPagamento
        {
            get
            {
                // Split('.')[0] keeps the whole string when there is no fraction, so
                // "2024-05-10T14:03:22Z" also becomes "2024-05-10 14:03:22".
                var dataTexto = Horario?.Replace("T", " ").Replace("Z", string.Empty).Split('.')[0];
                
                return (!string.IsNullOrEmpty(dataTexto)) ? DateTime.ParseExact(dataTexto, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : Convert.ToDateTime(null);
            }
        }
        public List<DevolucaoPixItauV20> Devolucoes { get; set; }
        
    }

    public class DevolucaoPixItauV20
    {
        public string Id { get; set; }
        public string RtrId { get; set; }
        public decimal Valor { get; set; }
        /// <summary>
        /// Here Horario is an object wrapping the request timestamp, not a string as in PixItauV20.
        /// </summary>
        public HorarioPixItauV20 Horario { get; set; }
        public string Status { get; set; }
        
    }

    public class HorarioPixItauV20
    {
        public string Solicitacao { get; set; }

        /// <summary>
        /// Same parsing as DataPagamento: T, Z and the fractional part are dropped before
        /// ParseExact.
        /// </summary>
        public DateTime DataSolicitacao
        {
            get
            {
                // Only a trailing Z is stripped, so "2024-05-10T14:03:22-03:00" becomes
                // "2024-05-10 14:03:22-03:00" and ParseExact throws a FormatException.
                var dataTexto = Solicitacao?.Replace("T", " ").Replace("Z", string.Empty).Split('.')[0];

                return (!string.IsNullOrEmpty(dataTexto)) ? DateTime.ParseExact(dataTexto, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : Convert.ToDateTime(null);
            }
        }


    }

   
}
