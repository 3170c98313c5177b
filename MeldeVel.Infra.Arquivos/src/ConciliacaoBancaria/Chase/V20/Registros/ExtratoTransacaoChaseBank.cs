/*
 * One V20 transaction line after its field commas become semicolons, read into thirty fields that
 * FileHelpers fills in declaration order. Moving or removing a field therefore shifts every later
 * column. The reader uses only DataReferencia, NumeroConta, CodigoBAI and Valor, and the three
 * amounts are nullable decimals passed through TwoDecimalsConverter.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Chase.V20.Registros
{
    [DelimitedRecord(@";")]
    public class ExtratoTransacaoChaseBank
    {
        public string DataReferencia;
        public string IdBanco;
        public string NomeBanco;
        public string NumeroConta;
        public string NomeConta;
        public string Moeda;
        public string CodigoBAI;
        /// <summary>
        /// When this is null, the reader turns it into 0 through GetValueOrDefault.
        /// </summary>
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal? Valor;
        public string MesmoDia;
        public string Descricao;
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal? CompensacaoUmDia;
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal? CompensacaoDoisOuMaisDias;
        public string ReferenciaCliente;
        public string ReferenciaBanco;
        public string Observacao01;
        public string AtualOuAnterior;
        public string Observacao02;
        public string Observacao03;
        public string Observacao04;
        public string Observacao05;
        public string Observacao06;
        public string Observacao07;
        public string Observacao08;
        public string Observacao09;
        public string Observacao10;
        public string Observacao11;
        public string Observacao12;
        public string Observacao13;
        public string Observacao14;
        public string Observacao15;
    }
}
