/*
 * Exposes bank 594's CNAB240 collection layout through ILayoutDeCobranca: fixed identifiers and
 * lists, two carteiras, one boleto format and a license-property object. The document-species,
 * occurrence and remessa-action tables are all delegated to one TabelasDoBancoAsa240 created in
 * the constructor, and ModalidadeDeBoleto is read through PropriedadeDaLicenca.
 */
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240Febraban
{
    public class BancoAsaCob240Layout : ILayoutDeCobranca
    {
        private readonly TabelasDoBancoAsa240 _tabelasBancoAsa;

        public BancoAsaCob240Layout()
        {
            _tabelasBancoAsa = new TabelasDoBancoAsa240();
            PropriedadeDaLicenca = new BancoAsaCob240PropriedadeDaLicenca();
            Carteiras = new List<ICarteira>
            {
                new Carteira() { Codigo = "121", Nome = "Carteira 121 (Cobrança Expressa)", Tipo = "6" },
                new Carteira() { Codigo = "110", Nome = "110 - DIRETA SEM EMISSÃO", Tipo = "1" },
            };
            FormatosDeBoleto = new List<string> { "594_Boleto" };

        }

        public string CodigoDoLayout => "594_Cnab240";

        public string DescricaoDoLayout => "Banco ASA CNAB240";

        /// <summary>
        /// Builds a new list on every read, so changes a caller makes are not seen by later reads;
        /// Carteiras and FormatosDeBoleto, by contrast, are built once in the constructor and
        /// shared.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "594" };

        public List<string> Paises => new List<string> { "BR" };

        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasBancoAsa.ObterSiglaEspeciesDeDocumentos();
        }

        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelasBancoAsa.OcorrenciaBancarias();
        }

        public List<string> FormatosDeBoleto { get; }

        public Dictionary<string, string> ObterAcoesRemessa() => _tabelasBancoAsa.ObterAcoesDaRemessa();

        public Dictionary<string, string> ObterEspecieDocumento() => _tabelasBancoAsa.ObterEspeciesDeDocumentos();

        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// PropriedadeDaLicenca is get-only and always a BancoAsaCob240PropriedadeDaLicenca whose
        /// constructor sets this value to NaoDefinido, so this returns NaoDefinido.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
