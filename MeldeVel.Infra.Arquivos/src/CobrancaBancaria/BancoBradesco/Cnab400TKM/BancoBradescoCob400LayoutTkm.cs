/*
 * Describes the CNAB 400 remittance layout for bank code 237 through fixed metadata: layout code,
 * bank list, country, layout type, two wallets and three boleto formats. The constructor creates a
 * shared CNAB 400 tables object and the license-property object. The species, occurrence and
 * remittance-action lookups all delegate to that tables object. ModalidadeDeBoleto is read from
 * the license object on each access.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400TKM
{
    public class BancoBradescoCob400LayoutTkm : ILayoutDeCobranca, ILayoutBancario
    {
        /// <summary>
        /// Shared table source for the four lookup methods; created once in the constructor and
        /// reused for every call.
        /// </summary>
        private readonly Cnab400.TabelasDoBancoBradescoCob400 _tabelasDoBancoBradesco;
        public BancoBradescoCob400LayoutTkm()
        {
            _tabelasDoBancoBradesco = new Cnab400.TabelasDoBancoBradescoCob400();
            PropriedadeDaLicenca = new BancoBradescoCobPropriedadeDaLicenca();
            // Both wallets, "09" and "19", are registered-collection wallets of Tipo "1"; the
            // remittance writes the chosen wallet's Codigo into each detail record.
            Carteiras = new List<ICarteira>()
            {
                new Carteira()
                {
                    Codigo = "09",
                    Nome = "Banco Tokio Mitsubish como Correspondente Bradesco - Cobrança Registrada",
                    Tipo = "1"
                },
                new Carteira()
                {
                    Codigo = "19",
                    Nome =
                        "Banco Tokio Mitsubish como Correspondente Bradesco - Carteira Com Registro",
                    Tipo = "1"
                },
            };
            FormatosDeBoleto = new List<string>()
            {
                "237_Boleto",
                "237_BoletoComprovanteEntrega",
                "237_BoletoLogoBancoRecibo",
            };
        }
        public string CodigoDoLayout => "237_CNAB400_MKM";
        public string DescricaoDoLayout => "Banco Tokio Mitsubish como Correspondente Bradesco CNAB400";
        /// <summary>
        /// Each access builds a new list, so a caller that edits it does not change what later
        /// callers see.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string>() { "237" };
        public List<string> Paises => new List<string>() { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutCobrancaRemessa.To<int>();
        public Dictionary<string, string> ObterSiglaEspeciesDeDocumentos() =>
            _tabelasDoBancoBradesco.ObterSiglaEspeciesDeDocumentos();

        public List<OcorrenciaBancaria> ObterOcorrenciaBancarias() =>
            _tabelasDoBancoBradesco.OcorrenciaBancarias();

        public List<string> FormatosDeBoleto { get; }

        public Dictionary<string, string> ObterAcoesRemessa() =>
            _tabelasDoBancoBradesco.ObterAcoesDaRemessa();

        public Dictionary<string, string> ObterEspecieDocumento() =>
            _tabelasDoBancoBradesco.ObterEspeciesDeDocumentos();


        public IPropriedadeDaLicenca PropriedadeDaLicenca { get; }
        public List<ICarteira> Carteiras { get; }
        /// <summary>
        /// Depends on PropriedadeDaLicenca, which the constructor always sets, so this never reads
        /// an unset object.
        /// </summary>
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto => PropriedadeDaLicenca.ModalidadeDeBoleto;
    }
}
