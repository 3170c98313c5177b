/*
 * Describes the QI Sociedade de Crédito CNAB400 remittance layout to the rest of the system: fixed
 * identifying codes, the single wallet, the slip formats, the license properties and the bank's
 * lookup tables. The constructor builds every stored member once. The four Obter methods only
 * forward to the TabelasDoBanco instance it creates, so the contents of the tables come from that
 * class.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoQISociedade.Cnab400
{
    /// <summary>
    /// The QI Sociedade de Crédito CNAB400 billing layout: its code, wallets, slip formats and the bank's tables.
    /// </summary>
    public class BancoQiSociedadeCob400Layout : ILayoutDeCobranca
    {
        private readonly TabelasDoBanco _tabelasDoBanco;

        public BancoQiSociedadeCob400Layout()
        {
            _tabelasDoBanco = new TabelasDoBanco();
            PropriedadeDaLicenca = new BancoQiSociedadeCob400PropriedadeDaLicenca();
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = "1", Nome = "1 - Cobrança Simples com Registro", Tipo = "1" }
            };
            // Every slip format name carries the same 329 prefix as CodigoDoLayout, CodigosDeBanco
            // and the license's BancoCodigo.
            FormatosDeBoleto = new List<string> { "329_Boleto", "329_BoletoComprovanteEntrega", "329_BoletoLogoBancoRecibo" };
        }

        public string CodigoDoLayout => "329_CNAB400";
        public string DescricaoDoLayout => "QI Sociedade de Crédito CNAB400";
        /// <summary>
        /// Expression-bodied, so each read builds a new list, and changes a caller makes to it are
        /// not kept.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "329" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos() => _tabelasDoBanco.ObterSiglaEspeciesDeDocumentos();
        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias() => _tabelasDoBanco.OcorrenciaBancarias();
        public Dictionary<string, string> ObterAcoesRemessa() => _tabelasDoBanco.ObterAcoesDaRemessa();
        public Dictionary<string, string> ObterEspecieDocumento() => _tabelasDoBanco.ObterEspeciesDeDocumentos();

        public List<string> FormatosDeBoleto { get; }
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// Forwards to the license object, which here always reports NaoDefinido.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
