/*
 * Describes the Banco Guanabara CNAB400 remittance layout for carteira 041. It exposes fixed
 * identifiers: the layout code, bank code "612" and country "BR". It also exposes the single
 * carteira and boleto format, and forwards the species, occurrence and remittance-action lookups
 * to one TabelasDoBancoGuanabaraCob400 instance built in the constructor. ModalidadeDeBoleto is
 * not stored here but read through the license-property object.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoGuanabara.Cnab400.Carteira041
{
    public class BancoGuanabaraCob400Carteira041Layout : ILayoutDeCobranca
    {
        private readonly TabelasDoBancoGuanabaraCob400 _tabelasDoBancoGuanabara;

        /// <summary>
        /// Everything the layout reports is fixed here; the carteira list holds exactly one entry,
        /// code "041" with Tipo "3".
        /// </summary>
        public BancoGuanabaraCob400Carteira041Layout()
        {
            _tabelasDoBancoGuanabara = new TabelasDoBancoGuanabaraCob400();
            PropriedadeDaLicenca = new BancoGuanabaraCobCarteira041PropriedadeDaLicenca();
            Carteiras = new List<ICarteira>()
            {
                new Carteira(){Codigo = "041", Nome ="Cobrança Vículada - Como Correspondente Santander", Tipo = "3" }
            };
            FormatosDeBoleto = new List<string>() { "033_Boleto" };
        }

        public string CodigoDoLayout => "612_CNAB400_041";
        public string DescricaoDoLayout => "Banco Guanabara CNAB400 como Correspondente Santander";


        /// <summary>
        /// Expression-bodied, so each read returns a new list and changes made by a caller are not
        /// kept.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string>() { "612" };

        public List<string> Paises => new List<string>() { "BR" };

        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasDoBancoGuanabara.ObterSiglaEspeciesDeDocumentos();
        }

        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelasDoBancoGuanabara.OcorrenciaBancarias();
        }

        public List<string> FormatosDeBoleto { get; }
        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return _tabelasDoBancoGuanabara.ObterAcoesDaRemessa();
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return _tabelasDoBancoGuanabara.ObterEspeciesDeDocumentos();
        }

        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }

        /// <summary>
        /// This is NaoDefinido, because the license class built in the constructor sets that value
        /// in its own constructor and has no setter.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;

    }
}
