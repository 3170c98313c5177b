/*
 * Describes the CNAB240 Convenio4 layout: one wallet with code "17", three "001_" slip formats,
 * the shared BeldeLorCobPropriedadeDaLicenca properties and tables from TabelasDoBeldeLorCnab240.
 * State is created once in the constructor and only read afterwards. The Obter methods forward to
 * the tables, with ObterOcorrenciaBancarias mapped to OcorrenciaBancarias and ObterAcoesRemessa
 * mapped to ObterAcoesDaRemessa.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240.Convenio4
{
    /// <summary>
    /// The Banco do Brasil CNAB240 Convênio de 4 posições billing layout: its code, wallets, slip formats and the bank's tables.
    /// </summary>
    public class BeldeLorCob240Convenio4Layout : ILayoutDeCobranca
    {
        private readonly TabelasDoBeldeLorCnab240 _tabelasDoBanco;

        public BeldeLorCob240Convenio4Layout()
        {
            _tabelasDoBanco = new TabelasDoBeldeLorCnab240();
            PropriedadeDaLicenca = new BeldeLorCobPropriedadeDaLicenca();
            // Carteiras holds a single entry with code "17", unlike the code "1" wallet of the
            // cheque and code "655" layouts.
            Carteiras = new List<ICarteira>
            {
                new Carteira { Codigo = "17", Nome = "17 - Cobrança Simples", Tipo = "1" }
            };
            FormatosDeBoleto = new List<string> { "001_Boleto", "001_BoletoComprovanteEntrega", "001_BoletoLogoBancoRecibo" };
        }

        public string CodigoDoLayout => "001_CNAB240_4";
        public string DescricaoDoLayout => "Banco do Brasil CNAB240 Convênio de 4 posições";
        public List<string> CodigosDeBanco => new List<string> { "001" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos() => _tabelasDoBanco.ObterSiglaEspeciesDeDocumentos();
        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias() => _tabelasDoBanco.OcorrenciaBancarias();
        public Dictionary<string, string> ObterAcoesRemessa() => _tabelasDoBanco.ObterAcoesDaRemessa();
        public Dictionary<string, string> ObterEspecieDocumento() => _tabelasDoBanco.ObterEspeciesDeDocumentos();

        /// <summary>
        /// FormatosDeBoleto and Carteiras return the same list instances on every read, so changes
        /// made through them stay with this layout object.
        /// </summary>
        public List<string> FormatosDeBoleto { get; }
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// ModalidadeDeBoleto is read from the license properties on each access, so it is
        /// NaoDefinido here.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
