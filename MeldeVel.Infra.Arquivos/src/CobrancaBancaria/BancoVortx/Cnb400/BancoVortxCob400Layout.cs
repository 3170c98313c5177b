/*
 * Describes the CNAB400 billing layout for bank code 310 through fixed values: layout code,
 * description, bank code, country BR and the remessa layout type. The constructor sets one wallet,
 * code 21, and one boleto format, 310_Boleto. Lookups for document species, occurrences and
 * remessa actions are passed on to a TabelasDoBancoVortxCob instance that the object keeps for its
 * whole lifetime.
 */
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx.Cnb400
{
    public class BancoVortxCob400Layout : ILayoutDeCobranca, ILayoutBancario
    {
        private readonly TabelasDoBancoVortxCob _tabelasDoBancoVortx;

        public BancoVortxCob400Layout()
        {
            _tabelasDoBancoVortx = new TabelasDoBancoVortxCob();
            PropriedadeDaLicenca = new BancoVortxCobPropriedadeDaLicenca();
            Carteiras = new List<ICarteira> { new Carteira { Codigo = "21", Nome = "21- Cobrança Simples", Tipo = "21" } };
            FormatosDeBoleto = new List<string> { "310_Boleto" };
        }

        public string CodigoDoLayout { get => "310_Cnab400"; }

        public string DescricaoDoLayout { get => "Banco Vórtx DTVM CNAB400"; }

        /// <summary>
        /// Each read of CodigosDeBanco or Paises builds a new list, so a caller that changes the
        /// returned list does not change later reads.
        /// </summary>
        public List<string> CodigosDeBanco { get => new List<string> { "310" }; }

        public List<string> Paises { get => new List<string> { "BR" }; }

        public int TipoLayout { get => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>(); }

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasDoBancoVortx.ObterSiglaEspeciesDeDocumentos();
        }

        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelasDoBancoVortx.OcorrenciaBancarias();
        }

        public List<string> FormatosDeBoleto { get; }

        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return _tabelasDoBancoVortx.ObterAcoesDaRemessa();
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return _tabelasDoBancoVortx.ObterEspeciesDeDocumentos();
        }

        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }

        public List<ICarteira> Carteiras { get; }

        /// <summary>
        /// Read through PropriedadeDaLicenca, which the constructor sets, so this property is not
        /// null-checked.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get => PropriedadeDaLicenca.ModalidadeDeBoleto; }
    }
}
