using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130REC
{
    /// <summary>
    /// Describes the Serasa reciprocity (relationship) layout of 130 columns, whose records are the
    /// ones in Cnab130REC.Registros. No remittance class is written for it yet, so it can be
    /// configured on an agreement but a file can't be generated.
    /// </summary>
    public class SerasaCob130LayoutRec : ILayoutDeAdminCredito
    {
        public SerasaCob130LayoutRec()
        {
            PropriedadeAdminCredito = new SerasaCobPropriedadeDaLicenca();
        }

        /// <summary>
        /// This code identifies the layout. Changing it disconnects any configuration stored under
        /// the old value.
        /// </summary>
        public string CodigoDoLayout => "90001_CNAB130_Reciprocidade";
        public string DescricaoDoLayout => "Serasa Reciprocidade CNAB130";
        public List<string> CodigosDeBanco => new List<string> { "90001" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutAdminCreditoRemessaERetorno.To<int>();
        public int TipoMovimento => EnumTipoDeMovimentoGenerico.Reciprocidade.To<int>();
        public string ArquivoDeRemessaPadrao => "AC-Reciprocidade-{Date:yyyyMMdd}{SeqFile:N0}{SeqRem:N0}.REM";
        public IPropriedadeAdminCredito PropriedadeAdminCredito { get; }
        public Dictionary<string, string> Bancos => new Dictionary<string, string> { { "90001", "Banco Serasa" } };
    }
}
