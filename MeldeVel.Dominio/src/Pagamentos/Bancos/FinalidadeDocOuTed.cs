/*
 * Describes one DOC/TED purpose code of a bank; TipoDePagamentoEnum is a typed view of the integer
 * TipoDePagamento, so reading or writing either property uses the same stored value.
 */
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;

namespace MeldeVel.Dominio.Pagamentos.Bancos
{
    public class FinalidadeDocOuTed
    {
        public string CodigoDoBanco { get; set; }

        public string Codigo { get; set; }

        public string Descricao { get; set; }

        public int TipoDePagamento { get; set; }

        public TipoDePagamentoBancoEnum TipoDePagamentoEnum { get { return (TipoDePagamentoBancoEnum)TipoDePagamento; } set { TipoDePagamento = (int)value; } }
    }
}
