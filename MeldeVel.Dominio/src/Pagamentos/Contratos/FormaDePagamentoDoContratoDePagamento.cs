/*
 * Holds one payment form allowed for a contract, with no LinqToDB mapping attributes. StateRecord
 * marks its persistence state: the parameterless constructor assumes the row already exists in the
 * database, while the other constructor lets the caller choose.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Pagamentos.Administracoes;

namespace MeldeVel.Dominio.Pagamentos.Contratos
{
    public class FormaDePagamentoDoContratoDePagamento
    {
        public FormaDePagamentoDoContratoDePagamento()
        {
            StateRecord = EnumStateRecord.eDatabase;
        }

        public FormaDePagamentoDoContratoDePagamento(EnumStateRecord eStateRecord)
        {
            StateRecord = eStateRecord;
        }

        public int Codigo { get; set; }

        public int CodigoDoContrato { get; set; }

        public string FormaDePagamento { get; set; }

        /// <summary>
        /// Reads and writes MeioDePagamento by casting, without a range check.
        /// </summary>
        public TiposDeMeioPagamento MeioPagamentoEnum
        {
            get => (TiposDeMeioPagamento) MeioDePagamento;
            set => MeioDePagamento = (int) value;
        }

        public int MeioDePagamento { get; set; }

        public EnumStateRecord StateRecord { get; set; }
    }
}
