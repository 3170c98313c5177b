/*
 * Describes the Banco Inter CNAB400 remessa and retorno layout for bank code 077 in Brazil: its
 * license properties, three carteiras and four boleto formats. All of its code tables come from
 * one TabelasDoBancoInter instance, created in the constructor and queried anew on each call.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoInter.Cnab400
{
    public class BancoInterCob400Layout : ILayoutDeCobranca, ILayoutBancario
    {
        private readonly TabelasDoBancoInter _tabelasDoBancoInter;

        public BancoInterCob400Layout()
        {
            _tabelasDoBancoInter = new TabelasDoBancoInter();
            PropriedadeDaLicenca = new BancoInterCobPropriedadeDaLicenca();
            // Codigo is the value the processor copies into each document's Carteira and left-pads
            // to three digits in the campo livre and in the nosso número digit.
            Carteiras = new List<ICarteira>
                {
                    new Carteira {Codigo = "110", Nome = "Cobrança Direta ", Tipo = "1"},
                    new Carteira {Codigo = "121", Nome = "Cobrança Expressa", Tipo = "1"},
                    new Carteira {Codigo = "112", Nome = "Cobrança - Carteira 112", Tipo = "1"}
                };
            // Names of the print templates offered for this layout, each prefixed with the bank
            // code.
            FormatosDeBoleto = new List<string>
            {
                "077_Boleto", "077_BoletoLogoBancoRecibo", "077_BoletoLogoBancoReciboComPIX",
                "077_BoletoLogoBancoReciboComPIX_V2"
            };
        }

        public string CodigoDoLayout => "077_Cnab400";
        public string DescricaoDoLayout => "Banco Inter CNAB400";
        /// <summary>
        /// CodigosDeBanco and Paises build a new list on every read.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "077" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessaERetorno.To<int>();
        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos() => _tabelasDoBancoInter.ObterSiglaEspeciesDeDocumentos();
        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias() => _tabelasDoBancoInter.OcorrenciaBancarias();
        public List<string> FormatosDeBoleto { get; }
        public Dictionary<string, string> ObterAcoesRemessa() => _tabelasDoBancoInter.ObterAcoesDaRemessa();
        public Dictionary<string, string> ObterEspecieDocumento() => _tabelasDoBancoInter.ObterEspeciesDeDocumentos();
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// Forwards to the license properties, so the modality is defined in one place.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
