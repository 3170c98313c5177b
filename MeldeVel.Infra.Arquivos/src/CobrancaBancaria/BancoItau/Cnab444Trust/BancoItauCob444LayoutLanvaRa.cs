/*
 * Describes one CNAB444 remittance layout for bank 341 through ILayoutDeCobranca, so callers can
 * look up its code, wallets, slip formats and bank tables without knowing the concrete class. The
 * constructor fills the fixed lists once per instance. The four table lookups are forwarded to a
 * private TabelasDoBancoItau, and the slip mode is read from the license properties object
 * assigned in the constructor.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab444Trust
{
    /// <summary>
    /// The Lanva Correspondente Itaú CNAB444 billing layout: its code, wallets, slip formats and the bank's tables.
    /// </summary>
    public class BancoItauCob444LayoutLanvaRa : ILayoutDeCobranca
    {
        private readonly TabelasDoBancoItau _tabelasDoBanco;

        public BancoItauCob444LayoutLanvaRa()
        {
            _tabelasDoBanco = new TabelasDoBancoItau();
            PropriedadeDaLicenca = new BancoItauCob400PropriedadeDaLicenca();
            // Only wallet 109 is offered. The list is created once per instance, so anything a
            // caller adds to it stays visible to later readers of the same object.
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = "109", Nome = "109 - Direta Eletrônica sem Emissão", Tipo = "1" }
            };
            FormatosDeBoleto = new List<string> { "341_Boleto", "341_BoletoComprovanteEntrega", "341_BoletoLogoBancoRecibo" };
        }

        public string CodigoDoLayout => "341_CNAB444_LANVA";
        public string DescricaoDoLayout => "Lanva Correspondente Itaú CNAB444";
        /// <summary>
        /// A new one-element list is built on every access, so changes a caller makes to the
        /// returned list are not kept.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "341" };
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
