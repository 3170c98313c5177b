/*
 * One V10 transaction line after its commas become semicolons, read into eight fields in
 * declaration order. Motante and Saldo pass through TwoDecimalsConverter, and Brancos takes a
 * trailing column.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Chase.V10.Registros
{
    [DelimitedRecord(@";")]
    public class TransacaoChaseBank
    {
        public string TipoDeLancamento;
        public string DataPostagem;
        public string Descricao;
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal Motante;
        public string TipoTransacao;
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal Saldo;
        public string Check;
        public string Brancos;
    }
}
