/*
 * Registers the Banrisul CNAB240 remittance layout with the billing system through
 * ILayoutDeCobranca. It fixes the identity values, one registered simple-billing wallet and three
 * slip print formats. The document species, occurrence and remittance-action tables are all
 * delegated to one TabelasDoBanco instance. Account masks, labels and the slip modality come from
 * the license-properties object built in the constructor.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBanrisul.Cnab240
{
    /// <summary>
    /// The Banrisul CNAB240 billing layout: its code, wallets, slip formats and the bank's tables.
    /// </summary>
    public class BancoBanrisulCob240Layout : ILayoutDeCobranca
    {
        /// <summary>
        /// Every Obter method reads from this single instance, which is created once per layout.
        /// </summary>
        private readonly TabelasDoBanco _tabelasDoBanco;

        public BancoBanrisulCob240Layout()
        {
            _tabelasDoBanco = new TabelasDoBanco();
            PropriedadeDaLicenca = new BancoBanrisulCob240PropriedadeDaLicenca();
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = "1", Nome = "1 - Cobrança Simples com Registro", Tipo = "1" }
            };
            FormatosDeBoleto = new List<string> { "041_Boleto", "041_BoletoComprovanteEntrega", "041_BoletoLogoBancoRecibo" };
        }

        public string CodigoDoLayout => "041_CNAB240";
        public string DescricaoDoLayout => "Banrisul CNAB240";
        /// <summary>
        /// A new list is built on every get, so a caller that changes the returned list does not
        /// affect later reads.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "041" };
        public List<string> Paises => new List<string> { "BR" };
        /// <summary>
        /// The generic remittance value is converted to int.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos() => _tabelasDoBanco.ObterSiglaEspeciesDeDocumentos();
        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias() => _tabelasDoBanco.OcorrenciaBancarias();
        public Dictionary<string, string> ObterAcoesRemessa() => _tabelasDoBanco.ObterAcoesDaRemessa();
        public Dictionary<string, string> ObterEspecieDocumento() => _tabelasDoBanco.ObterEspeciesDeDocumentos();

        public List<string> FormatosDeBoleto { get; }
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// Forwarded from the license properties set in the constructor, so here it is always
        /// NaoDefinido.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
