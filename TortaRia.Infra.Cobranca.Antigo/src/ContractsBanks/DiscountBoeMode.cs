/*
 * Defines the lookup table of discount modes for boletos, plus a set of predicates over its enum.
 * The constructor subscribes a handler that rebuilds the initial rows before values load: seven
 * entries, one per mode, from None to choosing the percentage when the boleto is generated. The
 * extension methods let callers branch on a mode without comparing enum values directly. They also
 * group modes by what extra configuration each one needs.
 */
using Nampula.DI;

using TortaRia.Infra.Cobranca.Antigo.Common;


namespace TortaRia.Infra.Cobranca.Antigo.ContractsBanks
{
    public class DiscountBoeMode : TableAdapterDomain<DiscountBoeModeEnum>
    {
        public DiscountBoeMode()
         : base(Definition.TableName)
        {
            this.OnBeforeLoadValues += new TableAdapterEventHandler(BoeDiscountMode_OnBeforeLoadValues);
        }

        void BoeDiscountMode_OnBeforeLoadValues(object Sender, TableAdapterEventArgs e)
        {
            this.InicialValues.Clear();
            // The list is rebuilt from scratch on each load, so the table holds exactly these
            // seven modes. A new enum member gets no row unless one is also added here.
            this.InicialValues = new System.Collections.Generic.List<TableAdapter>
            {
                new DiscountBoeMode{ID = DiscountBoeModeEnum.None, Description = "Não Definido"},
                new DiscountBoeMode(){ID = DiscountBoeModeEnum.Fixed, Description = "Percentual fixo para todos"},
                new DiscountBoeMode(){ID = DiscountBoeModeEnum.Partner, Description = "Do percentual do desconto atribuído no parceiro"},
                new DiscountBoeMode(){ID = DiscountBoeModeEnum.PayTerm, Description = "Do percentual do desconto atribuído na condição de pagamento"},
                new DiscountBoeMode(){ID = DiscountBoeModeEnum.DocumentField, Description = "De um campo do tipo percentual no cabeçalho do documento"},
                new DiscountBoeMode(){ID = DiscountBoeModeEnum.InstallField, Description = "De um campo do tipo percentual na parcela"},
                new DiscountBoeMode(){ID = DiscountBoeModeEnum.WhenCreate, Description = "Decidir o percentual do desconto na geração do boleto"}
            };
        }

        public struct Definition
        {
            public static readonly string TableName = DataBaseConstants.PrefixoDeTabela("DiscountBoeMode");
        }
    }

    public static class DiscountBoeExtetion
    {
        public static bool IsNone(this DiscountBoeModeEnum discountBoeMode)
        {
            return discountBoeMode == DiscountBoeModeEnum.None;
        }
        public static bool IsFixed(this DiscountBoeModeEnum discountBoeMode)
        {
            return discountBoeMode == DiscountBoeModeEnum.Fixed;
        }
        public static bool IsFromPartner(this DiscountBoeModeEnum discountBoeMode)
        {
            return discountBoeMode == DiscountBoeModeEnum.Partner;
        }
        public static bool IsPayTerm(this DiscountBoeModeEnum discountBoeMode)
        {
            return discountBoeMode == DiscountBoeModeEnum.PayTerm;
        }
        public static bool IsFromDocumentField(this DiscountBoeModeEnum discountBoeMode)
        {
            return discountBoeMode == DiscountBoeModeEnum.DocumentField;
        }
        public static bool IsFromInsatellmentField(this DiscountBoeModeEnum discountBoeMode)
        {
            return discountBoeMode == DiscountBoeModeEnum.InstallField;
        }
        /// <summary>
        /// True for the two modes that read the percentage from a field, DocumentField and
        /// InstallField, so a field name has to be configured. For example, Partner or Fixed
        /// returns false.
        /// </summary>
        public static bool HaveToFieldName(this DiscountBoeModeEnum discountBoeMode)
        {
            return IsFromDocumentField(discountBoeMode) || IsFromInsatellmentField(discountBoeMode);
        }
        /// <summary>
        /// Only Fixed needs a percentage stored with the configuration; every other mode, including
        /// None, returns false.
        /// </summary>
        public static bool HaveToPercent(this DiscountBoeModeEnum discountBoeMode)
        {
            return IsFixed(discountBoeMode);
        }
        /// <summary>
        /// True only for WhenCreate, where the percentage is chosen while the boleto is being
        /// generated.
        /// </summary>
        public static bool ByHand(this DiscountBoeModeEnum discountBoeMode)
        {
            return discountBoeMode == DiscountBoeModeEnum.WhenCreate;
        }
    }
}
