/*
 * Bank display names as string constants, with one static class per country; the Brazil class
 * holds nearly all of them and each other country class holds one or two. Because they are const,
 * the values are copied into calling assemblies at compile time, so a changed value reaches only
 * code rebuilt against it. The strings follow no single style: case, corporate suffixes and
 * trailing periods all vary, so code matching a name against one of these needs the exact text.
 * The same member name appears in several country classes, and only the class says which value is
 * meant.
 */
namespace MeldeVel.Infra.Arquivos.Bancos
{
    /// <summary>
    /// Contém os noems dos bancos por pais
    /// </summary>
    public static class NomeDosBancos_Brasil
    {
        /// <summary>
        /// A member of this name is also declared in the Chile and Colombia classes, each with its
        /// own value.
        /// </summary>
        public const string SANTANDER = "BANCO SANTANDER";

        public const string BELDELOR = "BELDELOR S.A";

        public const string BANRISUL = "BANCO BANRISUL";

        public const string ITAU = "BANCO ITAU SA";

        public const string BRADESCO = "BANCO BRADESCO S.A";

        /// <summary>
        /// This constant and the next one differ in case, wording and suffix, so the two values
        /// never compare equal, even with case-insensitive matching.
        /// </summary>
        public const string HSBC = "HSBC BANK BRASIL S.A";
        public const string HSBC_269 = "Banco HSBC S.A";

        public const string SAFRA = "BANCO SAFRA S/A";

        public const string BNP = "BANCO BNP PARIBAS";

        public const string CAIXA = "CAIXA ECONOMICA FEDERAL";

        public const string SICOOB = "SICOOB";

        public const string BANESTES = "BANESTES S.A";

        public const string BANCOABC = "BCO ABC BRASIL";

        public const string TRIBANCO = "TRIBANCO";

        /// <summary>
        /// The value names a group of banks rather than a single institution.
        /// </summary>
        public const string TODOSBANCOS999 = "FEBRABAN TODOS OS BANCOS";

        public const string SICREDI = "SICREDI";

        public const string BANCOTOKIO = "BANCO DE TOKYO-MITSUBISHI UFJ";

        public const string BANCOFIBRA = "BANCO FIBRA S.A";

        public const string BANCOVOTORANTIM = "BANCO VOTORANTIM S/A";

        public const string BANCODAYCOVAL = "BANCO DAYCOVAL";

        /// <summary>
        /// The value has an accented letter, so under UTF-8 its byte count exceeds its character
        /// count; several other values in this class also carry accents.
        /// </summary>
        public const string BANCOUNIPRIMENORTEPARANA = "UNIPRIME NORTE DO PARANÁ";

        public const string CITIBANK = "Banco Citibank S.A";

        public const string BANCOSERGIPE = "Banco do Estado de Sergipe S.A";

        public const string BANCORENDIMENTO = "Banco Rendimento S.A";

        public const string BANCOINTER = "Banco Intermedium S.A.";

        public const string BANCO_DA_AMAZONIA = "BANCO DA AMAZÔNIA";

        public const string SOFISA = "BANCO SOFISA SA";

        public const string C6BANK = "C6 BANK";

        public const string BANCOMERCANTIL = "Banco Mercantil do Brasil S.A";

        public const string BANCOKOBOLD = "KOBOLD GESTORA DE FUNDOS";

        public const string BANCOABNAMRO = "ABN AMRO Brasil";

        public const string BANCOUNICRED = "UNICRED";

        public const string BANCOGUANABARA = "GUANABARA";

        /// <summary>
        /// Another constant in this class holds an abbreviated spelling of this name, and the two
        /// strings are not equal.
        /// </summary>
        public const string BANCOBNB = "BANCO DO NORDESTE";

        public const string BANCOALFA = "BANCO ALFA S.A";

        public const string BANCOPAULISTA = "BANCO PAULISTA";

        public const string BANCOINDUSVAL = "BANCO INDUSVAL SA";

        public const string BANCODONORDESTE = "B. DO NORDESTE";

        /// <summary>
        /// A constant further down holds a spelled-out form of this short value, and the strings
        /// differ.
        /// </summary>
        public const string BANCOQISOCIEDADE = "QI SCD";

        public const string ORIGINAL = "BANCO ORIGINAL S.A.";

        public const string BANCOPINE = "BANCO PINE S.A";

        public const string CHASEBANK = "CHASE BANK";

        public const string BANCOINDUSTRIAL = "BCO INDUSTRIAL";

        public const string BANCOBBM = "BANCO SYVEREL S.A";

        /// <summary>
        /// A constant higher up holds a longer, upper-case form of this name, so name matching
        /// treats the two as distinct.
        /// </summary>
        public const string BANCO_BNP_PARIBAS = "BNP Paribas";

        public const string BANCO_BRB_BRASILIA = "BRB BANCO DE BRASILIA";

        public const string BANCO_BRL_TRUST_FDIC = "BRLTRUST";

        public const string BANCO_LANVARA_FDIC = "VERT";

        public const string BANCO_MONEY_PLUS = "BMP Money Plus";

        public const string BANCOJPMORGAN = "J.P. MORGAN S.A.";

        public const string BANPARA = "Banco do Estado do Pará S.A.";

        public const string BANCOB2S = "Banco BS2 S.A.";

        public const string BANCOSTARKBANK = "Stark Bank S.A.";

        public const string BANCOBTG = "Banco BTG Pactual S.A.";

        public const string BANCOVIACRED = "Banco Viacred";

