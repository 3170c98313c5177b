/*
 * Bank code constants are kept as strings, so leading zeros such as "001" survive and comparisons
 * must use the padded form: "33" does not equal "033". Several names share one value, so a reverse
 * lookup from code to name cannot tell those names apart. The five-digit values lie between 10001
 * and 10008 or between 90000 and 90002, and no three-digit code can equal them.
 */
namespace MeldeVel.Infra.Arquivos.Bancos
{
    /// <summary>
    /// Tabela de Códigos dos Bancos do Brasil
    /// </summary>
    public static class CodigosDosBancos_Brasil
    {
        // Números do Brasil
        public const string BELDELOR = "001";
        public const string ITAU = "341";
        public const string UNIBANCO = "409";
        public const string BRADESCO = "237";
        public const string SANTANDER = "033";
        public const string BANRISUL = "041";
        public const string HSBC = "399";
        public const string HSBC_269 = "269";
        public const string SAFRA = "422";
        public const string BNP = "752";
        public const string CAIXA = "104";
        public const string SICOOB = "756";
        public const string BANESTES = "021";
        public const string BANCOABC = "246";
        public const string TRIBANCO = "634";
        public const string TODOSBANCOS999 = "999";
        public const string SICREDI = "748";
        public const string BANCOTOKIO = "456";
        public const string BANCOFIBRA = "224";
        public const string BANCOVOTORANTIM = "655";
        public const string BANCODAYCOVAL = "707";
        public const string BANCOUNIPRIMENORTEPARANA = "084";
        public const string CITIBANK = "745";
        public const string BANCOSERGIPE = "047";
        public const string BANCORENDIMENTO = "633";
        public const string BANCOINTER = "077";
        public const string BANCO_DA_AMAZONIA = "003";
        public const string SOFISA = "637";
        public const string C6BANK = "336";
        public const string BANCOMERCANTIL = "389";
        /// <summary>
        /// First of the five-digit values; none of them can collide with a three-digit code.
        /// </summary>
        public const string BANCOKOBOLD = "10001";
        public const string BANCOABNAMRO = "356";
        public const string BANCOUNICRED = "136";
        public const string BANCOGUANABARA = "612";
        public const string BANCOBNB = "004";
        public const string BANCOALFA = "025";
        public const string BANCOPAULISTA = "611";
        public const string BANCOINDUSVAL = "653";
        /// <summary>
        /// Same value "004" as an earlier constant in this table; a switch that lists both as case
        /// labels fails to compile, since they are equal constants.
        /// </summary>
        public const string BANCODONORDESTE = "004";
        public const string BANCOQISOCIEDADE = "329";
        public const string ORIGINAL = "212";
        public const string BANCOPINE = "643";
        public const string CHASEBANK = "10002";
        public const string BANCOINDUSTRIAL = "604";
        public const string BANCOBBM = "107";
        /// <summary>
        /// Repeats "752", which an earlier constant in this table already holds.
        /// </summary>
        public const string BANCO_BNP_PARIBAS = "752";
        public const string BANCO_BRB_BRASILIA = "070";
        public const string BANCO_BRL_TRUST_FDIC = "173";
        public const string BANCO_MONEY_PLUS = "274";
        public const string BANCOJPMORGAN = "376";
        public const string BANPARA = "037";
        public const string BANCOB2S = "218";
        public const string BANCOSTARKBANK = "665";
        public const string BANCOBTG = "208";
        public const string BANCOVIACRED = "085";
        public const string JUSTA = "10004";
        public const string BANCOARBI = "213";
        public const string VINDI = "10005";
        public const string BANCO_CCB_BRASIL = "320";
        public const string BANCOFITBANK = "450";
        public const string BANCOCORA = "403";
        /// <summary>
        /// Repeats "450", assigned two constants earlier.
        /// </summary>
        public const string FITBANK = "450";
        public const string CRESOL = "133";
        /// <summary>
        /// Repeats "047", which an earlier constant in this table already holds.
        /// </summary>
        public const string BANESE = "047";
        public const string OURIBANK = "712";
        /// <summary>
        /// Repeats "712" from the constant directly above.
        /// </summary>
        public const string OURINVEST = "712";
        /// <summary>
        /// Repeats "653", which an earlier constant in this table already holds.
        /// </summary>
        public const string VOITER = "653";
        public const string FROMTIS = "10006";
        public const string BANKOFAMERICA = "755";
        /// <summary>
        /// Starts the 900xx group, kept apart from the 100xx values.
        /// </summary>
        public const string ASSERTIVA = "90000";
        public const string SERASA = "90001";
        public const string SPCBRASIL = "90002";
        public const string BSFACTORING = "10007";
        public const string OUTROSRECEBIVEIS = "10008";
        public const string RIBEIRAOPRETO = "741";
        public const string MASTER = "243";
        public const string BPP = "301";
        /// <summary>
        /// Repeats "329", which an earlier constant in this table already holds.
        /// </summary>
        public const string QITECH = "329";
        public const string LUSO = "600";
        public const string BANCO_ASA = "594";
        public const string BANCOARTTA = "482";
        public const string MILEVEL = "552";
        public const string BANCOFINVEST = "512";
        public const string IDSERVICOSFIANCEIROS = "439";
        public const string ACESSO_SOLUCOES = "332";
        public const string BANCOFINAXIS = "094";
        public const string VORTX = "310";
    }
    /// <summary>
    /// Separate Peru table: a code has meaning only together with the table it came from, so a
    /// lookup must choose the country first.
    /// </summary>
    public static class CodigosDosBancos_Peru
    {
        // Peru
        public const string BANCO_CITIBANK_SOLES = "007";
        public const string BANCO_CITIBANK_DOLARES = "507";
    }
}
