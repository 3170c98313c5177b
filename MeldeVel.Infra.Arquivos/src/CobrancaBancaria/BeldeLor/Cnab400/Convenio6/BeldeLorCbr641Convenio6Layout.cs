/*
 * Describes one remittance collection layout for bank code 001. The constructor builds, once per
 * instance, a fixed identity, six wallets, five boleto format names and a companion
 * license-properties object. Lookups for document species, bank occurrences and remittance actions
 * are all passed to a single TabelasDoBeldeLorCnab400 instance, also created in the constructor.
 * ModalidadeDeBoleto is read through PropriedadeDaLicenca rather than stored here, so it always
 * reports what that object holds.
 */
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Convenio6
{
    public class BeldeLorCbr641Convenio6Layout : ILayoutDeCobranca, ILayoutBancario
    {
        /// <summary>
        /// Shared table source for every Obter method and ObterOcorrenciaBancarias, created once
        /// per layout instance rather than per call.
        /// </summary>
        private readonly TabelasDoBeldeLorCnab400 _tabelasDoBeldeLorCnab400;

        public BeldeLorCbr641Convenio6Layout()
        {
            _tabelasDoBeldeLorCnab400 = new TabelasDoBeldeLorCnab400();

            PropriedadeDaLicenca = new BeldeLorCbr641Convenio6PropriedadeDaLicenca();

            // All six wallets share Tipo "1" and differ only in code and display name.
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = "11", Nome = "Carteira 11 - Cobrança Simples", Tipo = "1" },
                new Carteira { Codigo = "12", Nome = "Carteira 12 - Cobrança em Unidade Variável", Tipo = "1" },
                new Carteira { Codigo = "15", Nome = "Carteira 15", Tipo = "1" },
                new Carteira { Codigo = "17", Nome = "Carteira 17 - Cobrança Simples", Tipo = "1" },
                new Carteira { Codigo = "31", Nome = "Carteira 31 - Cobrança Caucionada/Vinculada", Tipo = "1" },
                new Carteira { Codigo = "51", Nome = "Carteira 51 -  Cobrança Descontada", Tipo = "1" }
            };

            // Boleto template names offered by this layout, each prefixed with the same bank code
            // listed in CodigosDeBanco.
            FormatosDeBoleto = new List<string>
            {
                "001_Boleto",
                "001_BoletoLogoBancoRecibo",
                "001_BoletoComprovanteEntrega",
                "001_BoletoLogoBancoReciboComPIX",
                "001_BoletoLogoBancoReciboComPIX_V2"
            };
        }

        public string CodigoDoLayout => "001_CBR641_6";

        public string DescricaoDoLayout => "Banco Brasil CBR641 - Convênio 6 Posições - Com PIX QrCode";

        /// <summary>
        /// Expression-bodied, so each read builds a new list and changes made to a returned list do
        /// not affect later reads.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "001" };

        public List<string> Paises => new List<string> { "BR" };

        /// <summary>
        /// The generic enum is converted with the To&lt;int&gt; extension, which marks this layout
        /// as a remittance collection layout.
        /// </summary>
        public int TipoLayout =>
            EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasDoBeldeLorCnab400.ObterSiglaEspeciesDeDocumentos();
        }

        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelasDoBeldeLorCnab400.OcorrenciaBancarias();
        }

        public List<string> FormatosDeBoleto { get; }

        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return _tabelasDoBeldeLorCnab400.ObterAcoesDaRemessa();
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return _tabelasDoBeldeLorCnab400.ObterEspeciesDeDocumentos();
        }

        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }

        public List<ICarteira> Carteiras { get; }

        /// <summary>
        /// The companion license class sets this to NaoDefinido in its constructor and has no
        /// setter, so this layout reports NaoDefinido.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
