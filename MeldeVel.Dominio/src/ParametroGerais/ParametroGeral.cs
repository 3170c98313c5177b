/*
 * Maps the add-on's general settings with LinqToDB. The two integer columns used as enums also
 * have unmapped typed views that cast on each access and write straight back, so both forms always
 * agree.
 */
using MeldeVel.Dominio.Filiais;
using LinqToDB.Mapping;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;

namespace MeldeVel.Dominio.ParametroGerais
{
    /// <summary>
    /// The add-on's general settings, a single row of IV_IB_ParametrosGerais.
    /// </summary>
    [Table("IV_IB_ParametrosGerais")]
    public class ParametroGeral
    {
        /// <summary>
        /// The database generates this key as an identity column.
        /// </summary>
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column("SalvaLogNoBanco")]
        public bool SalvaLogNoBanco { get; set; }
        [Column("AjustarDpiNoPdf")]
        public bool AjustarDpiNoPdf { get; set; }
        [Column("ExibirSomenteTituloFilialUsuario")]
        public bool ExibirSomenteTituloFilialUsuario { get; set; }
        [Column("HabilitarPropriedadeDados")]
        public bool HabilitarPropriedadeDados { get; set; }
        [Column("IgnorarAvisoDeOrcamentoDoSap")]
        public bool IgnorarAvisoDeOrcamentoDoSap { get; set; }
        /// <summary>
        /// Plain count with no check here, so zero or negative values are kept as stored.
        /// </summary>
        [Column("NrTentativaProcessamentoRetorno")]
        public int NrTentativaProcessamentoRetorno { get; set; }
        [Column("OrigemNomeFilial")]
        public int OrigemNomeFilial { get; set; }
        [Column("ConfigTelefoneNoParceiro")]
        public int ConfigTelefoneNoParceiro { get; set; }

        [NotColumn]
        public OrigemNomeFilialEnum OrigemNomeFilialEnum
        {
            // The cast does not validate, so a stored number with no OrigemNomeFilialEnum member
            // passes through unchanged.
            get => (OrigemNomeFilialEnum)OrigemNomeFilial;
            set => OrigemNomeFilial = (int)value;
        }

        [NotColumn]
        public ConfiguracaoDeTelefoneNoParceiroEnum ConfigTelefoneNoParceiroEnum
        {
            // The same unchecked cast, for the phone configuration code.
            get => (ConfiguracaoDeTelefoneNoParceiroEnum)ConfigTelefoneNoParceiro;
            set => ConfigTelefoneNoParceiro = (int)value;
        }
    }
}
