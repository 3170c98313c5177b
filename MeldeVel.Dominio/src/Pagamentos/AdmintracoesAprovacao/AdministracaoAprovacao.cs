/*
 * Maps a payment approval model to IV_IB_AdministracaoAprovacao. Codigo is generated on insert,
 * and a zero Codigo is what ServicoAdministracaoAprovacao.Salvar treats as a new model.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao
{
    [Table("IV_IB_AdministracaoAprovacao")]
    public class AdministracaoAprovacao
    {
        [Column, PrimaryKey, Identity]
        public int Codigo { get; set; }
        [Column]
        public string Descricao { get; set; }
        [Column]
        public int QuantidadeAssinaturaPrevisao { get; set; }
        [Column]
        public int QuantidadeAssinaturaOrdem { get; set; }
        [Column]
        public DateTime DataVigencia { get; set; }
        /// <summary>
        /// Not stored and starts empty, so Salvar can iterate it even when no lines were set.
        /// </summary>
        [NotColumn]
        public List<AdministracaoAprovacaoLinha> Linhas { get; set; } = new List<AdministracaoAprovacaoLinha>();
    }
}
