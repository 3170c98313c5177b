/*
 * Describes the CNAB400 collection-remittance layout for bank code 482. It holds fixed identity
 * values, one wallet, two boleto formats and a licence-properties object. Lookups for document
 * species, remittance actions and bank occurrences are not kept here; they are forwarded to a
 * single TabelasDoBancoArtta instance created in the constructor. The companion licence class
 * supplies field labels and input masks as constant strings. Its list properties start empty and
 * can be replaced by callers.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using static MeldeVel.Infra.Tipos.Extensoes.ConvertExtentions;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoArtta.Cnab400
{
    public class BancoArttaCob400Layout : ILayoutDeCobranca, ILayoutBancario
    {
        /// <summary>
        /// Created once per layout and shared by every Obter* method, so all of them read from the
        /// same table object.
        /// </summary>
        private readonly TabelasDoBancoArtta _tabelasDoBancoArtta;

        public BancoArttaCob400Layout()
        {
            _tabelasDoBancoArtta = new TabelasDoBancoArtta();

            PropriedadeDaLicenca = new BancoArttaCob400PropriedadeDaLicenca();
            
            // Only one wallet, code "021", is offered, so anything that picks a wallet for this
            // layout has no other choice.
            Carteiras = new List<ICarteira>()
            {
                new Carteira
                {
                    Codigo = "021",
                    Nome = "Carteira 021",
                    Tipo = "1"
                }
            };
            
            // Boleto format codes share the "482_" prefix with CodigoDoLayout.
            FormatosDeBoleto = new List<string>()
            {
                "482_Boleto",
                "482_BoletoComprovanteEntrega",
            };
        }
        
        public string CodigoDoLayout => "482_Cnab400";
        public string DescricaoDoLayout => "Banco Artta CNAB400";
        /// <summary>
        /// Each read builds a new list, so a caller that modifies the returned list does not change
        /// what later reads return.
        /// </summary>
        public List<string> CodigosDeBanco  => new List<string> { "482" };
        public List<string> Paises => new List<string> { "BR" };
        /// <summary>
        /// Marks the layout as a collection remittance layout by casting the generic layout-type
        /// enum to int.
        /// </summary>
        public int TipoLayout => (int)EnumTipoLayoutGenerico.LayoutCobrancaRemessa;
        
        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasDoBancoArtta.ObterSiglaEspeciesDeDocumentos();
        }
        
        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelasDoBancoArtta.OcorrenciaBancarias();
        }

        public List<string> FormatosDeBoleto { get; }

        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return _tabelasDoBancoArtta.ObterAcoesDaRemessa();
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return _tabelasDoBancoArtta.ObterEspeciesDeDocumentos();
        }

        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// Read straight from the licence object, which assigns NaoDefinido in its constructor and
        /// has no setter, so this layout always reports NaoDefinido.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }

    public class BancoArttaCob400PropriedadeDaLicenca : IPropriedadeDaLicenca
    {
        /// <summary>
        /// Lists start empty rather than null, so callers can enumerate or add to them at once;
        /// each also has a public setter and may be replaced.
        /// </summary>
        public BancoArttaCob400PropriedadeDaLicenca()
        {
            LayoutsDeBoleto = new List<string>();
            LayoutsDeRemessa = new List<string>();
            LayoutsDeRetorno = new List<string>();
            Documentos = new List<KeyValuePair<string, string>>();
            AcoesDaRemessa = new List<KeyValuePair<string, string>>();
            ModalidadeDeBoleto = ModalidadeDeBoletoEnum.NaoDefinido;
        }

        /// <summary>
        /// No extra information fields are used, so all three label and mask pairs return empty
        /// strings.
        /// </summary>
        public bool TemOutrasInformacoes => false;
        public string OutrasInformacao1Label => "";
        public string OutrasInformacao2Label => "";
        public string OutrasInformacao1Mascara => "";
        public string OutrasInformacao2Mascara => "";
        public string OutrasInformacao3Label => "";
        public string OutrasInformacao3Mascara => "";

        public List<string> LayoutsDeBoleto { get; set; }
        public List<string> LayoutsDeRemessa { get; set; }
        public List<string> LayoutsDeRetorno { get; set; }
        public List<KeyValuePair<string, string>> Documentos { get; set; }
        public List<KeyValuePair<string, string>> AcoesDaRemessa { get; set; }
        public string AgenciaLabel => "Agência";
        public string ContaLabel => "Conta corrente";
        public string ConvenioLabel => "Convênio";
        /// <summary>
        /// As digit patterns, the agency mask allows four digits plus one after the dash, and the
        /// account mask seven plus one.
        /// </summary>
        public string AgenciaMascara => "0000-0";
        public string ContaMascara => "0000000-0";
        public string NossoNumeroMascara => "0000000000";
        public string ConvenioMascara => "0000000000";
        public string DescricaoDoCedente => "Cedente";
        public string BancoCodigo => "482";
        public string BancoNumero => "482";
        /// <summary>
        /// The guarantor and beneficiary-change options are on; the Pix key option is off.
        /// </summary>
        public bool TemSacadorAvalista => true;
        public bool AlterarBeneficiario => true;
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get; }
        public bool HabilitaChavePix => false;
        public bool NaoHabilitaJurosMes => false;
    }
}
