/*
 * Holds one Ic transaction line of an EEVD file; FileHelpers maps columns in field order, keeping
 * identifiers and the date as text and reading ValorInterchange and ValorPlus through
 * Convert2Decimal.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    [DelimitedRecord(",")]
    public class Eevd19TransacaoIc
    {
        public string TipoDeRegistro;
        public string NumeroPv;
        public string NumeroRv;
        public string DataRv;
        public string NumeroNsu;
        public string DataTransacaoCvNsu;
        public string MccTransacao;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorInterchange;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorPlus;
        public string ModoDeEntradaCartao;
    }
}
