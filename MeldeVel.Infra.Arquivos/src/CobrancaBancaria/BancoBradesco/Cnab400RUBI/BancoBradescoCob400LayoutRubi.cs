/*
 * Describes the Bradesco CNAB400 collection-remittance layout for the Rubi correspondent, so the
 * rest of the program can see which bank codes, countries, wallet and boleto formats it supports.
 * The constructor fills the wallet list, the boleto formats and the license property once. The
 * species, occurrence and remittance-action lookups are passed on to a Bradesco CNAB400 table
 * helper that the instance creates for itself.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400RUBI
{
    public class BancoBradescoCob400LayoutRubi : ILayoutDeCobranca, ILayoutBancario
    {
        /// <summary>
        /// Created once in the constructor and used by every lookup method below.
        /// </summary>
        private readonly TabelasDoBancoBradescoCob400 _tabelasDoBancoBradesco;

        public BancoBradescoCob400LayoutRubi()
        {
            _tabelasDoBancoBradesco = new TabelasDoBancoBradescoCob400();
            PropriedadeDaLicenca = new BancoBradescoCobPropriedadeDaLicenca();
            
            // Only wallet "09" is offered, with type "1".
            Carteiras = new List<ICarteira>
            {
                new Carteira()
                {
                    Codigo = "09",
                    Nome = "Rubi Fomento Mercantil Carteira 09 Correspondente Bradesco",
                    Tipo = "1"
                }
            };
            
            FormatosDeBoleto = new List<string>{"237_Boleto", "237_BoletoComprovanteEntrega", "237_BoletoLogoBancoRecibo"};
        }

        public string CodigoDoLayout => "237_CNAB400_RUBI";

        public string DescricaoDoLayout => "Rubi Fomento Mercantil Correspondente Bradesco CNAB400";        

        /// <summary>
        /// A new list is built on each access, so changes a caller makes to it are not kept.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "237" };

        public List<string> Paises => new List<string> { "BR" };

        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();
        
        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasDoBancoBradesco.ObterSiglaEspeciesDeDocumentos();
        }
        
        public List<Bancos.Ocorrencias.OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelasDoBancoBradesco.OcorrenciaBancarias();
        }
        
        public List<string> FormatosDeBoleto { get; }

        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return _tabelasDoBancoBradesco.ObterAcoesDaRemessa();
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return _tabelasDoBancoBradesco.ObterEspeciesDeDocumentos();
        }
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        
        public List<ICarteira> Carteiras { get; }

        /// <summary>
        /// Read through the license property on each access rather than stored.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
