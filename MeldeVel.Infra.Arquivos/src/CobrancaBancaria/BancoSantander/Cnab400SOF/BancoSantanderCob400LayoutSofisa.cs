/*
 * Exposes the Sofisa correspondent variant of the Santander CNAB400 billing layout through
 * ILayoutDeCobranca. The constructor builds one TabelasDoBancoSantander400 instance, and the four
 * Obter methods only forward to it, so document species, occurrences and remittance actions all
 * come from that one table set. ModalidadeDeBoleto is not stored here: it is read from the license
 * property object on every access.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SOF
{
    /// <summary>
    /// The Sofisa Correspondente Santander CNAB400 billing layout: its code, wallets, slip formats and the bank's tables.
    /// </summary>
    public class BancoSantanderCob400LayoutSofisa : ILayoutDeCobranca
    {
        private readonly TabelasDoBancoSantander400 _tabelasDoBanco;

        public BancoSantanderCob400LayoutSofisa()
        {
            _tabelasDoBanco = new TabelasDoBancoSantander400();
            PropriedadeDaLicenca = new BancoSantanderCobPropriedadeDaLicenca();
            // The wallet and slip-format lists are built once per instance and handed out as the
            // same mutable objects on every read, so a caller that edits them changes what later
            // callers see.
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = "101", Nome = "101 - Cobrança Simples Rápida com Registro", Tipo = "1" }
            };
            FormatosDeBoleto = new List<string> { "033_Boleto", "033_BoletoComprovanteEntrega", "033_BoletoLogoBancoRecibo" };
        }

        public string CodigoDoLayout => "033_CNAB400_SOF";
        public string DescricaoDoLayout => "Sofisa Correspondente Santander CNAB400";
        /// <summary>
        /// CodigosDeBanco and Paises build a new list on every read, so a caller's edits never
        /// persist.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "033" };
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
