/*
 * Holds one DDA status as a plain mutable pair of an integer code and its text description, with
 * no validation or behaviour of its own.
 */
namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    using MeldeVel.Infra.Arquivos.Pagamento.DDAs;
    using MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores;
    using LinqToDB;
    using LinqToDB.Mapping;
    using MeldeVel.Infra.Conciliacao;
    using MeldeVel.Infra.Conciliacao.Arquivos;
    using MeldeVel.Infra.Arquivos;

    /// <summary>
    /// Status Da DDA
    /// </summary>
    public class StatusDaDda
    {
        /// <summary>
        /// Codigo
        /// </summary>
        public int Codigo
        {
            // Defaults to 0 until set, and any int value is accepted.
            get;
            set;
        }

        /// <summary>
        /// Descricao
        /// </summary>
        public string Descricao
        {
            // Stays null until set, and null or empty text is accepted.
            get;
            set;
        }
    }
}
