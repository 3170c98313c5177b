/*
 * Describes one billing layout to the rest of the program through ILayoutDeCobranca: fixed
 * identifiers, a single wallet, the slip formats, and bank tables that all come from one
 * TabelasDoBeldeLorCnab400 instance. The constructor builds everything except the
 * expression-bodied members, which build their value on every read.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Convenio7
{
    /// <summary>
    /// The Banco do Brasil CBR641 Convênio de 7 posições billing layout: its code, wallets, slip formats and the bank's tables.
    /// </summary>
    public class BeldeLorCbr641Convenio7Layout : ILayoutDeCobranca
    {
        /// <summary>
        /// Shared by the four Obter methods, and each of their calls is passed straight to it.
        /// </summary>
        private readonly TabelasDoBeldeLorCnab400 _tabelasDoBanco;

        public BeldeLorCbr641Convenio7Layout()
        {
            _tabelasDoBanco = new TabelasDoBeldeLorCnab400();
            PropriedadeDaLicenca = new BeldeLorCobPropriedadeDaLicenca();
            // Only wallet 17 is offered, so a caller listing Carteiras sees exactly one entry.
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = "17", Nome = "17 - Cobrança Simples", Tipo = "1" }
            };
            FormatosDeBoleto = new List<string> { "001_Boleto", "001_BoletoComprovanteEntrega", "001_BoletoLogoBancoRecibo" };
        }

        public string CodigoDoLayout => "001_CBR641_7";
        public string DescricaoDoLayout => "Banco do Brasil CBR641 Convênio de 7 posições";
        /// <summary>
        /// CodigosDeBanco and Paises return a new list on each access, so a caller that edits the
        /// result changes nothing here. FormatosDeBoleto and Carteiras hand out the same list every
        /// time, so edits to them persist for this instance.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "001" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos() => _tabelasDoBanco.ObterSiglaEspeciesDeDocumentos();
        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias() => _tabelasDoBanco.OcorrenciaBancarias();
        public Dictionary<string, string> ObterAcoesRemessa() => _tabelasDoBanco.ObterAcoesDaRemessa();
        public Dictionary<string, string> ObterEspecieDocumento() => _tabelasDoBanco.ObterEspeciesDeDocumentos();

        public List<string> FormatosDeBoleto { get; }
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// Read through PropriedadeDaLicenca on every access rather than stored here.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
