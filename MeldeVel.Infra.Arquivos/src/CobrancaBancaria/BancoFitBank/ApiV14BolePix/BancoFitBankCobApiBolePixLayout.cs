/*
 * Declares the billing layout for bank code 450 with Pix on the slip and no remittance file. It is
 * built like the 450_BOLETO_API layout and differs only in its layout code and description. The
 * constructor creates a tables object, the licence properties, one wallet and three slip formats,
 * and the Obter methods forward to the tables object unchanged.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFitBank.ApiV14BolePix
{
    /// <summary>
    /// The FitBank Boleto com Pix API - Sem Remessa de Arquivo billing layout: its code, wallets, slip formats and the bank's tables.
    /// </summary>
    public class BancoFitBankCobApiBolePixLayout : ILayoutDeCobranca
    {
        /// <summary>
        /// Created once per layout; each Obter method delegates to it.
        /// </summary>
        private readonly TabelasDoBanco _tabelasDoBanco;

        public BancoFitBankCobApiBolePixLayout()
        {
            _tabelasDoBanco = new TabelasDoBanco();
            // This properties object has HabilitaChavePix true, which the 604 properties do not.
            PropriedadeDaLicenca = new BancoFitBankCobApiBolePixPropriedadeDaLicenca();
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = "1", Nome = "1 - Cobrança Simples com Registro", Tipo = "1" }
            };
            // A single list kept for the life of the instance; edits by a caller persist.
            FormatosDeBoleto = new List<string> { "450_Boleto", "450_BoletoComprovanteEntrega", "450_BoletoLogoBancoRecibo" };
        }

        /// <summary>
        /// This code tells the layout apart from 450_BOLETO_API, since both share bank code, wallet
        /// and slip formats.
        /// </summary>
        public string CodigoDoLayout => "450_BOLEPIX_API";
        public string DescricaoDoLayout => "FitBank Boleto com Pix API - Sem Remessa de Arquivo";
        /// <summary>
        /// A fresh list on every read, so caller changes are discarded.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "450" };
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
        /// Always NaoDefinido, because the properties object returns that fixed value.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
