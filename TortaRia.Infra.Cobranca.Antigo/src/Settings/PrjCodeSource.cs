/*
 * Builds a lookup table of PrjCodeSourceEnum values, each with a Portuguese description. The
 * constructor subscribes to OnBeforeLoadValues, and when the base raises it the handler fills
 * InicialValues with three seed rows.
 */
using Nampula.DI;

namespace TortaRia.Infra.Cobranca.Antigo.Settings
{
    public class PrjCodeSource : TableAdapterDomain<PrjCodeSourceEnum>
    {
        public PrjCodeSource() : base(Definition.TableName)
        {
            OnBeforeLoadValues += PrjCodeSource_OnBeforeLoadValues;
        }

        void PrjCodeSource_OnBeforeLoadValues(object Sender, TableAdapterEventArgs e)
        {
            this.InicialValues =
                 this.AssembleValues((Data) =>
                 {
                     Data.Add(new PrjCodeSource() { ID = PrjCodeSourceEnum.None, Description = "Não definido" });
                     Data.Add(new PrjCodeSource() { ID = PrjCodeSourceEnum.Contract, Description = "Através do Contrato" });
                     Data.Add(new PrjCodeSource() { ID = PrjCodeSourceEnum.Install, Description = "Através da Parcela" });
                 });
        }

        public struct Definition
        {
            /// <summary>
            /// The name comes from nameof through PrefixoDeTabela, so renaming the class also
            /// changes the table name.
            /// </summary>
            public static readonly string TableName = Common.DataBaseConstants.PrefixoDeTabela(nameof(PrjCodeSource));
        }
    }
}
