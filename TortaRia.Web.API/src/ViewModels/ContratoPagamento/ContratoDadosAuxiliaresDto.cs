/*
 * Groups the option lists for the payment contract form, each made of code and description pairs,
 * together with the payment parameter entity. The constructor creates eleven collections empty.
 * CertificadoApi and ParametroPagamento are not set there and start null. CamposDiario has an
 * internal setter, so only this assembly can replace it, while the other properties have public
 * setters.
 */
using MeldeVel.Dominio.Pagamentos.Parametros;

namespace TortaRia.Web.API.ViewModels.ContratoPagamento
{
    public class ContratoDadosAuxiliaresDto
    {
        public ContratoDadosAuxiliaresDto()
        {
            this.Bancos = new List<Auxiliares.DadosParaCombo>();
            Filiais = new List<Auxiliares.DadosParaCombo>();
            MovimentosRemessa = new List<Auxiliares.DadosParaCombo>();
            TiposDeEndereco = new List<Auxiliares.DadosParaCombo>();
            // The property is declared as object, but a List of DadosParaCombo is assigned here.
            // Code that reads it must cast it back, and anything else stored in it will not have
            // that shape.
            TiposValidacaoInscricaoTitularNoBanco = new List<Auxiliares.DadosParaCombo>();
            ItensDeFormularioPadrao = new List<Auxiliares.DadosParaCombo>();
            TiposProcessoAprovacaoPagamento = new List<Auxiliares.DadosParaCombo>();
            TiposVanApi = new List<Auxiliares.DadosParaCombo>();
            MeiosDePagamento = new List<Auxiliares.DadosParaCombo>();
            FormasDePagamento = new List<Auxiliares.DadosParaCombo>();
            CamposDiario = new List<Auxiliares.DadosParaCombo>();
        }

        public List<Auxiliares.DadosParaCombo> Bancos { get; set; }

        public List<Auxiliares.DadosParaCombo> Filiais { get; set; }

        public List<Auxiliares.DadosParaCombo> MovimentosRemessa { get; set; }

        public List<Auxiliares.DadosParaCombo> TiposDeEndereco { get; set; }

        public object TiposValidacaoInscricaoTitularNoBanco { get; set; }

        public List<Auxiliares.DadosParaCombo> ItensDeFormularioPadrao { get; set; }

        public List<Auxiliares.DadosParaCombo> TiposProcessoAprovacaoPagamento { get; set; }
        public List<Auxiliares.DadosParaCombo> TiposVanApi { get; set; }
        /// <summary>
        /// Not created in the constructor, so it stays null until assigned; check for null before
        /// adding items.
        /// </summary>
        public List<Auxiliares.DadosParaCombo> CertificadoApi { get; set; }
        /// <summary>
        /// Null until a caller assigns the payment parameter entity.
        /// </summary>
        public Parametro ParametroPagamento { get; set; }

        public List<Auxiliares.DadosParaCombo> MeiosDePagamento { get; set; }

        public List<Auxiliares.DadosParaCombo> FormasDePagamento { get; set; }

        /// <summary>
        /// Created empty in the constructor; the internal setter means only code in this assembly
        /// can replace it.
        /// </summary>
        public List<Auxiliares.DadosParaCombo> CamposDiario { get; internal set; }
    }
}
