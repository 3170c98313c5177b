/*
 * Describes one billing layout to the rest of the program: identity constants, one wallet with
 * code "1", three slip format names, the license properties of
 * BancoVotorantimCob400PropriedadeDaLicenca and the bank tables of a private TabelasDoBanco. All
 * state is created in the constructor and only read afterwards. The Obter methods forward to the
 * tables, and ModalidadeDeBoleto reads the license properties, so it is NaoDefinido.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVotorantim.Cnab400
{
    /// <summary>
    /// The Banco Votorantim CNAB400 billing layout: its code, wallets, slip formats and the bank's tables.
    /// </summary>
    public class BancoVotorantimCob400Layout : ILayoutDeCobranca
    {
        private readonly TabelasDoBanco _tabelasDoBanco;

        public BancoVotorantimCob400Layout()
        {
            _tabelasDoBanco = new TabelasDoBanco();
            PropriedadeDaLicenca = new BancoVotorantimCob400PropriedadeDaLicenca();
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = "1", Nome = "1 - Cobrança Simples com Registro", Tipo = "1" }
            };
            // Each format name starts with "655_", the same code that CodigosDeBanco and
            // BancoCodigo give.
            FormatosDeBoleto = new List<string> { "655_Boleto", "655_BoletoComprovanteEntrega", "655_BoletoLogoBancoRecibo" };
        }

        public string CodigoDoLayout => "655_CNAB400";
        public string DescricaoDoLayout => "Banco Votorantim CNAB400";
        /// <summary>
        /// CodigosDeBanco and Paises build a new list on each read, so edits to a returned list are
        /// lost; FormatosDeBoleto and Carteiras return the same instances every time.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "655" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos() => _tabelasDoBanco.ObterSiglaEspeciesDeDocumentos();
        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias() => _tabelasDoBanco.OcorrenciaBancarias();
        public Dictionary<string, string> ObterAcoesRemessa() => _tabelasDoBanco.ObterAcoesDaRemessa();
        public Dictionary<string, string> ObterEspecieDocumento() => _tabelasDoBanco.ObterEspeciesDeDocumentos();

        public List<string> FormatosDeBoleto { get; }
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
