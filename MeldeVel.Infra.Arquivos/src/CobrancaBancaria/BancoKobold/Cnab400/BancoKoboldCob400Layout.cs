/*
 * Describes Banco Kobold's CNAB400 cobrança layout as an ILayoutDeCobranca: fixed identity values,
 * one carteira, one boleto format and a license property. The lookup tables for document species,
 * occurrences and remittance actions come from one TabelasDoBancoKobold instance built in the
 * constructor. The remittance writer and the return reader in this document each construct their
 * own instance of it.
 */
using System  .Collections.Generic;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoKobold.Cnab400
{
    public class BancoKoboldCob400Layout : ILayoutDeCobranca
    {
        private readonly TabelasDoBancoKobold _tabelasDoBancoKobold;

        public BancoKoboldCob400Layout()
        {
            _tabelasDoBancoKobold = new TabelasDoBancoKobold();
            PropriedadeDaLicenca = new BancoKoboldCobPropriedadeDaLicenca();
            Carteiras = new List<ICarteira> { new Carteira { Codigo = "109", Nome = " 109 - Cobrança Registrada", Tipo = "1" } };
            FormatosDeBoleto = new List<string> { $"{LayoutModelos.Modelo10001}_Boleto" };
        }

        /// <summary>
        /// The layout code and the boleto format code both derive from LayoutModelos.Modelo10001
        /// plus a suffix, so changing that constant changes both identifiers together.
        /// </summary>
        public string CodigoDoLayout => $"{LayoutModelos.Modelo10001}_Cnab400";
        public string DescricaoDoLayout => "Banco Kobold CNAB400";
        /// <summary>
        /// These expression-bodied properties build a new list on each read, so a caller's changes
        /// to the returned list are not kept.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { LayoutModelos.Modelo10001 };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();

        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return _tabelasDoBancoKobold.ObterSiglaEspeciesDeDocumentos();
        }

        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias()
        {
            return _tabelasDoBancoKobold.OcorrenciaBancarias();
        }

        public List<string> FormatosDeBoleto { get; }

        public Dictionary<string, string> ObterAcoesRemessa()
        {
            return _tabelasDoBancoKobold.ObterAcoesDaRemessa();
        }

        public Dictionary<string, string> ObterEspecieDocumento()
        {
            return _tabelasDoBancoKobold.ObterEspeciesDeDocumentos();
        }

        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
