/*
 * Describes the prefixed project-code-source settings table as an enum-keyed domain adapter whose
 * three seed rows, for None, Contract and Install, are supplied just before values load.
 */
using Nampula.DI;
using System.Collections.Generic;
using MeldeVel.Infra.BancoDeDados.Cobranca.Antigo.Common;

namespace MeldeVel.Infra.BancoDeDados.Cobranca.Antigo.Settings {
    public class PrjCodeSource : TableAdapterDomain<PrjCodeSourceEnum> {

        public struct Definition {
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela( "PrjCodeSource" );
        }

        public PrjCodeSource() : base( Definition.TableName ) {
            // Every instance subscribes here, including the seed rows the handler creates.
            OnBeforeLoadValues += PrjCodeSource_OnBeforeLoadValues;
        }

        private void PrjCodeSource_OnBeforeLoadValues( object Sender, TableAdapterEventArgs e ) {
            // Assigns a fresh list on each event, replacing any earlier seed list.
            InicialValues = new List<TableAdapter>() {
                new PrjCodeSource(){ ID = PrjCodeSourceEnum.None,      Description = "Não definido" },
                new PrjCodeSource(){ ID = PrjCodeSourceEnum.Contract,  Description = "Através do Contrato" },
                new PrjCodeSource(){ ID = PrjCodeSourceEnum.Install, Description = "Através da Parcela" }
            };
        }

    }
}
