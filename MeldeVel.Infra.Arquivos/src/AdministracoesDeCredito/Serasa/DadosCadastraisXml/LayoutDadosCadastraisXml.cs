using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.DadosCadastraisXml
{
    /// <summary>
    /// Describes the Serasa partner registration-data layout (XML), the one chosen for the
    /// registration-data remittance. No remittance class is written for it yet, so it can be
    /// configured on an agreement but a file can't be generated.
    /// </summary>
    public class LayoutDadosCadastraisXml : ILayoutDeAdminCredito
    {
        public LayoutDadosCadastraisXml()
        {
            PropriedadeAdminCredito = new SerasaCobPropriedadeDaLicenca();
        }

        public string CodigoDoLayout => "90001_XML_DadosCadastrais";
        public string DescricaoDoLayout => "Serasa Dados Cadastrais XML";
        public List<string> CodigosDeBanco => new List<string> { "90001" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutAdminCreditoRemessaERetorno.To<int>();
        public int TipoMovimento => EnumTipoDeMovimentoGenerico.DadosCadastrais.To<int>();
        public string ArquivoDeRemessaPadrao => "AC-DadosCadastrais-{Date:yyyyMMdd}{SeqFile:N0}{SeqRem:N0}.XML";
        public IPropriedadeAdminCredito PropriedadeAdminCredito { get; }
        public Dictionary<string, string> Bancos => new Dictionary<string, string> { { "90001", "Banco Serasa" } };
    }
}
