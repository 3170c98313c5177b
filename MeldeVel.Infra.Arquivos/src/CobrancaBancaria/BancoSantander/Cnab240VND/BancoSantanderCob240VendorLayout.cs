/*
 * Describes the Vendor variant of the Santander CNAB240 billing layout, with code 033_CNAB240_VND.
 * Like the other CNAB240 layouts, it uses the CNAB240 tables and the shared licence class. It
 * offers wallet 1 instead of wallet 101, matching the CNAB150 layout.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240VND
{
    /// <summary>
    /// The Banco Santander CNAB240 Vendor billing layout: its code, wallets, slip formats and the bank's tables.
    /// </summary>
    public class BancoSantanderCob240VendorLayout : ILayoutDeCobranca
    {
        private readonly TabelasDoBancoSantander240 _tabelasDoBanco;

        public BancoSantanderCob240VendorLayout()
        {
            _tabelasDoBanco = new TabelasDoBancoSantander240();
            PropriedadeDaLicenca = new BancoSantanderCobPropriedadeDaLicenca();
            // The single wallet has Codigo 1 and Tipo 1, and its Nome repeats the code as a
            // prefix.
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = "1", Nome = "1 - Cobrança Simples com Registro", Tipo = "1" }
            };
            FormatosDeBoleto = new List<string> { "033_Boleto", "033_BoletoComprovanteEntrega", "033_BoletoLogoBancoRecibo" };
        }

        /// <summary>
        /// This code must stay distinct from 033_CNAB240 and 033_CNAB240_GEN, which share bank code
        /// 033 and the same tables.
        /// </summary>
        public string CodigoDoLayout => "033_CNAB240_VND";
        public string DescricaoDoLayout => "Banco Santander CNAB240 Vendor";
        /// <summary>
        /// A new list is built on each read, as with Paises below.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "033" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        /// <summary>
        /// All four table lookups forward to the CNAB240 tables, the same as in the plain and
        /// Genial CNAB240 layouts.
        /// </summary>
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
