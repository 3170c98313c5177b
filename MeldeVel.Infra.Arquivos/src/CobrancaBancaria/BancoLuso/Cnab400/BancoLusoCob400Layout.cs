/*
 * Describes the CNAB400 remittance layout for bank code 600 to code that works through
 * ILayoutDeCobranca: its fixed identity values, the wallets it offers, its boleto print formats
 * and its lookup tables. The constructor builds everything once. The four table methods forward to
 * one TabelasDoBancoLusoCob400 instance, and ModalidadeDeBoleto reads through the licence property
 * object. None of the methods takes input.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoLuso.Cnab400
{
    internal class BancoLusoCob400Layout : ILayoutDeCobranca
    {
        /// <summary>
        /// Created once in the constructor, so all four table methods read from the same tables
        /// object.
        /// </summary>
        private readonly TabelasDoBancoLusoCob400 _tabelasBancoLuso400;
        
        public BancoLusoCob400Layout()
        {
            _tabelasBancoLuso400 = new TabelasDoBancoLusoCob400();
            PropriedadeDaLicenca = new BancoLusoCob400PropriedadeDaLicenca();
            // Each wallet uses the same constant for Codigo and for Tipo, and its Nome starts with
            // that code; the codes listed are 1, 2, 3, 4 and 6.
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = TipoDeCarteiraBancoLuso.CobrancaSimples, Nome = "1 - Cobrança Simples - Carteira 1",
                    Tipo = TipoDeCarteiraBancoLuso.CobrancaSimples },
                new Carteira { Codigo = TipoDeCarteiraBancoLuso.CobrancaVinculada,  Nome = "2 - Cobrança Vinculada - Carteira 2",
                    Tipo = TipoDeCarteiraBancoLuso.CobrancaVinculada },
                new Carteira { Codigo = TipoDeCarteiraBancoLuso.CobrancaCaucionada, Nome = "3 - Cobrança Caucionada - Carteira 3",
                    Tipo = TipoDeCarteiraBancoLuso.CobrancaCaucionada },
                new Carteira { Codigo = TipoDeCarteiraBancoLuso.TituloDescontado, Nome = "4 - Titulo Descontado - Carteira 4", 
                    Tipo = TipoDeCarteiraBancoLuso.TituloDescontado },
                new Carteira { Codigo = TipoDeCarteiraBancoLuso.CobrancaExpressa, Nome = "6 - Cobrança Expressa - Carteira 6", 
                    Tipo = TipoDeCarteiraBancoLuso.CobrancaExpressa }
            };
            
            FormatosDeBoleto = new List<string>
            {
                "600_Boleto",
                "600_BoletoComprovanteEntrega"
            };
        }

        public string CodigoDoLayout => "600_CNAB400";

        public string DescricaoDoLayout => "Banco Luso CNAB400";

        /// <summary>
        /// Builds a new list on every read, so edits to a returned list are not seen by later
        /// reads; Carteiras and FormatosDeBoleto instead return the single list built in the
        /// constructor.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "600" };
        
        public List<string> Paises => new List<string> { "BR" };

        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos() =>
            _tabelasBancoLuso400.ObterSiglaEspeciesDeDocumentos();

        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias() => 
            _tabelasBancoLuso400.OcorrenciaBancarias();

        public List<string> FormatosDeBoleto { get; }
        public Dictionary<string, string> ObterAcoesRemessa() => 
            _tabelasBancoLuso400.ObterAcoesDaRemessa();

        public Dictionary<string, string> ObterEspecieDocumento() =>
            _tabelasBancoLuso400.ObterEspeciesDeDocumentos();

        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }

        /// <summary>
        /// Relies on the constructor having set PropriedadeDaLicenca and adds no logic of its own.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
