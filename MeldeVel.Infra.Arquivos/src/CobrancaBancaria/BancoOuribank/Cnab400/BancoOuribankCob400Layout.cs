/*
 * Describes one CNAB 400 collection layout for bank code 712: fixed identifiers, the Brazil
 * country code, the generic layout type, the portfolios it accepts and its two boleto print
 * formats. It holds no lookup data itself. Each Obter method forwards to the single
 * TabelasDoBancoOuriBankCob400 instance made in the constructor, and the boleto modality is read
 * through the license-properties object.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOuribank.Cnab400
{
    public class BancoOuribankCob400Layout : ILayoutDeCobranca, ILayoutBancario
    {
        public BancoOuribankCob400Layout()
        {
            this._tabelasDoBancoOuribank = new TabelasDoBancoOuriBankCob400();
            this.PropriedadeDaLicenca = new BancoOuribankCobPropriedadeDaLicenca();
            // Portfolio codes are two-digit strings with the leading zero kept, the same width the
            // boleto processor pads a document's carteira to before computing a nosso número check
            // digit.
            this.Carteiras = new List<ICarteira>() {
                new Carteira() {Codigo="01", Nome="Carteira 01", Tipo="1"},
                new Carteira() {Codigo="02", Nome="Carteira 02", Tipo="1"},
                new Carteira() {Codigo="04", Nome="Cobrança Carteira 04", Tipo="1"},
                new Carteira() {Codigo="09", Nome="Cobrança Registrada", Tipo="1"},
                new Carteira() {Codigo="12", Nome="Cobrança Carteira 12", Tipo="1"},
                new Carteira() {Codigo="19", Nome="Carteira Com Registro", Tipo="1"},
                new Carteira() {Codigo="26", Nome="Cobrança Carteira 26", Tipo="1"},
                new Carteira() {Codigo="28", Nome="Carteira Com Registro", Tipo="1"},
            };
            this.FormatosDeBoleto = new List<string>() { "712_Boleto", "712_BoletoLogoBancoRecibo" };
        }

        public string CodigoDoLayout => "712_Cnab400";

        public string DescricaoDoLayout => "Banco Ouribank CNAB400";

        /// <summary>
        /// Expression-bodied, so every read builds a fresh list, and adding to the returned list
        /// does not change the layout; Paises below behaves the same way.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string>() { "712" };

        public List<string> Paises => new List<string>() { "BR" };

        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa
                                          .To<int>();
        private readonly TabelasDoBancoOuriBankCob400 _tabelasDoBancoOuribank;
        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasDoBancoOuribank.ObterSiglaEspeciesDeDocumentos();
        }

        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelasDoBancoOuribank.OcorrenciaBancarias();
        }

        public List<string> FormatosDeBoleto { get; }
        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return _tabelasDoBancoOuribank.ObterAcoesDaRemessa();
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return _tabelasDoBancoOuribank.ObterEspeciesDeDocumentos();
        }

        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// Read through on each access, so it reflects whatever the license-properties object
        /// reports at that moment.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => this.PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
