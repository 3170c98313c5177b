/*
 * Exposes the bank-422 remittance layout through ILayoutDeCobranca. Its code, description, bank
 * list, countries and layout type are fixed expressions. One wallet and three slip format names
 * are set up in the constructor. Document species, occurrences and remittance actions come from a
 * private TabelasDoBanco. ModalidadeDeBoleto is taken from the
 * BancoSafraCob400PropriedadeDaLicenca instance.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSafra.Cnab400
{
    /// <summary>
    /// The Banco Safra CNAB400 billing layout: its code, wallets, slip formats and the bank's tables.
    /// </summary>
    public class BancoSafraCob400Layout : ILayoutDeCobranca
    {
        /// <summary>
        /// Created in the constructor and shared by the four Obter methods, which only forward each
        /// call to it.
        /// </summary>
        private readonly TabelasDoBanco _tabelasDoBanco;

        public BancoSafraCob400Layout()
        {
            _tabelasDoBanco = new TabelasDoBanco();
            PropriedadeDaLicenca = new BancoSafraCob400PropriedadeDaLicenca();
            // One wallet, code "1"; written into the three-column Carteira of
            // BancoSafraCob400Detalhe1, zero filling would make it "001".
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = "1", Nome = "1 - Cobrança Simples com Registro", Tipo = "1" }
            };
            // The format names carry the same 422 prefix as CodigoDoLayout.
            FormatosDeBoleto = new List<string> { "422_Boleto", "422_BoletoComprovanteEntrega", "422_BoletoLogoBancoRecibo" };
        }

        public string CodigoDoLayout => "422_CNAB400";
        public string DescricaoDoLayout => "Banco Safra CNAB400";
        /// <summary>
        /// Each read creates a fresh list, so changes a caller makes are not kept.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "422" };
        public List<string> Paises => new List<string> { "BR" };
        /// <summary>
        /// The enum member goes through the To&lt;int&gt; extension, so the layout type is exposed
        /// as a number.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos() => _tabelasDoBanco.ObterSiglaEspeciesDeDocumentos();
        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias() => _tabelasDoBanco.OcorrenciaBancarias();
        public Dictionary<string, string> ObterAcoesRemessa() => _tabelasDoBanco.ObterAcoesDaRemessa();
        public Dictionary<string, string> ObterEspecieDocumento() => _tabelasDoBanco.ObterEspeciesDeDocumentos();

        /// <summary>
        /// Only the constructor assigns these three members, yet their list contents can still be
        /// changed by any holder of the reference.
        /// </summary>
        public List<string> FormatosDeBoleto { get; }
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// Delegates to PropriedadeDaLicenca, which yields NaoDefinido.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
