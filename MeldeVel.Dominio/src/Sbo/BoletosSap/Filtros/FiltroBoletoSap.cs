using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.BoletosSap.Filtros
{
    /// <summary>
    /// Classe de filtros para boletos do SAP.
    /// </summary>
    public class FiltroBoletoSap
    {
        /// <summary>
        /// Construtor padrão da classe.
        /// </summary>
        public FiltroBoletoSap()
        {
            // Every list starts empty and not null, so callers can add to them straight away and
            // test Count without null checks.
            BoletoIds = new List<int>();
            FilialIds = new List<int>();
            DocumentoTipos = new List<int>();
            StatusIds = new List<string>();
        }

        /// <summary>
        /// Lista de IDs de boletos.
        /// </summary>
        public List<int> BoletoIds { get; set; }

        /// <summary>
        /// Tipo do boleto [I Entrada / O Saída].
        /// </summary>
        public string Tipo { get; set; }

        /// <summary>
        /// Lista de códigos de filiais.
        /// </summary>
        public List<int> FilialIds { get; set; }

        /// <summary>
        /// Filtro Inicial da data do documento do Boleto.
        /// </summary>
        public DateTime? DataDocumentoInicial { get; set; }

        /// <summary>
        /// Filtro Final da data do documento do Boleto.
        /// </summary>
        public DateTime? DataDocumentoFinal { get; set; }

        /// <summary>
        /// Filtro de vencimento inicial do Boleto.
        /// </summary>
        public DateTime? VencimentoInicial { get; set; }

        /// <summary>
        /// Filtro de vencimento final do Boleto.
        /// </summary>
        public DateTime? VencimentoFinal { get; set; }

        /// <summary>
        /// Forma de pagamento do Boleto.
        /// </summary>
        public string FormaDePagamento { get; set; }

        /// <summary>
        /// Lista de tipos de códigos de documentos.
        /// </summary>
        public List<int> DocumentoTipos { get; set; }

        /// <summary>
        /// Lista de códigos de status [G Criado / D Confirmado / P Pago] de Boleto.
        /// </summary>
        public List<string> StatusIds { get; set; }
    }
}
