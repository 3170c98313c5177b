/*
 * Describes the Serasa PEFIN CNAB 600 layout: its code and description, the single bank code
 * "90001" with its name, country BR, a layout type covering both remittance and return, the PEFIN
 * movement type, and the default remittance file-name template.
 */
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab600PEFIN
{
    public class SerasaCob600LayoutPefin : ILayoutDeAdminCredito
    {
        public SerasaCob600LayoutPefin()
        {
            PropriedadeAdminCredito = new SerasaCobPropriedadeDaLicenca();
        }
        
        public string CodigoDoLayout => "90001_CNAB600_PEFIN";

        public string DescricaoDoLayout => "Serasa PEFIN CNAB600";

        /// <summary>
        /// Each read builds a new list, so a caller that changes it leaves the layout unchanged.
        /// </summary>
        public List<string> CodigosDeBanco => new() { "90001" };

        public List<string> Paises => new() {"BR"};

        public int TipoLayout => EnumTipoLayoutGenerico.LayoutAdminCreditoRemessaERetorno.To<int>();

        public int TipoMovimento => EnumTipoDeMovimentoGenerico.PEFIN.To<int>();

        public string ArquivoDeRemessaPadrao => "AC-PEFIN-{Date:yyyyMMdd}{SeqFile:N0}{SeqRem:N0}.REM";

        public IPropriedadeAdminCredito PropriedadeAdminCredito { get; }

        public Dictionary<string, string> Bancos => new() { { "90001", "Banco Serasa" } };
    }
}
