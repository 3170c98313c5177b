/*
 * Describes the Banestes CNAB400 collection remittance layout: fixed identifiers, bank code 021,
 * country BR, two wallets and two boleto formats. Every lookup table method forwards to a single
 * TabelasDoBancoBanestes instance built in the constructor. ModalidadeDeBoleto is read through the
 * license property object, which the constructor also creates.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBanestes.Cnb400
{
    public class BancoBanestesCob400Layout : ILayoutDeCobranca
    {
        /// <summary>
        /// Created once per layout and shared by every Obter method below.
        /// </summary>
        private readonly TabelasDoBancoBanestes _tabelaDoBancoBanestes;

        public BancoBanestesCob400Layout()
        {
            _tabelaDoBancoBanestes = new TabelasDoBancoBanestes();

            PropriedadeDaLicenca = new BancoBanestesCobPropriedadeDaLicenca();

            // Each wallet's Codigo and Tipo hold the same value; the remittance header checks the
            // code "1" to choose between "REMESSA" and "CARNET".
            Carteiras = new List<ICarteira>
            {
                new Carteira
                {
                    Codigo = "1",
	                Nome = "Cobrança Simples\t\t\t\t\t\t\t\t   ",
                    Tipo = "1"
                },
                new Carteira
                {
                    Codigo = "3",
	                Nome = "Cobrança Caucionada                               ",
                    Tipo = "3"
                }
            };

            FormatosDeBoleto = new List<string> { "021_Boleto", "021_BoletoLogoBancoRecibo" };
		}

        public string CodigoDoLayout => "021_CNAB400";

        public string DescricaoDoLayout => "Banco Banestes CNAB400";

        /// <summary>
        /// Expression-bodied, so each read returns a new list and changes made by a caller are not
        /// seen by later reads.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "021" };

        public List<string> Paises => new List<string> { "BR" };
	
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelaDoBancoBanestes.ObterSiglaEspeciesDeDocumentos();
        }

        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelaDoBancoBanestes.OcorrenciaBancarias();
        }

	    public List<string> FormatosDeBoleto { get; }

        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return _tabelaDoBancoBanestes.ObterAcoesDaRemessa();
        }
        
        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return _tabelaDoBancoBanestes.ObterEspeciesDeDocumentos();
        }
        
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
	    /// <summary>
	    /// Set in the constructor, so PropriedadeDaLicenca is never null here.
	    /// </summary>
	    public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
