/*
 * Plain in-memory models for an invoice-style document: a header with lines, expense entries,
 * installments, referenced documents and a dictionary of user fields. None of them carries
 * LinqToDB mapping, so other code fills and reads them rather than a table mapping. The header and
 * installment constructors create every collection, so a new instance has no null list or
 * dictionary unless a caller replaces one.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.NotasFiscal
{
    public class NotaFiscalDespesaSap
    {
        public int DespesaCodigo { get; set; }

        public double TotalDaLinha { get; set; }
    }

    public class NotaFiscalLinhaSap
    {
        public int DocumentoId { get; set; }

        public int DocumentoTipo { get; set; }

        public int LinhaId { get; set; }

        public string ContaRazao { get; set; }

        public string ItemCodigo { get; set; }

        public string ItemDescricao { get; set; }

        public double Quantidade { get; set; }

        public string CodigoImposto { get; set; }

        public double Preco { get; set; }

        public double TotalLinha { get; set; }

        public string UtilizacaoCodigo { get; set; }

        public bool SujeitoIrf { get; set; }
    }

    public class NotaFiscalParcelaSap
    {
        public NotaFiscalParcelaSap()
        {
            CamposDeUsuario = new Dictionary<string, object>();
        }

        public DateTime DataVencimento { get; set; }

        public double Percentual { get; set; }

        public double ValorParcela { get; set; }

        /// <summary>
        /// Keyed by field name with untyped values; it is created empty in the constructor, so
        /// callers can add entries directly.
        /// </summary>
        public Dictionary<string, object> CamposDeUsuario { get; set; }
    }

    public class NotaFiscalReferenciaSap
    {
        public int DocumentoId { get; set; }
        public int DocumentotTipo { get; set; }
        public string Observacao { get; set; }
    }

    public class NotaFiscalSap
    {
        public int DocumentoId { get; set; }

        public int DocumentoTipo { get; set; }

        /// <summary>
        /// Creates all five collections so callers can Add to them without null checks; the setters
        /// stay public, so a caller may still assign null.
        /// </summary>
        public NotaFiscalSap()
        {
            Linhas = new List<NotaFiscalLinhaSap>();
            CamposDeUsuario = new Dictionary<string, object>();
            Despesas = new List<NotaFiscalDespesaSap>();
            Parcelas = new List<NotaFiscalParcelaSap>();
            NotasReferencia = new List<NotaFiscalReferenciaSap>();
        }

        public List<NotaFiscalLinhaSap> Linhas { get; set; }
        
        public Dictionary<string, object> CamposDeUsuario { get; set; }

        public List<NotaFiscalDespesaSap> Despesas { get; set; }

        public List<NotaFiscalParcelaSap> Parcelas { get; set; }

        public List<NotaFiscalReferenciaSap> NotasReferencia { get; set; }

        public double DescontoPercentual { get; set; }

        public int CondicaoDePagamento { get; set; }

        public int TipoDeNota { get; set; }

        public string Comentarios { get; set; }

        public DateTime DataDoDocumento { get; set; }

        public DateTime DataVencimento { get; set; }

        public int NumeroParcela { get; set; }

        public string ParceiroCodigo { get; set; }

        public string ParceiroNome { get; set; }

        public int SequenciaCodigo { get; set; }

        public int Serial { get; set; }

        public int FilialId { get; set; }

        public string FormaDePagto { get; set; }

        public string ContaControle { get; set; }
        
        public string ObservacaoDiario { get; set; }

        public int TransacaoId { get; set; }

        public int CodigoVendedor { get; set; }

        /// <summary>
        /// Only code in the same assembly can set this; outside callers can read it but cannot fill
        /// it.
        /// </summary>
        public string Moeda { get; internal set; }
    }
}
