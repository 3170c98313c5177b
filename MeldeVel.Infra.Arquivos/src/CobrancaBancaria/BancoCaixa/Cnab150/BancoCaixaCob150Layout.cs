/*
 * Describes the bank-104 CNAB150 account-debit layout: code, description, one wallet, slip
 * formats, licence properties and a TabelasDoBancoCaixaCnab150. The four Obter methods forward to
 * that tables object. Everything is built in the constructor, while CodigosDeBanco and Paises
 * return fresh lists on each read.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoCaixa.Cnab150
{
    /// <summary>
    /// The Caixa CNAB150 Débito em Conta billing layout: its code, wallets, slip formats and the bank's tables.
    /// </summary>
    public class BancoCaixaCob150Layout : ILayoutDeCobranca
    {
        private readonly TabelasDoBancoCaixaCnab150 _tabelasDoBanco;

        public BancoCaixaCob150Layout()
        {
            _tabelasDoBanco = new TabelasDoBancoCaixaCnab150();
            PropriedadeDaLicenca = new BancoCaixaCobPropriedadeDaLicenca();
            // Wallet "1", the same single wallet that the bank's CNAB400 layout offers.
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = "1", Nome = "1 - Cobrança Simples com Registro", Tipo = "1" }
            };
            // Format names carry the bank code 104 as a prefix, matching CodigosDeBanco.
            FormatosDeBoleto = new List<string> { "104_Boleto", "104_BoletoComprovanteEntrega", "104_BoletoLogoBancoRecibo" };
        }

        public string CodigoDoLayout => "104_CNAB150_DEBCC";
        public string DescricaoDoLayout => "Caixa CNAB150 Débito em Conta";
        public List<string> CodigosDeBanco => new List<string> { "104" };
        public List<string> Paises => new List<string> { "BR" };
        /// <summary>
        /// Marked as a return (LayoutCobrancaRetorno) layout, unlike this bank's CNAB400 layout,
        /// which is marked as remittance.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRetorno.To<int>();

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
