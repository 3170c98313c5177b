/*
 * Receives the column-title line of a V20 file, which stays comma-delimited after the rewrite, as
 * thirty text fields in the same order as ExtratoTransacaoChaseBank. Every field is a string, so
 * the titles parse without conversion. The reader uses this type only to recognise the header and
 * then drops it.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Chase.V20.Registros
{
    [DelimitedRecord(@",")]
    public class ExtratoHeaderChaseBank
    {
        public string DataReferencia;
        public string IdBanco;
        public string NomeBanco;
        public string NumeroConta;
        public string NomeConta;
        public string Moeda;
        public string CodigoBAI;
        public string Valor;
        public string MesmoDia;
        public string Descricao;
        public string CompensacaoUmDia;
        public string CompensacaoDoisOuMaisDias;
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
