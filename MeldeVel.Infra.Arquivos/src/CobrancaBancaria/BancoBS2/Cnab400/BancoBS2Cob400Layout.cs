/*
 * Describes the BS2 (bank code 218) CNAB 400 collection-remittance layout. It exposes fixed
 * identifiers, four wallets and two boleto formats. Lookups for remittance actions, document
 * species, abbreviations and return occurrences are forwarded to a TabelasDoBancoBS2 instance
 * built in the constructor.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBS2.Cnab400
{
    public class BancoBS2Cob400Layout : ILayoutDeCobranca
    {
        /// <summary>
        /// Created once per layout and shared by the four lookup methods; each lookup builds a new
        /// collection on every call.
        /// </summary>
        private readonly TabelasDoBancoBS2 _tabelasDoBancoBS2;

        public BancoBS2Cob400Layout()
        {
            _tabelasDoBancoBS2 = new TabelasDoBancoBS2();

            PropriedadeDaLicenca = new BancoBS2CobPropriedadeDaLicenca();

            // Every wallet has Tipo "1". Code "41" is the one that RemessaBancoBS2Cob400 checks
            // against the document's own wallet when deciding whether to write an invoice key.
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = "21", Nome = "Cobrança Simples", Tipo = "1" },
                new Carteira { Codigo = "41", Nome = "Cobrança Vinculada", Tipo = "1" },
                new Carteira { Codigo = "11", Nome = "Desconto de Duplicatas", Tipo = "1" },
                new Carteira { Codigo = "12", Nome = "Cessão de Duplicatas", Tipo = "1" }
            };

            FormatosDeBoleto = new List<string>()
            {
                "218_Boleto",
                "218_BoletoLogoBancoRecibo"
            };
        }

        /// <summary>
        /// Built once in the constructor and returned as the same instance on every read, so
        /// changes made by a caller stay visible to later callers.
        /// </summary>
        public List<string> FormatosDeBoleto { get; }
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// Read through the license-property object on each access instead of being stored here.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;

        public string CodigoDoLayout => "218_Cnab400";
        public string DescricaoDoLayout => "Banco BS2 CNAB400";
        /// <summary>
        /// Unlike FormatosDeBoleto, this and Paises return a new list on every read, so changes
        /// made by a caller are not kept.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "218" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();
        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return _tabelasDoBancoBS2.ObterAcoesDaRemessa();
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return _tabelasDoBancoBS2.ObterEspeciesDeDocumentos();
        }

        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelasDoBancoBS2.OcorrenciaBancarias();
        }

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasDoBancoBS2.ObterSiglaEspeciesDeDocumentos();
        }
    }
}
