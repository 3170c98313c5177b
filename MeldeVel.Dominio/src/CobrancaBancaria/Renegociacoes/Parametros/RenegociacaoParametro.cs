/*
 * Holds one company's renegotiation settings. These cover the renegotiation, fee, interest, fine
 * and control accounts with their display names, the default percentages, and the journal
 * observation text. They also cover the custom e-mail subject and message, the logo file and its
 * size, and the report layout. ServicoDeRenegociacaoParametro fills the loaded logo, layout and
 * company description when reading, and stores the logo when saving.
 */
using System;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.LayoutRelatorios;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros
{
    public class RenegociacaoParametro
    {
        
        /// <summary>
        /// Zero means not yet stored; Salvar inserts in that case and updates otherwise.
        /// </summary>
        public int Codigo { get; set; }
        public string ContaRenegociacao { get; set; }
        public string ContaRenegociacaoNome { get; set; }
        public string ContaTaxaRenegociacao { get; set; }
        public string ContaTaxaRenegociacaoNome { get; set; }
        public string ContaJurosRenegociacao { get; set; }
        public string ContaJurosRenegociacaoNome { get; set; }
        public string ContaMultaRenegociacao { get; set; }
        public string ContaMultaRenegociacaoNome { get; set; }
        public string ContaControleRenegociacao { get; set; }
        public string ContaControleRenegociacaoNome { get; set; }
        public int SequenciaGerencial { get; set; }
        public string CodigoImposto { get; set; }
        public string ImpostoNome { get; set; }
        public decimal PercentualJuros { get; set; }
        public decimal PercentualMulta { get; set; }
        public decimal PercentualTaxa { get; set; }
        public decimal PercentualDesconto { get; set; }
        public bool PermitirEditarDescontoJurosMultaTaxa { get; set; }
        public bool UsarContaControleDocumentoOrigem { get; set; }
        /// <summary>
        /// Salvar cuts this text to 449 characters when it reaches 450.
        /// </summary>
        public string ObservacaoDoDiario { get; set; }
        /// <summary>
        /// Salvar refuses to insert a second parameter set for a company that already has one.
        /// </summary>
        public int EmpresaId { get; set; }
        public DateTime DataCadastro { get; set; }
        public string UtilizacaoCodigo { get; set; }
        public int CondicaoPagamento { get; set; }

        public string EmailAssuntoCustomizado { get; set; }
        public string EmailMensagemCustomizada { get; set; }

        /// <summary>
        /// Id of the stored logo file, zero when there is none; removing the logo also resets the
        /// height and width to zero.
        /// </summary>
        public int LogoId { get; set; }
        public int LogoAltura { get; set; }
        public int LogoLargura { get; set; }
        /// <summary>
        /// Read-only in practice: the name comes from the loaded LogoEmpresa, is empty when none is
        /// loaded, and any assigned value is discarded.
        /// </summary>
        public string NomeLogo
        {
            get { return LogoEmpresa?.Nome ?? string.Empty; }
            set {}
        }
        /// <summary>
        /// Path read when saving: an empty string removes an existing logo, null leaves the logo as
        /// it is, and any other value stores that file.
        /// </summary>
        public string DiretorioENomeLogo { get; set; }
        public ArquivoCobranca LogoEmpresa { get; set; }

        /// <summary>
        /// Zero means no layout; ServicoDeRenegociacaoParametro.ObterPor loads LayoutRelatorio only
        /// when this is above zero.
        /// </summary>
        public int LayoutReletorioId { get; set; }
        public RenegociacaoLayoutRelatorio LayoutRelatorio { get; set; }

        /// <summary>
        /// Filled only when combos are requested, as "code - company name".
        /// </summary>
        public string EmpresaDescricao { get; set; }

    }
}
