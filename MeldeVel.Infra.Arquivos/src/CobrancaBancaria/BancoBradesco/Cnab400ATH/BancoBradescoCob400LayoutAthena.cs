/*
 * Describes one CNAB400 billing-remittance layout to the rest of the program: a layout code and
 * description, bank code 237, country BR, one registered wallet and three slip formats. The
 * constructor builds the bank's tables object once, and the four Obter methods only forward to it,
 * so every lookup table comes from that single instance. The slip modality is not stored here; it
 * is read from the licence-properties object on each access.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ATH
{
    /// <summary>
    /// The bank's 400-column billing layout as Athena Correspondente Bradesco uses it: wallet 09 and the bank's slip formats.
    /// </summary>
    public class BancoBradescoCob400LayoutAthena : ILayoutDeCobranca
    {
        private readonly TabelasDoBancoBradescoCob400 _tabelasDoBanco;

        public BancoBradescoCob400LayoutAthena()
        {
            _tabelasDoBanco = new TabelasDoBancoBradescoCob400();
            PropriedadeDaLicenca = new BancoBradescoCobPropriedadeDaLicenca();
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = "09", Nome = "09 - Cobrança com Registro", Tipo = "1" }
            };
            FormatosDeBoleto = new List<string> { "237_Boleto", "237_BoletoComprovanteEntrega", "237_BoletoLogoBancoRecibo" };
        }

        /// <summary>
        /// Apart from this code and the description below, the class matches the other
        /// correspondent layouts in this set line for line.
        /// </summary>
        public string CodigoDoLayout => "237_CNAB400_ATH";
        public string DescricaoDoLayout => "Athena Correspondente Bradesco CNAB400";
        /// <summary>
        /// Expression body: each read builds a new list, so anything a caller adds to it is gone by
        /// the next read.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "237" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos() => _tabelasDoBanco.ObterSiglaEspeciesDeDocumentos();
        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias() => _tabelasDoBanco.OcorrenciaBancarias();
        public Dictionary<string, string> ObterAcoesRemessa() => _tabelasDoBanco.ObterAcoesDaRemessa();
        public Dictionary<string, string> ObterEspecieDocumento() => _tabelasDoBanco.ObterEspeciesDeDocumentos();

        public List<string> FormatosDeBoleto { get; }
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
