/*
 * Seven text fields of the comma-separated V10 header line, which the reader recognises and then
 * discards.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Chase.V10.Registros
{
    [DelimitedRecord(@",")]
    public class HeaderChaseBank
    {
        public string Detales;
        public string DataPostagem;
        public string Descricao;
        public string Motante;
        public string TipoTransacao;
        public string Saldo;
        public string Check;
    }
}
