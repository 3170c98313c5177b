/*
 * Declares the Serasa CNAB130 reconciliation layout used by both the remittance writer and the
 * return reader: its code, description, bank code 90001, country, layout and movement types, and
 * the default remittance file name pattern. The license properties object is created once in the
 * constructor. Every other getter builds and returns a new value on each call.
 */
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130CON
{
    public class SerasaCob130LayoutConc : ILayoutDeAdminCredito, ILayoutBancario
    {
        public SerasaCob130LayoutConc()
        {
            // Assigned only here, because the property is get-only; it returns the same instance
            // for the life of the layout.
            PropriedadeAdminCredito = new SerasaCobPropriedadeDaLicenca();
        }

        public string CodigoDoLayout { get { return "90001_CNAB130_Conciliação"; } }
        public string DescricaoDoLayout { get { return "Serasa Conciliação CNAB130"; } }
        /// <summary>
        /// Each access creates a new list, so changes made by a caller are not seen by other
        /// callers.
        /// </summary>
        public List<string> CodigosDeBanco { get { return new List<string> { "90001" }; } }
        public List<string> Paises { get { return new List<string> { "BR" }; } }
        public int TipoLayout
        {
            get
            {
                return EnumTipoLayoutGenerico.LayoutAdminCreditoRemessaERetorno
                    .To<int>();
            }
        }

        public int TipoMovimento
        {
            get { return EnumTipoDeMovimentoGenerico.Conciliacao.To<int>(); }
        }

        public string ArquivoDeRemessaPadrao { get { return "AC-Conciliação-{Date:yyyyMMdd}{SeqFile:N0}{SeqRem:N0}.REM"; } }
        public IPropriedadeAdminCredito PropriedadeAdminCredito { get; }
        public Dictionary<string, string> Bancos
        {
            get
            {
                return new Dictionary<string, string> { { "90001", "Banco Serasa" } };
            }
        }
    }
}
