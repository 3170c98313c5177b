/*
 * Plain data holder with only public string properties and no behaviour; nothing here checks or
 * fills them, so any of them can be null until assigned.
 */
namespace MeldeVel.Dominio.ConciliacaoDeCartao.MotivoDeAjuste
{
    public class MotivoDeAjusteDaOperadora
    {
        /// <summary>
        /// Id sits apart from the two codes below it, which scope the record, and from the reason
        /// fields grouped after the blank line.
        /// </summary>
        public string Id { get; set; }
        public string ConsolidadorCodigo { get; set; }
        public string OperadoraCodigo { get; set; }

        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public string TipoDeAjuste { get; set; }
        public string ContaContabil { get; set; }
        public string ContaContabilNome { get; set; }
        public string ContaContabilContraPartida { get; set; }
        public string ContaContabilContraPartidaNome { get; set; }
    }
}
