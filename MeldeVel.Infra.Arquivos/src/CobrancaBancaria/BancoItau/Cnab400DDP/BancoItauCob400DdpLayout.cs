/*
 * Describes the remittance layout for bank code 341 in its CNAB400 discount-of-duplicates form, so
 * that generic billing code can list wallets, boleto formats and code tables without knowing the
 * bank. The constructor fixes the wallet list, the boleto formats and the license properties, and
 * creates one TabelasDoBancoItau. Each Obter* method then forwards to that instance for species,
 * occurrences and remittance actions. ModalidadeDeBoleto is read through PropriedadeDaLicenca
 * rather than stored here.
 */
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400DDP
{
    public class BancoItauCob400DdpLayout : ILayoutDeCobranca
    {

        /// <summary>
        /// The only state the lookup methods share: every ObterSiglaEspeciesDeDocumentos,
        /// ObterOcorrenciaBancarias, ObterAcoesRemessa and ObterEspecieDocumento call goes to this
        /// single instance.
        /// </summary>
        private readonly TabelasDoBancoItau _tabelasDoBancoItau;

        public BancoItauCob400DdpLayout()
        {
            _tabelasDoBancoItau = new TabelasDoBancoItau();
            PropriedadeDaLicenca = new BancoItauCob400DdpPropriedadeDaLicenca();
            // All fourteen wallets carry Tipo "D", and RemessaBancoItauCob400Ddp copies the
            // selected wallet's Codigo and Tipo into each type 1 detail record.
            Carteiras = new List<ICarteira>
            {
                new Carteira {Codigo = "109", Nome = "DIRETA ELETRONICA SEM EMISSÃO\t\t ", Tipo = "D"},
                new Carteira {Codigo = "112", Nome = "ESCRITURAL ELETRÔNICA\t\t\t\t ", Tipo = "D"},
                new Carteira {Codigo = "156", Nome = "COBRANÇA EXPRESSA ESCRITURAL       ", Tipo = "D"},
                new Carteira {Codigo = "157", Nome = "COBRANÇA EXPRESSA DIRETA ELETRONICA", Tipo = "D"},
                new Carteira {Codigo = "352", Nome = "DESC DP ESCRITURAL – AGÊNCIA\t\t", Tipo = "D"},
                new Carteira {Codigo = "354", Nome = "DESC DP ESCRITURAL – Emp Três     ", Tipo = "D"},
                new Carteira {Codigo = "358", Nome = "DESC DP ESCRITURAL – Emp Dois     ", Tipo = "D"},
                new Carteira {Codigo = "359", Nome = "DESC DP ESCRITURAL A – EMP Dois   ", Tipo = "D"},
                new Carteira {Codigo = "364", Nome = "DESC DP ESCRITURAL A - AGÊNCIA    ", Tipo = "D"},
                new Carteira {Codigo = "365", Nome = "DESC DP ESCRITURAL A – EMP Três   ", Tipo = "D"},
                new Carteira {Codigo = "383", Nome = "DESC DP ESCRITURAL EMP Quatro     ", Tipo = "D"},
                new Carteira {Codigo = "384", Nome = "DESC DP ESCRITURAL A – Emp Quatro ", Tipo = "D"},
                new Carteira {Codigo = "458", Nome = "DESC DP ESCRITURAL – EMP Um       ", Tipo = "D"},
                new Carteira {Codigo = "459", Nome = "DESC DP ESCRITURAL A – EMP Um     ", Tipo = "D"}
            };
            // Each format name begins with the same 341 prefix that CodigosDeBanco returns.
            FormatosDeBoleto = new List<string>()
            {
                "341_Boleto",
                "341_BoletoComprovanteEntrega",
                "341_BoletoLogoBancoRecibo"
            };
        }

        public string CodigoDoLayout => "341_Cnab400Ddp";
        public string DescricaoDoLayout => "Banco Itau CNAB400 Desconto de Duplicatas";
        /// <summary>
        /// A new list is built on every get, so a caller that changes the returned list does not
        /// change what the next caller sees; Paises below behaves the same way.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "341" };
        public List<string> Paises => new List<string> { "BR" };
        /// <summary>
        /// The enum value is converted to int because the interface exposes the layout type as a
        /// plain number.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();
        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos() => _tabelasDoBancoItau.ObterSiglaEspeciesDeDocumentos();
        public List<Infra.Arquivos.Bancos.Ocorrencias.OcorrenciaBancaria> ObterOcorrenciaBancarias() => _tabelasDoBancoItau.OcorrenciaBancarias();
        public List<string> FormatosDeBoleto { get; }
        public Dictionary<string, string> ObterAcoesRemessa() => _tabelasDoBancoItau.ObterAcoesDaRemessa();
        public Dictionary<string, string> ObterEspecieDocumento() => _tabelasDoBancoItau.ObterEspeciesDeDocumentos();
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// The value comes from BancoItauCob400DdpPropriedadeDaLicenca, whose constructor sets it
        /// to NaoDefinido.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;

    }
}
