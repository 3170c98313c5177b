/*
 * Describes the CNAB400 collection remittance layout for bank code 604. It covers the identifiers,
 * the country, the layout type, the accepted wallets and boleto formats, and the labels and input
 * masks used to set up the account. The lookup tables for document species, bank occurrences and
 * remittance actions come from a TabelasDoBancoIndustrialCob400 instance created in the
 * constructor. The boleto modality is read from the license-properties object that the constructor
 * also creates.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoIndustrial.Cnab400
{
    public class BancoIndustrialCob400Layout : ILayoutDeCobranca
    {
        /// <summary>
        /// Created once per layout, then shared by the four Obter methods, which forward to it
        /// unchanged.
        /// </summary>
        private readonly TabelasDoBancoIndustrialCob400 _tabelasDoBancoIndustrial;

        public BancoIndustrialCob400Layout()
        {
            _tabelasDoBancoIndustrial = new TabelasDoBancoIndustrialCob400();
            PropriedadeDaLicenca = new BancoIndustrialCobPropriedadeDaLicenca400();
            // Codes mix two and three digits ("06", "112"), and every wallet has Tipo "1". The
            // remittance copies the wallet the account holds in OutrasInformacoes2 into each
            // detail record.
            Carteiras = new List<ICarteira>
            {
                new Carteira {Codigo = "06", Nome = "Cobrança Expressa", Tipo = "1"},
                new Carteira {Codigo = "09", Nome = "Cobrança Registrada", Tipo = "1"},
                new Carteira {Codigo = "19", Nome = "Carteira Com Registro", Tipo = "1"},
                new Carteira {Codigo = "112", Nome = "Cobrança Registrada", Tipo = "1"},
                new Carteira {Codigo = "121", Nome = "Cobrança Expressa - Bloquete", Tipo = "1"}
            };
            FormatosDeBoleto = new List<string> { "604_Boleto", "604_BoletoComprovanteEntrega" };
        }

        public string CodigoDoLayout => "604_CNAB400";
        public string DescricaoDoLayout => "Banco Industrial CNAB400";
        /// <summary>
        /// CodigosDeBanco and Paises build a new list on every read, so changing a returned list
        /// does not affect the next read.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "604" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasDoBancoIndustrial.ObterSiglaEspeciesDeDocumentos();
        }

        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelasDoBancoIndustrial.OcorrenciaBancarias();
        }

        public List<string> FormatosDeBoleto { get; }
        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return _tabelasDoBancoIndustrial.ObterAcoesDaRemessa();
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return _tabelasDoBancoIndustrial.ObterEspeciesDeDocumentos();
        }

        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// Forwards to PropriedadeDaLicenca. That property is get-only and set to NaoDefinido in
        /// its constructor, so this returns NaoDefinido for this class.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }

    /// <summary>
    /// License-level settings for the 604 CNAB400 layout. The five lists start empty and stay
    /// settable, while the labels, masks and flags are fixed values.
    /// </summary>
    public class BancoIndustrialCobPropriedadeDaLicenca400 : IPropriedadeDaLicenca
    {
        public BancoIndustrialCobPropriedadeDaLicenca400()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
            ModalidadeDeBoleto = ModalidadeDeBoletoEnum.NaoDefinido;
        }


        /// <summary>
        /// Turns on the extra account fields: "Operação" with a seven-digit mask and "Carteira".
        /// The empty third label and mask leave the third field without a caption or format.
        /// </summary>
        public bool TemOutrasInformacoes => true;
        public string OutrasInformacao1Label => "Operação";
        public string OutrasInformacao2Label => "Carteira";
        public string OutrasInformacao1Mascara => "0000000";
        /// <summary>
        /// Two required digits and an optional third, matching the Carteiras codes of two and three digits.
        /// </summary>
        public string OutrasInformacao2Mascara => "009";
        public string OutrasInformacao3Label => "";
        public string OutrasInformacao3Mascara => "";
        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }
        public string AgenciaLabel => "Agência";
        public string ContaLabel => "Conta corrente";
        public string ConvenioLabel => "Código Cedente";
        public string AgenciaMascara => "0000-0";
        public string ContaMascara => "000000000-0";
        /// <summary>
        /// Ten-digit mask for the nosso número entered by the user.
        /// </summary>
        public string NossoNumeroMascara => "0000000000";
        public string ConvenioMascara => "";
        public string DescricaoDoCedente => "Cedente";
        /// <summary>
        /// Both codes are "604", matching CodigosDeBanco and the Banco field written in the
        /// remittance header.
        /// </summary>
        public string BancoCodigo => "604";
        public string BancoNumero => "604";
        public bool TemSacadorAvalista => true;
        public bool AlterarBeneficiario => true;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => false;
    }
}
