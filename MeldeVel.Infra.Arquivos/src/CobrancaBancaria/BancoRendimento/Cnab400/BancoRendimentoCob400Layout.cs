/*
 * Describes the Banco Rendimento CNAB400 billing remittance layout for bank code 633 in Brazil.
 * The constructor builds a fixed list of six portfolios, one boleto format and a
 * license-properties object. It also creates a single bank-tables instance, and the lookups for
 * document species, remittance actions and bank occurrences are forwarded to it.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRendimento.Cnba400;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;


namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRendimento.Cnab400
{
    internal class BancoRendimentoCob400Layout: ILayoutDeCobranca
    {
        /// <summary>
        /// Created once in the constructor and shared by every lookup method, so those methods can
        /// be called right after construction.
        /// </summary>
        private readonly TabelasDoBancoRendimento400 _tabelasBancoRendimento400;

        public BancoRendimentoCob400Layout()
        {
            _tabelasBancoRendimento400 = new TabelasDoBancoRendimento400();
            PropriedadeDaLicenca = new BancoRendimentoCob400PropriedadeDaLicenca();
            // Each portfolio uses the same digit for Codigo and Tipo, and Nome repeats that digit
            // as a prefix.
            Carteiras = new List<ICarteira>(){
                new Carteira(){Codigo = "1", Nome = "1 - Cobrança Simples - Carteira 1", Tipo = "1" },
                new Carteira(){Codigo = "2", Nome = "2 - Cobrança Vinculada - Carteira 2", Tipo = "2" },
                new Carteira(){Codigo = "3", Nome = "3 - Cobrança Caucionada - Carteira 3", Tipo = "3" },
                new Carteira(){Codigo = "4", Nome = "4 - Titulo Descontado - Carteira 4", Tipo = "4" },
                new Carteira(){Codigo = "5", Nome = "5 - Cobrança exclusiva para o próprio banco - Carteira 5", Tipo = "5" },
                new Carteira(){Codigo = "6", Nome = "6 - Cobrança Expressa - Carteira 6", Tipo = "6"  }
            };

            FormatosDeBoleto = new List<string>()
            {
               "633_Boleto"
            };
        }

        public string CodigoDoLayout { get => "633_CNAB400"; }

        public string DescricaoDoLayout { get => "Banco Rendimento CNAB400"; }

        /// <summary>
        /// A new list is built on every read, so a caller that changes the returned list does not
        /// affect later reads.
        /// </summary>
        public List<string> CodigosDeBanco { get => new List<string>() { "633" }; }

        public List<string> Paises { get => new List<string>() { "BR" }; }

        public int TipoLayout { get => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>(); }

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasBancoRendimento400.ObterSiglaEspeciesDeDocumentos();
        }

        public List<Infra.Arquivos.Bancos.Ocorrencias.OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelasBancoRendimento400.OcorrenciaBancarias();
        }

        public List<string> FormatosDeBoleto { get; }

        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return _tabelasBancoRendimento400.ObterAcoesDaRemessa();
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return _tabelasBancoRendimento400.ObterEspeciesDeDocumentos();
        }

        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }

        public ModalidadeDeBoletoEnum ModalidadeDeBoleto
        {
            // Read through on each access, with no copy kept, from the license-properties object
            // set in the constructor.
            get => PropriedadeDaLicenca.ModalidadeDeBoleto;
        }
    }
}
