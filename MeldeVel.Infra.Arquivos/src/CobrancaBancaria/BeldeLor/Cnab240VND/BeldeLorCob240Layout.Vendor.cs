/*
 * Describes the BeldeLor CNAB 240 vendor collection layout for bank "001" and country "BR". It
 * offers portfolios 11 and 17, three slip formats and license properties with fixed labels and
 * masks. The constructor creates one TabelasDoBeldeLorCnab240Vendor instance, and every lookup
 * method passes the request to it. The layout's ModalidadeDeBoleto is read from the license
 * properties, which always report Vendor.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND
{
    #region layout
    /// <summary>
    /// Describes the BeldeLor CNAB 240 vendor collection layout: portfolios, slip formats
    /// and lookup tables.
    /// </summary>
    public class BeldeLorCob240VendorLayout : ILayoutDeCobranca, ILayoutBancario
    {
        /// <summary>
        /// This value is also returned by CodigoDoLayout.
        /// </summary>
        public const string Codigo = "001_Cnab240_VND";

        /// <summary>
        /// Created once in the constructor and shared by all lookup methods for the life of the
        /// layout.
        /// </summary>
        private readonly TabelasDoBeldeLorCnab240Vendor _tabelasDoBeldeLorCnab240Vendor;

        public BeldeLorCob240VendorLayout()
        {
            _tabelasDoBeldeLorCnab240Vendor = new TabelasDoBeldeLorCnab240Vendor();
            // Must be set here, because ModalidadeDeBoleto reads from it and would fail on null.
            PropriedadeDaLicenca = new BeldeLorCob240VendorPropriedadeDaLicenca();

            // Only these two portfolios are offered. Each one pairs its code with a Tipo value.
            Carteiras = new List<ICarteira>() {
                new Carteira() { Codigo = "11", Nome = "Carteira 11 - Vendor", Tipo = "1" },
                new Carteira() { Codigo = "17", Nome = "Carteira 17 - Vendor", Tipo = "7" }
            };

            FormatosDeBoleto = new List<string>() { "001_Boleto", "001_BoletoLogoBancoRecibo", "001_BoletoComprovanteEntrega" };
        }

        public string CodigoDoLayout { get { return Codigo; } }
        public string DescricaoDoLayout { get { return "BeldeLor CNAB240 Vendor"; } }
        /// <summary>
        /// A new list is built on each read, so changes a caller makes are not seen by later reads.
        /// Paises works the same way.
        /// </summary>
        public List<string> CodigosDeBanco { get { return new List<string>() { "001" }; } }
        public List<string> Paises { get { return new List<string>() { "BR" }; } }
        /// <summary>
        /// Converts the generic layout-type enum to its integer through To&lt;int&gt;.
        /// </summary>
        public int TipoLayout { get { return EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>(); } }

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasDoBeldeLorCnab240Vendor.ObterSiglaEspeciesDeDocumentos();
        }

        /// <summary>
        /// Returns the table's list of occurrences directly, with no filtering.
        /// </summary>
        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelasDoBeldeLorCnab240Vendor.OcorrenciaBancarias();
        }

        public List<string> FormatosDeBoleto { get; }

        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return _tabelasDoBeldeLorCnab240Vendor.ObterAcoesDaRemessa();
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return _tabelasDoBeldeLorCnab240Vendor.ObterEspeciesDeDocumentos();
        }

        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }

        /// <summary>
        /// Always Vendor, because the license class sets that value in its constructor and has no
        /// setter.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
    #endregion

    #region PropriedadeDaLicenca
    /// <summary>
    /// Holds the fixed labels, masks and flags for the vendor layout. Only the five collection
    /// properties are settable, and each starts as an empty list.
    /// </summary>
    public class BeldeLorCob240VendorPropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        public BeldeLorCob240VendorPropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();

            ModalidadeDeBoleto = ModalidadeDeBoletoEnum.Vendor;
        }

        /// <summary>
        /// True, so the three extra fields described by the labels and masks below apply. The masks
        /// are 3, 5 and 10 characters long.
        /// </summary>
        public bool TemOutrasInformacoes => true;
        public string OutrasInformacao1Label => "Variação da Carteira";
        public string OutrasInformacao2Label => "Código do Programa Operacional";
        public string OutrasInformacao1Mascara => "000";
        public string OutrasInformacao2Mascara => "00000";
        public string OutrasInformacao3Label => "Número do contrato";
        public string OutrasInformacao3Mascara => "0000000000";
        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        public string AgenciaLabel => "Agência";
        public string ContaLabel => "Conta corrente";
        public string ConvenioLabel => "Convênio";
        /// <summary>
        /// Agency masks have five characters before "-A" and account masks have eight. Nosso número
        /// allows ten characters and the agreement allows seven.
        /// </summary>
        public string AgenciaMascara => "00000-A";
        public string ContaMascara => "00000000-A";
        public string NossoNumeroMascara => "0000000000";
        public string ConvenioMascara => "0000000";
        public string DescricaoDoCedente => "Vendedor";
        public string BancoCodigo => "001";
        public string BancoNumero => "001";
        /// <summary>
        /// All feature flags below are false. TemOutrasInformacoes is the only one set to true.
        /// </summary>
        public bool TemSacadorAvalista => false;
        public bool AlterarBeneficiario => false;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => false;
    }
    #endregion
}
