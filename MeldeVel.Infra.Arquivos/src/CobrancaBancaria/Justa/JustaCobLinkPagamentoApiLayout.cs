/*
 * Describes the Justa payment-link layout to the billing code: its codes, description, bank and
 * country lists, a single "Link" carteira, one print format, and small lookup tables for species,
 * occurrences and remessa actions. Its modality comes from the
 * JustaCobLinkPagamentoApiPropriedadeDaLicenca built in the constructor.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Justa.ApiLinkPagamento;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.Justa
{
    public class JustaCobLinkPagamentoApiLayout : ILayoutDeCobranca
    {
        public JustaCobLinkPagamentoApiLayout()
        {
            PropriedadeDaLicenca = new JustaCobLinkPagamentoApiPropriedadeDaLicenca();
            Carteiras = new List<ICarteira> { new Carteira { Codigo = "Link", Nome = "Justa Link de Pagamento API - Sem Remessa de Arquivo", Tipo = "L" } };
            FormatosDeBoleto = new List<string> { "10004_LinkPagamento" };
        }

        public string CodigoDoLayout => "10004_Link_API";
        public string DescricaoDoLayout => "Justa Link de Pagamento API - Sem Remessa de Arquivo";
        /// <summary>
        /// CodigosDeBanco and Paises build a new list on each read, so adding to a returned list
        /// changes nothing stored here.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "10004" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        /// <summary>
        /// This key is lowercase "link" while ObterEspecieDocumento uses "Link". Default Dictionary
        /// lookups are case-sensitive, so the two tables are not interchangeable.
        /// </summary>
        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return new Dictionary<string, string>
            {
                { "link", "link" }
            };
        }

        /// <summary>
        /// Returns a fresh list on each call, holding one occurrence with code "00" mapped to
        /// StatusDeBoletoEnum.NaoAlterar.
        /// </summary>
        public List<Bancos.Ocorrencias.OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return new List<Bancos.Ocorrencias.OcorrenciaBancaria>
            {
                new Bancos.Ocorrencias.OcorrenciaBancaria
                {
                    Codigo = "00",
                    Descricao = "link",
                    StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>(),
                }
            };
        }

        public List<string> FormatosDeBoleto { get; }

        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return new Dictionary<string, string>
            {
                { "01", "Link API Registro" }
            };
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return new Dictionary<string, string>
            {
                {"Link", "Link"}
            };
        }

        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
