/*
 * Registers a CNAB240 remittance billing layout for bank code 208. It holds fixed identifiers, one
 * wallet, three slip format names and a license-properties object, and it forwards every bank
 * table lookup to a single TabelasDoBanco kept for the layout's lifetime.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBTG.Cnab240
{
    /// <summary>
    /// The Banco BTG Pactual CNAB240 billing layout: its code, wallets, slip formats and the bank's tables.
    /// </summary>
    public class BancoBTGCob240Layout : ILayoutDeCobranca
    {
        private readonly TabelasDoBanco _tabelasDoBanco;

        public BancoBTGCob240Layout()
        {
            // Created once here, so every Obter call reads from the same TabelasDoBanco instance.
            _tabelasDoBanco = new TabelasDoBanco();
            PropriedadeDaLicenca = new BancoBTGCob240PropriedadeDaLicenca();
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = "1", Nome = "1 - Cobrança Simples com Registro", Tipo = "1" }
            };
            // The format names share the 208_ prefix used by CodigoDoLayout.
            FormatosDeBoleto = new List<string> { "208_Boleto", "208_BoletoComprovanteEntrega", "208_BoletoLogoBancoRecibo" };
        }

        public string CodigoDoLayout => "208_CNAB240";
        public string DescricaoDoLayout => "Banco BTG Pactual CNAB240";
        /// <summary>
        /// CodigosDeBanco and Paises build a new list on every read, so a caller's changes to the
        /// returned list are never kept.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "208" };
        public List<string> Paises => new List<string> { "BR" };
        /// <summary>
        /// The enum member converted to int through the To&lt;int&gt; extension.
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
        /// Forwards to PropriedadeDaLicenca, which in this layout returns NaoDefinido.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
