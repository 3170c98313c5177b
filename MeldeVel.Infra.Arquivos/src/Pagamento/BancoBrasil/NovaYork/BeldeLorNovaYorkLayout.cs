/*
 * Describes one payment layout to the rest of the program through constant identifying values and
 * three lookup tables keyed by two-digit return codes. ObterOcorrencias maps each code to its
 * message text, and ObterSituacaoDasOcorrencias maps the same codes to a status number, so a
 * caller reading a return code looks it up in both tables with the same key. Keys are zero-padded
 * strings, so code five must be looked up as "05" and not "5". The codes run from 01 to 27 and
 * from 31 to 33. No state is kept, and every member builds its result again on each access, so the
 * values cannot drift between calls.
 */
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using System.Collections.Generic;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.NovaYork
{
    /// <summary>
    /// Implements both ILayoutDePagamento and ILayoutBancario, so one instance answers to either
    /// interface with the same constant values.
    /// </summary>
    public class BeldeLorNovaYorkLayout : ILayoutDePagamento, ILayoutBancario
    {
        /// <summary>
        /// Constant code naming this layout. Its DTP199 suffix is the same name under which the
        /// return-message table below is documented.
        /// </summary>
        public string CodigoDoLayout => "NY_001_DTP199";
        public string DescricaoDoLayout => "BeldeLor Nova York";
        /// <summary>
        /// Expression-bodied, so each read builds a new list. A caller that adds to the returned
        /// list changes only its own copy, and the next read again holds just "001".
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "001" };
        /// <summary>
        /// Rebuilt on each read in the same way, with "BR" as its only entry.
        /// </summary>
        public List<string> Paises => new List<string> { "BR" };
        /// <summary>
        /// The LayoutRemessaERetorno enum value goes through the To extension, so the property
        /// exposes its int form instead of the enum itself.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutRemessaERetorno.To<int>();
        /// <summary>
        /// Fixed at false, so this layout always reports that Pix is not implemented.
        /// </summary>
        public bool PixImplementado => false;

        /// <summary>
        /// Builds a fresh dictionary on each call with the single purpose code "01". Adding another
        /// purpose means adding an entry here.
        /// </summary>
        public Dictionary<string, string> ObterFinalidades() =>
             new Dictionary<string, string>
             {
                 { "01", "Finalidade Padrão DTP199" }
             };

        /// <summary>
        /// DTP199 - Mensagens de retorno padronizado na documentação
        /// </summary>
        public Dictionary<string, string> ObterOcorrencias() =>
            new Dictionary<string, string>
            {
                { "01", "Payment Included                       " },
                { "02", "Wrong Date                             " },
                { "03", "Invalid Currency                       " },
                { "04", "Invalid Amount                         " },
                { "05", "Invalid Beneficiary Account            " },
                { "06", "Invalid Beneficiary Bank               " },
                { "07", "Invalid Beneficiary                    " },
                { "08", "Invalid TAG                            " },
                { "09", "Invalid TAG 21                         " },
                { "10", "Invalid TAG 59                         " },
                { "11", "Duplicated Payment                     " },
                { "12", "Invalid Payment                        " },
                { "13", "Invalid Reference Number               " },
                { "14", "Not Found Obligatory TAG               " },
                { "15", "Invalid Intermediary Bank              " },
                { "16", "Invalid Remittance Information         " },
                { "17", "Invalid Beneficiary Address            " },
                { "18", "Customer is not an Internet User       " },
                { "19", "Agreement not active                   " },
                { "20", "Duplicate File                         " },
                { "21", "Invalid Debit Account Status           " },
                { "22", "Decimal Data Error                     " },
                { "23", "Invalid Debit Account                  " },
                { "24", "FX Trans Terms Signed                  " },
                { "25", "FX Trans Cut-Off Time Exceeded         " },
                { "26", "FX Trans Amount Limit Exceeded         " },
                { "27", "Invalid Beneficiary Account Status     " },
                { "31", "Payment Included With Pending          " },
                { "32", "Invalid Canadian Routing Nr            " },
                { "33", "Invalid Canad. Swift Corresp           " },
            };

        /// <summary>
        /// Every key here should also be in ObterOcorrencias so each return code gets both a text
        /// and a status; codes 28 to 30 are absent from both, so lookups for them find nothing.
        /// "01" counts as settled, "31" as scheduled and all others as rejected. The texts
        /// are padded with trailing spaces, so a caller may need to trim them before display or
        /// comparison.
        /// </summary>
        public Dictionary<string, int> ObterSituacaoDasOcorrencias() =>
            new Dictionary<string, int>
            {
                { "01", SituacaoDaOcorrenciaEnum.Liquidado.To<int>() },
                { "02", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "03", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "04", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "05", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "06", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "07", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "08", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "09", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "10", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "11", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "12", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "13", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "14", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "15", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "16", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "17", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "18", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "19", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "20", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "21", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "22", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "23", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "24", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "25", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "26", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "27", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "31", SituacaoDaOcorrenciaEnum.Agendado.To<int>() },
                { "32", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                { "33", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
            };


    }
}
