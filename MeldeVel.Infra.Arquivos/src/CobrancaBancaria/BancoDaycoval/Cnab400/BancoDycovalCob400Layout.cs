/*
 * Describes the Banco Daycoval CNAB400 collection remittance layout. Its fixed identifiers are the
 * layout code, bank code 707, country BR and the remittance layout type; the constructor also sets
 * four portfolios and three boleto formats once. Lookups of document species, occurrences and
 * remittance actions are forwarded to one TabelasDoBancoDycoval instance kept for the object's
 * lifetime. ModalidadeDeBoleto is read through the license property rather than stored.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoDaycoval.Cnab400
{
    public class BancoDycovalCob400Layout : ILayoutDeCobranca, ILayoutBancario
    {
        /// <summary>
        /// Created once in the constructor, and every Obter... method below forwards to it, so all
        /// calls on this layout share the same tables.
        /// </summary>
        private readonly TabelasDoBancoDycoval _tabelasDoBancoDycoval;
        public BancoDycovalCob400Layout()
        {
            _tabelasDoBancoDycoval = new TabelasDoBancoDycoval();
            this.PropriedadeDaLicenca = new BancoDycovalCobPropriedadeDaLicenca();
            // Portfolio codes are strings, so "09" keeps its leading zero; all four portfolios
            // share Tipo "1".
            this.Carteiras = new List<ICarteira>
            {
                new Carteira
                {
                    Codigo = "121",
                    Nome = " Cobrança Registrada",
                    Tipo = "1",
                },
                new Carteira
                {
                    Codigo = "112",
                    Nome = "Cobrança  - Carteira 112",
                    Tipo = "1",
                },
                new Carteira
                {
                    Codigo = "109",
                    Nome = "Cobrança  - Carteira 109",
                    Tipo = "1",
                },
                new Carteira
                {
                    Codigo = "09",
                    Nome = "Cobrança - Carteira 09",
                    Tipo = "1",
                }
            };

            this.FormatosDeBoleto = new List<string>
            {
                "707_Boleto",
                "707_BoletoLogoBancoRecibo",
                "707_BoletoComprovanteEntrega"
            };
        }

        #region Propriedades dinamicas dependentes do banco
        public string CodigoDoLayout => "707_Cnab400";
        public string DescricaoDoLayout => "Banco Daycoval CNAB400";
        /// <summary>
        /// Expression-bodied, so each read returns a new list and changes a caller makes to it are
        /// not kept.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string>() { "707" };
        public List<string> Paises => new List<string>() { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();
        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos() => _tabelasDoBancoDycoval.ObterSiglaEspeciesDeDocumentos();
        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias() => _tabelasDoBancoDycoval.OcorrenciaBancarias();
        public List<string> FormatosDeBoleto { get; }
        public Dictionary<string, string> ObterAcoesRemessa() => _tabelasDoBancoDycoval.ObterAcoesDaRemessa();
        public Dictionary<string, string> ObterEspecieDocumento() => _tabelasDoBancoDycoval.ObterEspeciesDeDocumentos();
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// Computed on each read from PropriedadeDaLicenca, which the constructor always sets, so
        /// it follows whatever that object reports.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => this.PropriedadeDaLicenca.ModalidadeDeBoleto;
        #endregion
    }
}
