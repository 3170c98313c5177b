/*
 * Describes the Sicredi boleto layout that registers titles without sending a remittance file. The
 * constructor fixes one wallet and five printable boleto formats, and builds the CNAB 400 Sicredi
 * tables that supply the document species lists. Bank, country, occurrence and remittance-action
 * lists are rebuilt on every call. The boleto modality is read through the license property
 * object, so it reflects whatever that object reports.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab400;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.BoletoApi
{
    public class BancoSicrediCobLayoutBoletoApi : ILayoutDeCobranca, ILayoutBancario
    {
        public BancoSicrediCobLayoutBoletoApi()
        {
            // Document species and their abbreviations come from the CNAB 400 Sicredi tables, so
            // both methods that expose them share one source.
            _tabelasDoBancoSicredi = new TabelasDoBancoSicredi400();
            PropriedadeDaLicenca = new BancoSicrediCobPropriedadeDaLicenca();
            // Only one wallet is offered, with code "1"; the processor copies this code onto every
            // document it calculates.
            Carteiras = new List<ICarteira>() {
                new Carteira()
                {
                    Codigo = "1",
                    Nome = " Cobrança Com Registrada",
                    Tipo = "1"
                }
            };
            // Codes of the print templates that can be chosen for this layout.
            FormatosDeBoleto = new List<string>() { 
                "748_Boleto",
                "748_BoletoLogoBancoRecibo",                
                "748_BoletoComprovanteEntrega",
                "748_BoletoLogoBancoReciboComPIX",
                "748_BoletoLogoBancoReciboComPIX_V2"
            };
        }

        private readonly TabelasDoBancoSicredi400 _tabelasDoBancoSicredi;

        public string CodigoDoLayout => "748_BOLETO_API";

        public string DescricaoDoLayout => "Banco Sicredi BOLETO_API - Sem Remessa de Arquivo";

        /// <summary>
        /// A new list is built on each read, so callers may change it without affecting later
        /// reads.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string>() { "748" };

        public List<string> Paises => new List<string>() { "BR" };

        /// <summary>
        /// The layout still reports the remittance layout type, even though no remittance file is
        /// generated for it.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasDoBancoSicredi.ObterSiglaEspeciesDeDocumentos();
        }

        /// <summary>
        /// The only occurrence is "00", and it maps to NaoAlterar, so processing it never changes a
        /// title's status.
        /// </summary>
        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return new List<OcorrenciaBancaria>
                {
                     new OcorrenciaBancaria {Codigo = "00", Descricao = "BoletoApi", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()}                     
                 };
        }

        public List<string> FormatosDeBoleto { get; }

        /// <summary>
        /// Code "01", registration, is the only remittance action this layout offers.
        /// </summary>
        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return new Dictionary<string, string>
                {
                    {"01", "Boleto API Registro"}                       
                };
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return _tabelasDoBancoSicredi.ObterEspeciesDeDocumentos();
        }

        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }

        public List<ICarteira> Carteiras { get; }

        /// <summary>
        /// Not stored here: every read goes to PropriedadeDaLicenca, so it follows that object's
        /// current value.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get => this.PropriedadeDaLicenca.ModalidadeDeBoleto; }
    }
}