        /// <summary>
        /// This value and the later payment-link value name collection channels rather than banks,
        /// so the list is not limited to banks.
        /// </summary>
        public const string JUSTA = "Link de Pagamento Justa";

        public const string BANCOARBI = "Banco Arbi S.A.";

        public const string VINDI = "Link de Pagamento Vindi";

        public const string BANCO_CCB_BRASIL = "BANCO CCB BRASIL S.A";

        /// <summary>
        /// Another constant below has a value that starts with the same word and adds a full
        /// corporate name; the two are distinct strings.
        /// </summary>
        public const string BANCOFITBANK = "FITBANK";

        public const string BANCOCORA = "CORA SOCIEDADE DE CRÉDITO DIRETO S.A.";

        public const string FITBANK = "FITBANK PAGAMENTOS ELETRÔNICOS SA";

        public const string CRESOL = "CRESOL CONFEDERAÇÃO";

        public const string BANESE = "BANESE";

        public const string OURINVEST = "Banco Ourinvest SA";

        public const string OURIBANK = "Banco Ouribank";

        public const string VOITER = "VOITER";

        public const string FROMTIS = "FROMTIS";

        public const string BANKOFAMERICA = "Bank of America";

        public const string ASSERTIVA = "Banco Assertiva";

        public const string SERASA = "Banco Serasa";

        public const string SPCBRASIL = "Banco SPC Brasil";

        public const string BSFACTORING = "BSFIDC";

        /// <summary>
        /// The value matches the Description text of TipoCobrancaEnum.OutrosRecebiveis character
        /// for character.
        /// </summary>
        public const string OUTROSRECEBIVEIS = "Outros Recebíveis";

        public const string RIBEIRAOPRETO = "Banco Ribeirao Preto";

        public const string MASTER = "Banco Master";

        public const string BPP = "Banco BPP Instituição de Pagamento";

        public const string QITECH = "QI Sociedade de Crédito Direto S.A";

        public const string LUSO = "Banco Luso Brasileiro S.A.";

        public const string BANCO_ASA = "ASA SOCIEDADE DE CRÉDITO DIRETO S.A.";

        public const string BANCOARTTA = "SBCACH CRED.DIR";

        public const string MILEVEL = "MILEVEL INSTITUIÇÃO DE PAGAMENTO S.A.";

        public const string BANCOFINVEST = "Banco FINVEST";

        public const string IDSERVICOSFIANCEIROS = "ID Serviços Financeiros";

        public const string ACESSO_SOLUCOES = "ACESSO SOLUÇÕES DE PAGAMENTO S.A.";

        public const string BANCOFINAXIS = "FINAXIS";

        public const string VORTX = "VORTX DTVM";
    }

    /// <summary>
    /// Contém os noems dos bancos por pais
    /// </summary>
    public static class NomeDosBancos_Argentina
    {
        /// <summary>
        /// The Chile class holds a value that differs from this one only by the final period.
        /// </summary>
        public const string BANCO_CITIBANK = "CITIBANK N.A.";
    }

    /// <summary>
    /// Contém os noems dos bancos por pais
    /// </summary>
    public static class NomeDosBancos_Holanda
    {
        /// <summary>
        /// Each European and US class uses this member name with a country word in the value, so
        /// the values stay distinct across classes.
        /// </summary>
        public const string CITIBANK = "CITIBANK Holanda";
    }

    /// <summary>
    /// Contém os noems dos bancos por pais
    /// </summary>
    public static class NomeDosBancos_Franca
    {
        public const string CITIBANK = "CITIBANK França";
    }

    /// <summary>
    /// Contém os noems dos bancos por pais
    /// </summary>
    public static class NomeDosBancos_Espanha
    {
        public const string CITIBANK = "CITIBANK Espanha";
    }

    /// <summary>
    /// Contém os noems dos bancos por pais
    /// </summary>
    public static class NomeDosBancos_ReinoUnido
    {
        public const string CITIBANK = "CITIBANK UK";
    }

    /// <summary>
    /// Contém os noems dos bancos por pais
    /// </summary>
    public static class NomeDosBancos_EstadosUnidos
    {
        public const string BANCO_JPMORGAN = "J.P.MORGAN AG";

        public const string CITIBANK = "CITIBANK US";
    }

    /// <summary>
    /// Contém os noems dos bancos por pais
    /// </summary>
    public static class NomeDosBancos_Mexico
    {
        public const string CITIBANAMEX = "BANAMEX";

        public const string SANTANDERMEXICO = "Banco Santander México";
    }

    /// <summary>
    /// Contém os noems dos bancos por pais
    /// </summary>
    public static class NomeDosBancos_Chile
    {
        public const string CITIBANK = "CITIBANK N.A";

        public const string SANTANDER = "Banco Santander Chile";
    }

    /// <summary>
    /// Contém os noems dos bancos por pais
    /// </summary>
    public static class NomeDosBancos_Peru
    {
        /// <summary>
        /// The two Peru entries differ only in a currency word at the end of the value.
        /// </summary>
        public const string BANCO_CITIBANK_SOLES = "CITIBANK SOLES";

        public const string BANCO_CITIBANK_DOLARES = "CITIBANK DOLARES";
    }

    /// <summary>
    /// Contém os noems dos bancos por pais
    /// </summary>
    public static class NomeDosBancos_Colombia
    {
        /// <summary>
        /// Unlike the same-named members of the European and US classes, this value has no country
        /// word.
        /// </summary>
        public const string CITIBANK = "CITIBANK";

        public const string SANTANDER = "Banco Santander de Negocios Colombia S.A.";
    }
}
