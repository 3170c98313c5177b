/*
 * Describes a billing layout to the rest of the program. Its code, banks, countries, wallets and
 * slip formats are fixed values, while the species, occurrence and remittance-action tables come
 * from a TabelasDoBancoInter instance the layout holds. The license properties are a
 * BancoInterCobPropriedadeDaLicenca, but the slip modality is set here rather than read from them.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoInter.Cnab400Garantia
{
    /// <summary>
    /// CNAB 400 layout for bank 077 in the guarantee (pledged) collection: the same wallets, slip
    /// formats and code tables as the plain layout, under its own code and with the guarantee
    /// slip modality.
    /// </summary>
    public class BancoInterCob400GarantiaLayout : ILayoutDeCobranca, ILayoutBancario
    {
        /// <summary>
        /// Created once per layout, so every table lookup through this layout goes to the same
        /// instance.
        /// </summary>
        private readonly TabelasDoBancoInter _tabelasDoBancoInter;

        public BancoInterCob400GarantiaLayout()
        {
            _tabelasDoBancoInter = new TabelasDoBancoInter();
            PropriedadeDaLicenca = new BancoInterCobPropriedadeDaLicenca();
            // Carteiras and FormatosDeBoleto are get-only, but callers can still change the lists
            // themselves, and those changes persist for the life of this instance.
            Carteiras = new List<ICarteira>
                {
                    new Carteira {Codigo = "110", Nome = "Cobrança Direta ", Tipo = "1"},
                    new Carteira {Codigo = "121", Nome = "Cobrança Expressa", Tipo = "1"},
                    new Carteira {Codigo = "112", Nome = "Cobrança - Carteira 112", Tipo = "1"}
                };
            FormatosDeBoleto = new List<string>
            {
                "077_Boleto", "077_BoletoLogoBancoRecibo", "077_BoletoLogoBancoReciboComPIX",
                "077_BoletoLogoBancoReciboComPIX_V2"
            };
        }

        public string CodigoDoLayout => "077_Cnab400_Garantia";
        public string DescricaoDoLayout => "Banco Inter CNAB400 - Cobrança Garantia";
        /// <summary>
        /// CodigosDeBanco and Paises build a new list on every read, so adding to a returned list
        /// has no lasting effect.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "077" };
        public List<string> Paises => new List<string> { "BR" };
        /// <summary>
        /// Declares both remittance and return support, converted from the enum to int with
        /// To&lt;int&gt;().
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessaERetorno.To<int>();
        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos() => _tabelasDoBancoInter.ObterSiglaEspeciesDeDocumentos();
        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias() => _tabelasDoBancoInter.OcorrenciaBancarias();
        public List<string> FormatosDeBoleto { get; }
        public Dictionary<string, string> ObterAcoesRemessa() => _tabelasDoBancoInter.ObterAcoesDaRemessa();
        public Dictionary<string, string> ObterEspecieDocumento() => _tabelasDoBancoInter.ObterEspeciesDeDocumentos();
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }

        /// <summary>
        /// Always the guarantee modality, whatever the license properties say.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => ModalidadeDeBoletoEnum.Garantia;
    }
}
