/*
 * Describes the Banco Sofisa CNAB400 remittance layout for payments collected as an Itaú
 * correspondent, as metadata that other code reads: layout code, description, bank code "341",
 * country "BR", two wallets and three boleto formats. Lookup tables such as document kinds, bank
 * occurrences and remittance actions are not held here; each Obter method passes the call to one
 * shared TabelasDoBancoItau instance. The license properties object built in the constructor also
 * supplies the boleto modality, so that property is only valid after construction.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400SOF
{
    // ReSharper disable once InconsistentNaming
    public class BancoItauCob400LayoutSofisa : ILayoutDeCobranca, ILayoutBancario
    {
        /// <summary>
        /// One table instance created in the constructor and reused by every Obter method, so all
        /// of them read the same Itaú tables.
        /// </summary>
        private readonly TabelasDoBancoItau _tabelasBancoItau;

        public BancoItauCob400LayoutSofisa()
        {
            _tabelasBancoItau = new TabelasDoBancoItau();

            PropriedadeDaLicenca = new BancoItauCob400PropriedadeDaLicenca();

            // Both wallets have type "I"; codes "109" and "112" are the values a caller can offer
            // for this layout.
            Carteiras = new List<ICarteira>()
            {
				new Carteira() { Codigo = "109" , Nome = "Banco Sofisa como Correspondente ITAU - DIRETA ELETRÔNICA SEM EMISSÃO", Tipo = "I" },
				new Carteira() { Codigo = "112", Nome = "Banco Sofisa como Correspondente ITAU - ESCRITURAL ELETRÔNICA ", Tipo = "I" },
			};

            FormatosDeBoleto = new List<string>()
            {
                "341_Boleto",
                "341_BoletoComprovanteEntrega",
                "341_BoletoLogoBancoRecibo"
            };
        }

        public string CodigoDoLayout => "341_CNAB400_SOF";
        public string DescricaoDoLayout => "Banco Sofisa como Correspondente ITAU CNAB400";

        public List<string> CodigosDeBanco => new List<string>() { "341" };

        public List<string> Paises => new List<string>() { "BR" };

        /// <summary>
        /// Converts the generic layout-type enum member to its integer value; this layout is
        /// classed as a collection remittance.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();
        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasBancoItau.ObterSiglaEspeciesDeDocumentos();
        }
       
        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelasBancoItau.OcorrenciaBancarias();
        }

        public List<string> FormatosDeBoleto { get; }

        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return _tabelasBancoItau.ObterAcoesDaRemessa();
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return _tabelasBancoItau.ObterEspeciesDeDocumentos();
        }
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// Read through PropriedadeDaLicenca on every access, so it follows whatever that object
        /// reports.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
