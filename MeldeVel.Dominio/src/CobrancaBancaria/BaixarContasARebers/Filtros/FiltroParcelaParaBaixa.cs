/*
 * Carries the search criteria for choosing installments to write off: company, partner, document
 * and due date ranges, branch, serial, model, payment form, project, seller and boleto filters.
 * The constructor starts every list property empty rather than null, so callers can add values to
 * them directly.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.Comum;

namespace MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers.Filtros
{
    public class FiltroParcelaParaBaixa
    {
        public FiltroParcelaParaBaixa()
        {
            CodigosFilial = new List<int>();
            DocumentoIds = new List<int>();
            NumerosSerial = new List<int>();
            ModeloNotas = new List<string>();
            Tipos = new List<int>();
        }

        public EmpresaLocal EmpresaLocal { get; set; }
        public string ParceiroCodigo { get; set; }

        public DateTime? DataDocumentoInicial { get; set; }
        public DateTime? DataDocumentoFinal { get; set; }

        public DateTime? DataVencimentoInicial { get; set; }
        public DateTime? DataVencimentoFinal { get; set; }

        public List<int> CodigosFilial { get; set; }
        public List<int> NumerosSerial { get; set; }
        public string CodMunicipioEnderecoCobranca { get; set; }
        public string CodEstadoEnderecoCobranca { get; set; }

        public ParametroModeloEnum ModeloEnum { get; set; }
        public List<string> ModeloNotas { get; set; }
        public string FormaDePagamento { get; set; }
        public string Projeto { get; set; }
        public List<int> DocumentoIds { get; set; }
        public int CodigoVendedor { get; set; }
        public bool PreencherCombos { get; set; }
        public string NumeroNfeNfse { get; set; }
        public int StatusBoletoId { get; set; }
        public List<int> Tipos { get; set; }
        public int CodBoletoCriado { get; set; }
        /// <summary>
        /// BoletoCriado is only a typed view of CodBoletoCriado: both read and write the same int,
        /// so setting either changes the other, and any int casts to SimNaoEnum even if no member
        /// has that value.
        /// </summary>
        public SimNaoEnum BoletoCriado
        {
            get => (SimNaoEnum)CodBoletoCriado;
            set => CodBoletoCriado = (int)value;
        }
    }
}
