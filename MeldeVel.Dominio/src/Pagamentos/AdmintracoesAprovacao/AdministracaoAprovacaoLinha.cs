/*
 * Maps one approver line of an approval model, with value limits for forecasts and for orders.
 * AdministracaoAprovacaoCodigo holds the owning model's Codigo, which Salvar assigns before
 * insert.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao
{
    [Table("IV_IB_AdministracaoAprovacaoLinha")]
    public class AdministracaoAprovacaoLinha
    {
        [Column, PrimaryKey, Identity]
        public int Codigo { get; set; }
        [Column]
        public int AdministracaoAprovacaoCodigo { get; set; }
        /// <summary>
        /// Not stored and may be null; Salvar skips null lists, while ComLinhas always sets a list,
        /// possibly an empty one.
        /// </summary>
        [NotColumn]
        public List<AdministracaoAprovacaoLinhaFilial> Filiais { get; set; }
        /// <summary>
        /// Salvar matches branches to the stored line by this value, and the approver check
        /// compares it with the connected user's name.
        /// </summary>
        [Column]
        public string Usuario { get; set; }
        [Column]
        public int TipoAprovacao { get; set; }
        /// <summary>
        /// A view over the stored TipoAprovacao.
        /// </summary>
        [NotColumn]
        public Contratos.TiposDeAprovacoesEnum TiposDeAprovacoesEnum { get => (Contratos.TiposDeAprovacoesEnum)TipoAprovacao; set => TipoAprovacao = (int)value; }
        [Column]
        public decimal ValorLimitePrevisao { get; set; }
        [Column]
        public decimal ValorMinimoPrevisao { get; set; }
        [Column]
        public decimal ValorLimiteOrdem { get; set; }
        [Column]
        public decimal ValorMinimoOrdem { get; set; }
    }
}
