/*
 * Describes the Banco Finvest (bank 512) CNAB400 collection remittance layout: fixed layout and
 * bank codes, a single carteira and a single boleto format, all set once in the constructor.
 * Document species, abbreviation, remittance-action and occurrence tables are not held here but
 * fetched on each call from a private TabelasDoBancoFinvestCob instance. The boleto modality is
 * read through the license property object.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinvest.Cnb400
{
    public class BancoFinvestCob400Layout : ILayoutDeCobranca, ILayoutBancario
    {
        private readonly TabelasDoBancoFinvestCob _tabelasDoBancoFinvest;

        public BancoFinvestCob400Layout()
        {
            _tabelasDoBancoFinvest = new TabelasDoBancoFinvestCob();
            PropriedadeDaLicenca = new BancoFinvestCobPropriedadeDaLicenca();

            // Only carteira "1" is offered, and RemessaBancoFinvestCob400 writes its second detail
            // record only when the account's carteira code is "1".
            Carteiras = new List<ICarteira>
            {
                new Carteira
                {
                    Codigo = "1",
                    Nome = "1- Cobrança Simples",
                    Tipo = "1",  
                }
            };

            FormatosDeBoleto = new List<string> { "512_Boleto" };
        }

        public string CodigoDoLayout => "512_Cnab400";
        public string DescricaoDoLayout => "Banco Finvest CNAB400";

        /// <summary>
        /// Each read builds a new list, so callers can change the result without affecting the
        /// layout.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "512" };
        public List<string> Paises => new List<string> { "BR" };

        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasDoBancoFinvest.ObterSiglaEspeciesDeDocumentos();
        }

        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelasDoBancoFinvest.OcorrenciaBancarias();
        }

        public List<string> FormatosDeBoleto { get; }
        public Dictionary<string, string> ObterAcoesRemessa() => _tabelasDoBancoFinvest.ObterAcoesDaRemessa();
        public Dictionary<string, string> ObterEspecieDocumento() => _tabelasDoBancoFinvest.ObterEspeciesDeDocumentos();
        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// Follows whatever the license property object reports; it has no value of its own.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
