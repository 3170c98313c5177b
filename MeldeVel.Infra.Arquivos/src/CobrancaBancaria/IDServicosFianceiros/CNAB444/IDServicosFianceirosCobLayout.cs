/*
 * Describes one remittance-billing layout to the rest of the program. Its identity values (layout
 * code, description, bank code, country and layout type) are fixed. One portfolio and one boleto
 * format are set up once in the constructor. All code tables come from a single
 * TabelasIDServicosFianceirosCob444 instance held by the layout. Callers read the properties and
 * call the Obter methods in any order, because no state changes after construction.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.IDServicosFianceiros.CNAB444
{
    public class IDServicosFianceirosCobLayout : ILayoutDeCobranca
    {
        private readonly TabelasIDServicosFianceirosCob444 _tabelasIDServicosFianceiros;

        public IDServicosFianceirosCobLayout()
        {
            _tabelasIDServicosFianceiros = new TabelasIDServicosFianceirosCob444();
            PropriedadeDaLicenca = new IDServicosFianceirosCobPropriedadeDaLicenca();
            // Carteiras and FormatosDeBoleto are built once here, and their getters return the
            // same list instance each time, so a caller that adds to them changes what every later
            // caller sees.
            Carteiras = new List<ICarteira> { new Carteira { Codigo = "1", Nome = "Cobrança Simples" } };
            FormatosDeBoleto = new List<string> { "439_Boleto" };
        }

        public List<ICarteira> Carteiras { get; }
        public string CodigoDoLayout => "439_Cnab444";
        public string DescricaoDoLayout => "ID Serviços Financeiros Cnab 444";
        /// <summary>
        /// Unlike Carteiras, these expression-bodied lists are rebuilt on every read, so a caller's
        /// edits to them are lost.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "439" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();
        public List<string> FormatosDeBoleto { get; }
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;

        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return _tabelasIDServicosFianceiros.ObterAcoesDaRemessa();
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return _tabelasIDServicosFianceiros.ObterEspeciesDeDocumentos();
        }
        
        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelasIDServicosFianceiros.OcorrenciaBancarias();
        }
        
        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasIDServicosFianceiros.ObterSiglaEspeciesDeDocumentos();
        }
    }
}
