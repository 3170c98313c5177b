/*
 * Keeps a fixed table of bank records in memory and looks them up in two ways. Each record pairs
 * an eight-digit CodigoIspb with a short Codigo, a country and a display name. ObterPorIspb
 * matches CodigoIspb text exactly and returns null when nothing matches. ObterPor compares Codigo
 * values after stripping leading zeros and padding back to three digits, and when nothing matches
 * it returns a bare record carrying only the default CodigoIspb. Both lookups call
 * ObterBancosIspbs, which builds a new list of new objects on every call, so calls share no state
 * and the first matching record in insertion order wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Bancos
{
    /// <summary>
    /// A plain mutable record with public setters. Instances come either from the table in
    /// ObterBancosIspbs or from the fallback in ObterPor. Nothing checks the fields, so a record
    /// built elsewhere may hold any values, including nulls.
    /// </summary>
    public class BancoIspb
    {
        /// <summary>
        /// Eight zeros, used as CodigoIspb for both catch-all records at the top of the table and
        /// for the record ObterPor returns when no Codigo matches. ObterPorIspb compares exactly
        /// and takes the first hit, so ObterPorIspb("00000000") returns the Codigo "000" record,
        /// not the "999" record or a fallback.
        /// </summary>
        private const string IspbPadrao = "00000000";

        /// <summary>
        /// An eight-character, zero-padded digit string in every table record. ObterPorIspb
        /// compares it with ordinary string equality, so "208" does not find "00000208", and
        /// callers must supply all the leading zeros themselves.
        /// </summary>
        public string CodigoIspb { get; set; }
        /// <summary>
        /// Usually three digits with leading zeros, such as "070"; one table record holds just "0".
        /// ObterPor never compares it raw. It always runs it through TrimStart('0') and then
        /// PadLeft(3, '0'), so "70", "070" and "0070" all become "070". It is null only on the
        /// fallback record built in ObterPor.
        /// </summary>
        public string Codigo { get; set; }
        /// <summary>
        /// Set to "BR" on every table record. Neither lookup reads it, and the fallback record from
        /// ObterPor leaves it null.
        /// </summary>
        public string Pais { get; set; }
        /// <summary>
        /// The display name as written in the table. The literals end with a tab character before
        /// the closing quote, and the class hands them out unchanged. It is null on the fallback
        /// record from ObterPor.
        /// </summary>
        public string Nome { get; set; }       
                     
        /// <summary>
        /// Builds a fresh table and scans it in order for the first record whose CodigoIspb equals
        /// the argument exactly: case-sensitive, with no trimming or padding. It returns null when
        /// nothing matches. A null argument also returns null, because no table record has a null
        /// CodigoIspb. Unlike ObterPor it never returns a default record, so callers must check for
        /// null before reading fields.
        /// </summary>
        public static BancoIspb ObterPorIspb(string codigoIspb)
        {
            // FirstOrDefault stops at the first match in insertion order. That is why "00000000"
            // resolves to the Codigo "000" record and not the Codigo "999" record added right
            // after it. A trailing space, as in "00000208 ", gives no match and null.
            return ObterBancosIspbs().FirstOrDefault(x => x.CodigoIspb == codigoIspb);
        }

        /// <summary>
        /// Finds a record by its short Codigo, allowing missing or extra leading zeros, and never
        /// returns null. An unmatched code yields a new record whose only set field is CodigoIspb
        /// "00000000". A null argument throws NullReferenceException inside the predicate, because
        /// codigo.TrimStart runs against the first table record before any match can occur.
        /// </summary>
        public static BancoIspb ObterPor(string codigo)
        {
            // Both sides are normalized the same way: TrimStart('0') removes every leading zero,
            // then PadLeft(3, '0') restores zeros up to length three. For example, "7" gives
            // "007"; "0007" gives "7" and then "007"; "" and "000" both give "" and then "000".
            // PadLeft never shortens a string, so "1234" stays "1234" and matches no three-digit
            // Codigo. Spaces are not zeros: " 70" is already three characters and misses "070".
            // Because the expression sits inside the lambda, the argument is normalized again for
            // each record compared.
            var banco = ObterBancosIspbs().FirstOrDefault(x => x.Codigo.TrimStart('0').PadLeft(3, '0') == codigo.TrimStart('0').PadLeft(3, '0'));
            // Fallback when no record matches: a new instance with only the default CodigoIspb
            // set, leaving Codigo, Pais and Nome null. It is a different object from the Codigo
            // "000" table record, although both share the same CodigoIspb. Callers that read
            // Codigo or Nome from the result must allow for null. Inputs such as "abc" or "1041"
            // end here.
            return banco ?? new BancoIspb { CodigoIspb = IspbPadrao };
        }

        /// <summary>
        /// Rebuilds the whole table on every call: a new List and a new BancoIspb per entry, with
        /// nothing cached in a static field. Each ObterPorIspb or ObterPor call therefore allocates
        /// the full table and then scans it linearly. Callers get objects that no other call
        /// shares, so changing a returned record does not affect later lookups. Insertion order is
        /// the search order for both lookups, so moving an entry changes which record wins when two
        /// of them match.
        /// </summary>
        private static List<BancoIspb> ObterBancosIspbs()
        {
            // A local list returned to the caller and stored nowhere else. Adding a record means
            // adding a line to this method, and the new record becomes visible to both lookups at
            // once.
            var toReturn = new List<BancoIspb>();

            /* ============== INÍCIO ========================= */

            toReturn.Add(new BancoIspb { CodigoIspb = IspbPadrao, Pais = "BR", Codigo = "000", Nome = "Todos os Bancos" });
            // The second catch-all record, with the same CodigoIspb as the one above but Codigo
            // "999". ObterPorIspb("00000000") never reaches it, because the "000" record comes
            // first. ObterPor("999") and ObterPor("0999") do find it, since both normalize to
            // "999".
            toReturn.Add(new BancoIspb { CodigoIspb = IspbPadrao, Pais = "BR", Codigo = "999", Nome = "Todos os Bancos PIX" });
            // The first ordinary record. For ObterPor, "70" and "0070" both normalize to "070" and
            // match here. ObterPorIspb needs the full "00000208"; passing "208" returns null.
            toReturn.Add(new BancoIspb { CodigoIspb = "00000208", Pais = "BR", Codigo = "070", Nome = "BRB - BCO DE BRASILIA S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "00122327", Pais = "BR", Codigo = "539", Nome = "SANTINVEST S.A. - CFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "00204963", Pais = "BR", Codigo = "430", Nome = "CCR SEARA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "00250699", Pais = "BR", Codigo = "272", Nome = "AGK CC S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "00315557", Pais = "BR", Codigo = "136", Nome = "CONF NAC COOP CENTRAIS UNICRED	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "00329598", Pais = "BR", Codigo = "407", Nome = "SEFER INVESTIMENTOS DTVM LTDA	" });
            // ObterPor("104") matches directly, since "104" has no leading zero and is already
            // three characters long. "0104" also matches, because TrimStart gives "104" and
            // PadLeft leaves it unchanged.
            toReturn.Add(new BancoIspb { CodigoIspb = "00360305", Pais = "BR", Codigo = "104", Nome = "CAIXA ECONOMICA FEDERAL	" });
            // ObterPor("77") pads to "077" and returns this record. ObterPor("7") pads to "007"
            // instead, which is a different Codigo, so dropping a significant digit never lands
            // here.
            toReturn.Add(new BancoIspb { CodigoIspb = "00416968", Pais = "BR", Codigo = "077", Nome = "BANCO INTER	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "00460065", Pais = "BR", Codigo = "423", Nome = "COLUNA S.A. DTVM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "00517645", Pais = "BR", Codigo = "741", Nome = "BCO RIBEIRAO PRETO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "00556603", Pais = "BR", Codigo = "330", Nome = "BANCO BARI S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "00714671", Pais = "BR", Codigo = "534", Nome = "EWALLY IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "00795423", Pais = "BR", Codigo = "743", Nome = "BANCO SEMEAR	" });
            // TrimStart('0') touches only leading zeros, so "100" keeps its trailing zeros and
            // stays "100". ObterPor("0100") also ends at "100" and returns this record.
            toReturn.Add(new BancoIspb { CodigoIspb = "00806535", Pais = "BR", Codigo = "100", Nome = "PLANNER CV S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "00954288", Pais = "BR", Codigo = "541", Nome = "FDO GARANTIDOR CRÉDITOS	" });
            // ObterPor("96"), ObterPor("096") and ObterPor("00096") all normalize to "096" and
            // return this record.
            toReturn.Add(new BancoIspb { CodigoIspb = "00997185", Pais = "BR", Codigo = "096", Nome = "BCO B3 S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "01023570", Pais = "BR", Codigo = "747", Nome = "BCO RABOBANK INTL BRASIL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "01027058", Pais = "BR", Codigo = "362", Nome = "CIELO IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "01073966", Pais = "BR", Codigo = "322", Nome = "CCR DE ABELARDO LUZ	" });
            // ObterPor("0748") strips to "748", which is already three characters, so PadLeft adds
            // nothing and the lookup matches this record.
            toReturn.Add(new BancoIspb { CodigoIspb = "01181521", Pais = "BR", Codigo = "748", Nome = "BCO COOPERATIVO SICREDI S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "01235921", Pais = "BR", Codigo = "578", Nome = "SICRES	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "01330387", Pais = "BR", Codigo = "350", Nome = "COOP DE AGRICULTORES E AEROPORTUÁRIOS DO BRASIL	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "01522368", Pais = "BR", Codigo = "752", Nome = "BCO BNP PARIBAS BRASIL S A	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "01658426", Pais = "BR", Codigo = "379", Nome = "CECM COOPERFORTE	" });
            // This CodigoIspb starts with a zero. ObterPorIspb("1701201") returns null; only the
            // exact eight-character "01701201" finds this record.
            toReturn.Add(new BancoIspb { CodigoIspb = "01701201", Pais = "BR", Codigo = "399", Nome = "Kirton Bank	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "01852137", Pais = "BR", Codigo = "378", Nome = "BCO BRASILEIRO DE CRÉDITO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "01858774", Pais = "BR", Codigo = "413", Nome = "BCO BV S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "02038232", Pais = "BR", Codigo = "756", Nome = "BANCO SICOOB S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "02276653", Pais = "BR", Codigo = "360", Nome = "TRINUS CAPITAL DTVM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "02318507", Pais = "BR", Codigo = "757", Nome = "BCO KEB HANA DO BRASIL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "02332886", Pais = "BR", Codigo = "102", Nome = "XP INVESTIMENTOS CCTVM S/A	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "02398976", Pais = "BR", Codigo = "084", Nome = "SISPRIME DO BRASIL - COOP	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "02671743", Pais = "BR", Codigo = "591", Nome = "BANVOX DTVM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "02682287", Pais = "BR", Codigo = "555", Nome = "PAN CFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "02685483", Pais = "BR", Codigo = "180", Nome = "CM CAPITAL MARKETS CCTVM LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "02801938", Pais = "BR", Codigo = "066", Nome = "BCO MORGAN STANLEY S.A.	" });
            // ObterPor("15") pads to "015" and ObterPor("0015") strips to "15" and then pads to
            // "015", so both inputs return this record.
            toReturn.Add(new BancoIspb { CodigoIspb = "02819125", Pais = "BR", Codigo = "015", Nome = "UBS BRASIL CCTVM S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "02992317", Pais = "BR", Codigo = "143", Nome = "TREVISO CC S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "03012230", Pais = "BR", Codigo = "062", Nome = "HIPERCARD BM S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "03017677", Pais = "BR", Codigo = "074", Nome = "BCO. J.SAFRA S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "03046391", Pais = "BR", Codigo = "099", Nome = "UNIPRIME COOPCENTRAL LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "03215790", Pais = "BR", Codigo = "387", Nome = "BCO TOYOTA DO BRASIL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "03311443", Pais = "BR", Codigo = "326", Nome = "PARATI - CFI S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "03323840", Pais = "BR", Codigo = "025", Nome = "BCO ALFA S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "03532415", Pais = "BR", Codigo = "075", Nome = "BANCO ABN AMRO CLEARING S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "03609817", Pais = "BR", Codigo = "040", Nome = "BCO CARGILL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "03751794", Pais = "BR", Codigo = "307", Nome = "TERRA INVESTIMENTOS DTVM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "03844699", Pais = "BR", Codigo = "385", Nome = "CECM DOS TRAB.PORT. DA G.VITOR	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "03881423", Pais = "BR", Codigo = "425", Nome = "SOCINAL S.A. CFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "03973814", Pais = "BR", Codigo = "190", Nome = "SERVICOOP	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "04062902", Pais = "BR", Codigo = "296", Nome = "OZ CORRETORA DE CÂMBIO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "04184779", Pais = "BR", Codigo = "063", Nome = "BANCO BRADESCARD	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "04257795", Pais = "BR", Codigo = "191", Nome = "NOVA FUTURA CTVM LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "04307598", Pais = "BR", Codigo = "382", Nome = "FIDUCIA SCMEPP LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "04332281", Pais = "BR", Codigo = "064", Nome = "GOLDMAN SACHS DO BRASIL BM S.A	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "04632856", Pais = "BR", Codigo = "097", Nome = "CREDISIS - CENTRAL DE COOPERATIVAS DE CRÉDITO LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "04715685", Pais = "BR", Codigo = "016", Nome = "CCM DESP TRÂNS SC E RS	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "04814563", Pais = "BR", Codigo = "299", Nome = "BCO AFINZ S.A. - BM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "04831810", Pais = "BR", Codigo = "471", Nome = "CECM SERV PUBL PINHÃO	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "04849745", Pais = "BR", Codigo = "540", Nome = "HBI SCD	" });
            // ObterPor("12") returns this record. ObterPor("120") does not, because "120" keeps
            // its trailing zero and is compared as "120".
            toReturn.Add(new BancoIspb { CodigoIspb = "04866275", Pais = "BR", Codigo = "012", Nome = "BANCO INBURSA	" });
            // The smallest non-zero Codigo here. ObterPor("3"), ObterPor("03") and ObterPor("003")
            // all normalize to "003".
            toReturn.Add(new BancoIspb { CodigoIspb = "04902979", Pais = "BR", Codigo = "003", Nome = "BCO DA AMAZONIA S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "04913129", Pais = "BR", Codigo = "060", Nome = "CONFIDENCE CC S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "04913711", Pais = "BR", Codigo = "037", Nome = "BCO DO EST. DO PA S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "05351887", Pais = "BR", Codigo = "359", Nome = "ZEMA CFI S/A	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "05442029", Pais = "BR", Codigo = "159", Nome = "CASA CREDITO S.A. SCM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "05463212", Pais = "BR", Codigo = "085", Nome = "COOPCENTRAL AILOS	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "05491616", Pais = "BR", Codigo = "400", Nome = "COOP CREDITAG	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "05676026", Pais = "BR", Codigo = "429", Nome = "CREDIARE CFI S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "05684234", Pais = "BR", Codigo = "410", Nome = "PLANNER SOCIEDADE DE CRÉDITO DIRETO	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "05841967", Pais = "BR", Codigo = "328", Nome = "CECM FABRIC CALÇADOS SAPIRANGA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "06249129", Pais = "BR", Codigo = "548", Nome = "RPW S.A. SCFI	" });
            // ObterPor("36") pads to "036" and matches. ObterPor(" 36") does not: the leading
            // space stops TrimStart, the string is already three characters long, and the result
            // is the fallback record.
            toReturn.Add(new BancoIspb { CodigoIspb = "06271464", Pais = "BR", Codigo = "036", Nome = "BCO BBI S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "07138049", Pais = "BR", Codigo = "469", Nome = "PICPAY INVEST	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "07207996", Pais = "BR", Codigo = "394", Nome = "BCO BRADESCO FINANC. S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "07237373", Pais = "BR", Codigo = "004", Nome = "BCO DO NORDESTE DO BRASIL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "07253654", Pais = "BR", Codigo = "458", Nome = "HEDGE INVESTMENTS DTVM LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "07450604", Pais = "BR", Codigo = "320", Nome = "BCO CCB BRASIL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "07512441", Pais = "BR", Codigo = "189", Nome = "HS FINANCEIRA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "07652226", Pais = "BR", Codigo = "105", Nome = "LECCA CFI S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "07656500", Pais = "BR", Codigo = "076", Nome = "BCO KDB BRASIL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "07679404", Pais = "BR", Codigo = "082", Nome = "BANCO TOPÁZIO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "07693858", Pais = "BR", Codigo = "312", Nome = "HSCM SCMEPP LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "07799277", Pais = "BR", Codigo = "195", Nome = "VALOR S/A SCFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "07945233", Pais = "BR", Codigo = "093", Nome = "POLOCRED SCMEPP LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "08240446", Pais = "BR", Codigo = "391", Nome = "CCR DE IBIAM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "08253539", Pais = "BR", Codigo = "273", Nome = "CCR DE SÃO MIGUEL DO OESTE	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "08357240", Pais = "BR", Codigo = "368", Nome = "BCO CSF S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "08561701", Pais = "BR", Codigo = "290", Nome = "PAGSEGURO INTERNET IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "08609934", Pais = "BR", Codigo = "259", Nome = "MONEYCORP BCO DE CÂMBIO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "08673569", Pais = "BR", Codigo = "395", Nome = "F D GOLD DTVM LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "09089356", Pais = "BR", Codigo = "364", Nome = "EFÍ S.A. - IP	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "09105360", Pais = "BR", Codigo = "157", Nome = "ICAP DO BRASIL CTVM LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "09210106", Pais = "BR", Codigo = "183", Nome = "SOCRED SA - SCMEPP	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "09274232", Pais = "BR", Codigo = "014", Nome = "STATE STREET BR S.A. BCO COMERCIAL	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "09313766", Pais = "BR", Codigo = "130", Nome = "CARUANA SCFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "09464032", Pais = "BR", Codigo = "358", Nome = "MIDWAY S.A. - SCFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "09512542", Pais = "BR", Codigo = "127", Nome = "CODEPE CVC S.A.	" });
            // ObterPor("79") returns this record. The match depends only on Codigo, so
            // ObterPorIspb has to be given "09516419" in full to reach the same entry.
            toReturn.Add(new BancoIspb { CodigoIspb = "09516419", Pais = "BR", Codigo = "079", Nome = "PICPAY BANK - BANCO MÚLTIPLO S.A	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "09526594", Pais = "BR", Codigo = "141", Nome = "MASTER BI S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "09554480", Pais = "BR", Codigo = "340", Nome = "SUPERDIGITAL I.P. S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "10264663", Pais = "BR", Codigo = "081", Nome = "BANCOSEGURO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "10371492", Pais = "BR", Codigo = "475", Nome = "BCO YAMAHA MOTOR S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "10398952", Pais = "BR", Codigo = "133", Nome = "CRESOL CONFEDERAÇÃO	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "10573521", Pais = "BR", Codigo = "323", Nome = "MERCADO PAGO IP LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "10663610", Pais = "BR", Codigo = "577", Nome = "AF DESENVOLVE SP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "10664513", Pais = "BR", Codigo = "121", Nome = "BCO AGIBANK S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "10690848", Pais = "BR", Codigo = "083", Nome = "BCO DA CHINA BRASIL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "10853017", Pais = "BR", Codigo = "138", Nome = "GET MONEY CC LTDA	" });
            // ObterPor("024") and ObterPor("24") both give "024". ObterPor("0024") strips two
            // zeros to "24" and is padded back to "024".
            toReturn.Add(new BancoIspb { CodigoIspb = "10866788", Pais = "BR", Codigo = "024", Nome = "BCO BANDEPE S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "11165756", Pais = "BR", Codigo = "384", Nome = "GLOBAL SCM LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "11285104", Pais = "BR", Codigo = "426", Nome = "NEON FINANCEIRA - CFI S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "11351086", Pais = "BR", Codigo = "576", Nome = "MERCADO BITCOIN IP LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "11414839", Pais = "BR", Codigo = "664", Nome = "EAGLE IP LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "11476673", Pais = "BR", Codigo = "088", Nome = "BANCO RANDON S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "11495073", Pais = "BR", Codigo = "319", Nome = "OM DTVM LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "11581339", Pais = "BR", Codigo = "274", Nome = "BMP SCMEPP LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "11703662", Pais = "BR", Codigo = "095", Nome = "TRAVELEX BANCO DE CÂMBIO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "11758741", Pais = "BR", Codigo = "094", Nome = "BANCO FINAXIS	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "11760553", Pais = "BR", Codigo = "478", Nome = "GAZINCRED S.A. SCFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "11970623", Pais = "BR", Codigo = "276", Nome = "BCO SENFF S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "12392983", Pais = "BR", Codigo = "447", Nome = "MIRAE ASSET (BRASIL) CCTVM LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "12473687", Pais = "BR", Codigo = "569", Nome = "CONTA PRONTA IP	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "13009717", Pais = "BR", Codigo = "047", Nome = "BCO DO EST. DE SE S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "13059145", Pais = "BR", Codigo = "144", Nome = "EBURY BCO DE CÂMBIO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "13140088", Pais = "BR", Codigo = "332", Nome = "ACESSO SOLUÇÕES DE PAGAMENTO S.A. - INSTITUIÇÃO DE PAGAMENTO	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "13203354", Pais = "BR", Codigo = "450", Nome = "FITBANK IP	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "13220493", Pais = "BR", Codigo = "126", Nome = "BR PARTNERS BI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "13293225", Pais = "BR", Codigo = "325", Nome = "ÓRAMA DTVM S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "13370835", Pais = "BR", Codigo = "301", Nome = "DOCK IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "13486793", Pais = "BR", Codigo = "173", Nome = "BRL TRUST DTVM SA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "13673855", Pais = "BR", Codigo = "331", Nome = "OSLO CAPITAL DTVM SA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "13720915", Pais = "BR", Codigo = "119", Nome = "BCO WESTERN UNION	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "13884775", Pais = "BR", Codigo = "396", Nome = "HUB IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "13935893", Pais = "BR", Codigo = "509", Nome = "CELCOIN IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "14388334", Pais = "BR", Codigo = "254", Nome = "PARANA BCO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "14511781", Pais = "BR", Codigo = "268", Nome = "BARI CIA HIPOTECÁRIA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "15111975", Pais = "BR", Codigo = "401", Nome = "IUGU IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "15114366", Pais = "BR", Codigo = "107", Nome = "BCO BOCOM SYVEREL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "15124464", Pais = "BR", Codigo = "334", Nome = "BANCO BESA S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "15173776", Pais = "BR", Codigo = "412", Nome = "SOCIAL BANK S/A	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "15357060", Pais = "BR", Codigo = "124", Nome = "BCO WOORI BANK DO BRASIL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "15489568", Pais = "BR", Codigo = "549", Nome = "INTRA DTVM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "15581638", Pais = "BR", Codigo = "149", Nome = "FACTA S.A. CFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "16501555", Pais = "BR", Codigo = "197", Nome = "STONE IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "16695922", Pais = "BR", Codigo = "439", Nome = "ID CTVM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "16944141", Pais = "BR", Codigo = "142", Nome = "BROKER BRASIL CC LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "17079937", Pais = "BR", Codigo = "529", Nome = "PINBANK IP	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "17184037", Pais = "BR", Codigo = "389", Nome = "BCO MERCANTIL DO BRASIL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "17351180", Pais = "BR", Codigo = "634", Nome = "BCO TRIANGULO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "17352220", Pais = "BR", Codigo = "545", Nome = "SENSO CCVM S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "17453575", Pais = "BR", Codigo = "132", Nome = "ICBC DO BRASIL BM S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "17772370", Pais = "BR", Codigo = "298", Nome = "VIPS CC LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "17826860", Pais = "BR", Codigo = "377", Nome = "BMS SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "18188384", Pais = "BR", Codigo = "321", Nome = "CREFAZ SCMEPP SA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "18189547", Pais = "BR", Codigo = "542", Nome = "CLOUDWALK IP LTDA	" });
            // A CodigoIspb with no leading zero. ObterPorIspb("18236120") matches as given, and
            // ObterPor("260") finds the same record by Codigo.
            toReturn.Add(new BancoIspb { CodigoIspb = "18236120", Pais = "BR", Codigo = "260", Nome = "NU PAGAMENTOS - IP	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "18394228", Pais = "BR", Codigo = "470", Nome = "CDC SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "18520834", Pais = "BR", Codigo = "129", Nome = "UBS BRASIL BI S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "18684408", Pais = "BR", Codigo = "562", Nome = "AZIMUT BRASIL DTVM LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "19307785", Pais = "BR", Codigo = "128", Nome = "BRAZA BANK S.A. BCO DE CÂMBIO	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "19324634", Pais = "BR", Codigo = "416", Nome = "LAMARA SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "19468242", Pais = "BR", Codigo = "595", Nome = "ZOOP MEIOS DE PAGAMENTO	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "19540550", Pais = "BR", Codigo = "461", Nome = "ASAAS IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "20155248", Pais = "BR", Codigo = "194", Nome = "UNIDA DTVM LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "20251847", Pais = "BR", Codigo = "538", Nome = "SUDACRED SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "20308187", Pais = "BR", Codigo = "588", Nome = "PROVER PROMOCAO DE VENDAS IP LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "20757199", Pais = "BR", Codigo = "561", Nome = "PAY4FUN IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "20855875", Pais = "BR", Codigo = "536", Nome = "NEON PAGAMENTOS S.A. IP	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "21018182", Pais = "BR", Codigo = "383", Nome = "EBANX IP LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "21332862", Pais = "BR", Codigo = "324", Nome = "CARTOS SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "21995256", Pais = "BR", Codigo = "560", Nome = "MAG IP LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "22575466", Pais = "BR", Codigo = "533", Nome = "SRM BANK	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "22610500", Pais = "BR", Codigo = "310", Nome = "VORTX DTVM LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "22896431", Pais = "BR", Codigo = "380", Nome = "PICPAY	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "23114447", Pais = "BR", Codigo = "566", Nome = "FLAGSHIP IP LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "23862762", Pais = "BR", Codigo = "280", Nome = "WILL FINANCEIRA S.A.CFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "24074692", Pais = "BR", Codigo = "146", Nome = "GUITTA CC LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "24537861", Pais = "BR", Codigo = "343", Nome = "FFA SCMEPP LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "25104230", Pais = "BR", Codigo = "651", Nome = "PAGARE IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "27084098", Pais = "BR", Codigo = "593", Nome = "TRANSFEERA IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "27098060", Pais = "BR", Codigo = "335", Nome = "BANCO DIGIO	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "27214112", Pais = "BR", Codigo = "349", Nome = "AL5 S.A. CFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "27302181", Pais = "BR", Codigo = "427", Nome = "CRED-UFES	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "27351731", Pais = "BR", Codigo = "374", Nome = "REALIZE CFI S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "27652684", Pais = "BR", Codigo = "278", Nome = "GENIAL INVESTIMENTOS CVM S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "27842177", Pais = "BR", Codigo = "271", Nome = "IB CCTVM S.A.	" });
            // ObterPor("21") pads to "021". ObterPor("210") stays "210" and does not match this
            // record.
            toReturn.Add(new BancoIspb { CodigoIspb = "28127603", Pais = "BR", Codigo = "021", Nome = "BCO BANESTES S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "28195667", Pais = "BR", Codigo = "246", Nome = "BCO ABC BRASIL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "28650236", Pais = "BR", Codigo = "292", Nome = "GALAPAGOS DTVM S.A.	" });
            // The only Codigo shorter than three characters. ObterPor normalizes it as "0", then
            // "", then "000", which is the same key as the Codigo "000" record added first. So
            // ObterPor("0") and ObterPor("000") return that earlier record, and this record is
            // returned by ObterPorIspb("28719664").
            toReturn.Add(new BancoIspb { CodigoIspb = "28719664", Pais = "BR", Codigo = "0", Nome = "Balcão B3	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "28811341", Pais = "BR", Codigo = "554", Nome = "STONEX BANCO DE CÂMBIO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "29030467", Pais = "BR", Codigo = "751", Nome = "Scotiabank Brasil	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "29162769", Pais = "BR", Codigo = "352", Nome = "TORO CTVM S.A.	" });
            // ObterPor("208") returns this record by Codigo. ObterPorIspb("208") returns null,
            // because no CodigoIspb equals "208"; the record with CodigoIspb "00000208" needs all
            // eight characters.
            toReturn.Add(new BancoIspb { CodigoIspb = "30306294", Pais = "BR", Codigo = "208", Nome = "BANCO BTG PACTUAL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "30680829", Pais = "BR", Codigo = "386", Nome = "NU FINANCEIRA S.A. CFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "30723886", Pais = "BR", Codigo = "746", Nome = "BCO MODAL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "30944783", Pais = "BR", Codigo = "557", Nome = "PAGPRIME IP	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "30980539", Pais = "BR", Codigo = "546", Nome = "U4C INSTITUIÇÃO DE PAGAMENTO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "31597552", Pais = "BR", Codigo = "241", Nome = "BCO CLASSICO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "31749596", Pais = "BR", Codigo = "398", Nome = "IDEAL CTVM S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "31872495", Pais = "BR", Codigo = "336", Nome = "BCO C6 S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "31880826", Pais = "BR", Codigo = "612", Nome = "BCO GUANABARA S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "31895683", Pais = "BR", Codigo = "604", Nome = "BCO INDUSTRIAL DO BRASIL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "32062580", Pais = "BR", Codigo = "505", Nome = "BCO CREDIT SUISSE S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "32074986", Pais = "BR", Codigo = "550", Nome = "BEETELLER	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "32192325", Pais = "BR", Codigo = "552", Nome = "MILEVEL IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "32402502", Pais = "BR", Codigo = "329", Nome = "QI SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "32648370", Pais = "BR", Codigo = "196", Nome = "FAIR CC S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "32997490", Pais = "BR", Codigo = "342", Nome = "CREDITAS SCD	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33040601", Pais = "BR", Codigo = "567", Nome = "MERCANTIL FINANCEIRA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33042151", Pais = "BR", Codigo = "300", Nome = "BCO LA NACION ARGENTINA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33042953", Pais = "BR", Codigo = "477", Nome = "CITIBANK N.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33132044", Pais = "BR", Codigo = "266", Nome = "BCO CEDULA S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33147315", Pais = "BR", Codigo = "122", Nome = "BCO BRADESCO BERJ S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33172537", Pais = "BR", Codigo = "376", Nome = "BCO J.P. MORGAN S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33264668", Pais = "BR", Codigo = "348", Nome = "BCO XP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33466988", Pais = "BR", Codigo = "473", Nome = "BCO CAIXA GERAL BRASIL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33479023", Pais = "BR", Codigo = "745", Nome = "BCO CITIBANK S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33603457", Pais = "BR", Codigo = "120", Nome = "BCO RODOBENS S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33644196", Pais = "BR", Codigo = "265", Nome = "BCO FATOR S.A.	" });
            // ObterPor("7") pads to "007" and matches here, while ObterPor("70") pads to "070" and
            // matches a different record. Leading zeros are interchangeable, but digit count after
            // trimming is not.
            toReturn.Add(new BancoIspb { CodigoIspb = "33657248", Pais = "BR", Codigo = "007", Nome = "BNDES	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33667205", Pais = "BR", Codigo = "583", Nome = "CCC POUP INV DO CENTRO NORTE DO BRASIL	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33737818", Pais = "BR", Codigo = "582", Nome = "CCC POUP INV DE MS, GO, DF E TO	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33775974", Pais = "BR", Codigo = "188", Nome = "ATIVA S.A. INVESTIMENTOS CCTVM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33862244", Pais = "BR", Codigo = "134", Nome = "BGC LIQUIDEZ DTVM LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33884941", Pais = "BR", Codigo = "719", Nome = "BANCO MASTER MÚLTIPLO	" });
            // ObterPor("29") and ObterPor("0029") both become "029" and return this record.
            toReturn.Add(new BancoIspb { CodigoIspb = "33885724", Pais = "BR", Codigo = "029", Nome = "BANCO ITAÚ CONSIGNADO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33886862", Pais = "BR", Codigo = "467", Nome = "MASTER S/A CCTVM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "33923798", Pais = "BR", Codigo = "243", Nome = "BANCO MASTER	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "34088029", Pais = "BR", Codigo = "397", Nome = "LISTO SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "34111187", Pais = "BR", Codigo = "078", Nome = "HAITONG BI DO BRASIL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "34265629", Pais = "BR", Codigo = "525", Nome = "INTERCAM CC LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "34335592", Pais = "BR", Codigo = "355", Nome = "ÓTIMO SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "34337707", Pais = "BR", Codigo = "531", Nome = "BMP SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "34747388", Pais = "BR", Codigo = "597", Nome = "ISSUER IP LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "34829992", Pais = "BR", Codigo = "528", Nome = "REAG TRUST DTVM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "35210410", Pais = "BR", Codigo = "659", Nome = "ONEKEY PAYMENTS IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "35551187", Pais = "BR", Codigo = "445", Nome = "PLANTAE CFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "35810871", Pais = "BR", Codigo = "586", Nome = "Z1 IP LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "35977097", Pais = "BR", Codigo = "373", Nome = "UP.P SEP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "36113876", Pais = "BR", Codigo = "111", Nome = "OLIVEIRA TRUST DTVM S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "36266751", Pais = "BR", Codigo = "512", Nome = "FINVEST DTVM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "36321990", Pais = "BR", Codigo = "599", Nome = "AGORACRED S/A SCFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "36583700", Pais = "BR", Codigo = "516", Nome = "QISTA S.A. CFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "36586946", Pais = "BR", Codigo = "408", Nome = "BONUSPAGO SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "36864992", Pais = "BR", Codigo = "484", Nome = "MAF DTVM SA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "36947229", Pais = "BR", Codigo = "402", Nome = "COBUCCIO S.A. SCFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "37229413", Pais = "BR", Codigo = "507", Nome = "SCFI EFÍ S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "37241230", Pais = "BR", Codigo = "404", Nome = "SUMUP SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "37414009", Pais = "BR", Codigo = "418", Nome = "ZIPDIN SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "37470405", Pais = "BR", Codigo = "615", Nome = "SMART SOLUTIONS GROUP IP LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "37526080", Pais = "BR", Codigo = "414", Nome = "LEND SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "37555231", Pais = "BR", Codigo = "449", Nome = "DM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "37678915", Pais = "BR", Codigo = "587", Nome = "FIDD DTVM LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "37679449", Pais = "BR", Codigo = "518", Nome = "MERCADO CRÉDITO SCFI S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "37715993", Pais = "BR", Codigo = "406", Nome = "ACCREDITO SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "37880206", Pais = "BR", Codigo = "403", Nome = "CORA SCFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "38129006", Pais = "BR", Codigo = "419", Nome = "NUMBRS SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "38224857", Pais = "BR", Codigo = "435", Nome = "DELCRED SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "38429045", Pais = "BR", Codigo = "455", Nome = "FÊNIX DTVM LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "38593706", Pais = "BR", Codigo = "544", Nome = "MULTICRED SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "39343350", Pais = "BR", Codigo = "421", Nome = "CC LAR CREDI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "39416705", Pais = "BR", Codigo = "443", Nome = "CREDIHOME SCD	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "39519944", Pais = "BR", Codigo = "535", Nome = "OPEA SCD	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "39587424", Pais = "BR", Codigo = "457", Nome = "UY3 SCD S/A	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "39664698", Pais = "BR", Codigo = "428", Nome = "CREDSYSTEM SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "39669186", Pais = "BR", Codigo = "448", Nome = "HEMERA DTVM LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "39676772", Pais = "BR", Codigo = "452", Nome = "CREDIFIT SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "39738065", Pais = "BR", Codigo = "510", Nome = "FFCRED SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "39908427", Pais = "BR", Codigo = "462", Nome = "STARK SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "40083667", Pais = "BR", Codigo = "465", Nome = "CAPITAL CONSIG SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "40112555", Pais = "BR", Codigo = "636", Nome = "GIRO - SCD S/A	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "40276692", Pais = "BR", Codigo = "563", Nome = "PROTEGE PAY CASH IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "40303299", Pais = "BR", Codigo = "306", Nome = "PORTOPAR DTVM LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "40333582", Pais = "BR", Codigo = "556", Nome = "SAYGO CÂMBIO	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "40353377", Pais = "BR", Codigo = "305", Nome = "FOURTRADE COR. DE CAMBIO LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "40434681", Pais = "BR", Codigo = "463", Nome = "AZUMI DTVM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "40473435", Pais = "BR", Codigo = "590", Nome = "REPASSES FINANCEIROS E SOLUCOES TECNOLOGICAS IP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "40475846", Pais = "BR", Codigo = "451", Nome = "J17 - SCD S/A	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "40654622", Pais = "BR", Codigo = "444", Nome = "TRINUS SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "40768766", Pais = "BR", Codigo = "519", Nome = "LIONS TRUST DTVM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "41592532", Pais = "BR", Codigo = "454", Nome = "MÉRITO DTVM LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "42047025", Pais = "BR", Codigo = "460", Nome = "UNAVANTI SCD S/A	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "42066258", Pais = "BR", Codigo = "506", Nome = "RJI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "42259084", Pais = "BR", Codigo = "482", Nome = "SBCASH SCD	" });
            // ObterPor("17") pads to "017". A caller that passes "17" with a trailing space gets
            // "17 ", which is three characters long, is not padded, and falls back.
            toReturn.Add(new BancoIspb { CodigoIspb = "42272526", Pais = "BR", Codigo = "017", Nome = "BNY MELLON BCO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "43180355", Pais = "BR", Codigo = "174", Nome = "PEFISA S.A. - C.F.I.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "43599047", Pais = "BR", Codigo = "481", Nome = "SUPERLÓGICA SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "44019481", Pais = "BR", Codigo = "521", Nome = "PEAK SEP S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "44077014", Pais = "BR", Codigo = "433", Nome = "BR-CAPITAL DTVM S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "44189447", Pais = "BR", Codigo = "495", Nome = "BCO LA PROVINCIA B AIRES BCE	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "44292580", Pais = "BR", Codigo = "523", Nome = "HR DIGITAL SCD	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "44478623", Pais = "BR", Codigo = "527", Nome = "ATICCA SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "44683140", Pais = "BR", Codigo = "511", Nome = "MAGNUM SCD	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "44705774", Pais = "BR", Codigo = "520", Nome = "SOMAPAY SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "44728700", Pais = "BR", Codigo = "513", Nome = "ATF SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "45246410", Pais = "BR", Codigo = "125", Nome = "BANCO GENIAL	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "45331622", Pais = "BR", Codigo = "547", Nome = "BNK DIGITAL SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "45548763", Pais = "BR", Codigo = "592", Nome = "MAPS IP LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "45745537", Pais = "BR", Codigo = "532", Nome = "EAGLE SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "45756448", Pais = "BR", Codigo = "537", Nome = "MICROCASH SCMEPP LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "45854066", Pais = "BR", Codigo = "524", Nome = "WNT CAPITAL DTVM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "46026562", Pais = "BR", Codigo = "526", Nome = "MONETARIE SCD	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "46518205", Pais = "BR", Codigo = "488", Nome = "JPMORGAN CHASE BANK	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "46955383", Pais = "BR", Codigo = "558", Nome = "QI DTVM LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "47593544", Pais = "BR", Codigo = "522", Nome = "RED SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "47873449", Pais = "BR", Codigo = "530", Nome = "SER FINANCE SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "48584954", Pais = "BR", Codigo = "575", Nome = "DGBK CREDIT S.A. - SOCIEDADE DE CRÉDITO DIRETO.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "48703388", Pais = "BR", Codigo = "594", Nome = "ASA SOCIEDADE DE CRÉDITO DIRETO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "48707451", Pais = "BR", Codigo = "553", Nome = "PERCAPITAL SCD S.A.	" });
            // ObterPor("65") pads to "065" and returns this record. ObterPor("650") stays "650"
            // and does not match.
            toReturn.Add(new BancoIspb { CodigoIspb = "48795256", Pais = "BR", Codigo = "065", Nome = "BCO ANDBANK S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "48967968", Pais = "BR", Codigo = "551", Nome = "VERT DTVM LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "49288113", Pais = "BR", Codigo = "559", Nome = "KANASTRA SCD	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "49555647", Pais = "BR", Codigo = "579", Nome = "QUADRA SCD	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "49931906", Pais = "BR", Codigo = "619", Nome = "TRIO IP LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "49933388", Pais = "BR", Codigo = "568", Nome = "BRCONDOS SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "50579044", Pais = "BR", Codigo = "145", Nome = "LEVYCAM CCV LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "50585090", Pais = "BR", Codigo = "250", Nome = "BANCO BMG CONSIGNADO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "50946592", Pais = "BR", Codigo = "585", Nome = "SETHI SCD SA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "51212088", Pais = "BR", Codigo = "589", Nome = "G5 SCD SA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "51342763", Pais = "BR", Codigo = "620", Nome = "REVOLUT SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "51414521", Pais = "BR", Codigo = "572", Nome = "ALL IN CRED SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "52440987", Pais = "BR", Codigo = "614", Nome = "NITRO SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "52586293", Pais = "BR", Codigo = "632", Nome = "Z-ON SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "53518684", Pais = "BR", Codigo = "269", Nome = "BCO HSBC S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "54403563", Pais = "BR", Codigo = "213", Nome = "BCO ARBI S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "54647259", Pais = "BR", Codigo = "644", Nome = "321 SCD S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "55230916", Pais = "BR", Codigo = "139", Nome = "INTESA SANPAOLO BRASIL S.A. BM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "55428859", Pais = "BR", Codigo = "661", Nome = "FREEX CC S.A.	" });
            // ObterPor("18") pads to "018" and matches here. ObterPorIspb needs "57839805"
            // exactly.
            toReturn.Add(new BancoIspb { CodigoIspb = "57839805", Pais = "BR", Codigo = "018", Nome = "BCO ALNOVO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "58160789", Pais = "BR", Codigo = "422", Nome = "BCO SAFRA S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "58497702", Pais = "BR", Codigo = "630", Nome = "BCO LETSBANK S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "58616418", Pais = "BR", Codigo = "224", Nome = "BCO FIBRA S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "59109165", Pais = "BR", Codigo = "393", Nome = "BCO VOLKSWAGEN S.A	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "59118133", Pais = "BR", Codigo = "600", Nome = "BCO LUSO BRASILEIRO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "59274605", Pais = "BR", Codigo = "390", Nome = "BCO GM S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "59285411", Pais = "BR", Codigo = "623", Nome = "BANCO PAN	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "59588111", Pais = "BR", Codigo = "655", Nome = "BCO VOTORANTIM S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "60394079", Pais = "BR", Codigo = "479", Nome = "BCO ITAUBANK S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "60498557", Pais = "BR", Codigo = "456", Nome = "BCO MUFG BRASIL S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "60518222", Pais = "BR", Codigo = "464", Nome = "BCO SUMITOMO MITSUI BRASIL S.A.	" });
            // ObterPor("341") and ObterPor("0341") both normalize to "341". ObterPor("3410") keeps
            // four characters, matches nothing, and returns the fallback record with CodigoIspb
            // "00000000".
            toReturn.Add(new BancoIspb { CodigoIspb = "60701190", Pais = "BR", Codigo = "341", Nome = "ITAÚ UNIBANCO S.A.	" });
            // ObterPor("237") matches directly. Calling it twice returns two distinct objects,
            // because ObterBancosIspbs builds new instances on each call.
            toReturn.Add(new BancoIspb { CodigoIspb = "60746948", Pais = "BR", Codigo = "237", Nome = "BCO BRADESCO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "60814191", Pais = "BR", Codigo = "381", Nome = "BCO MERCEDES-BENZ S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "60850229", Pais = "BR", Codigo = "613", Nome = "OMNI BANCO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "60889128", Pais = "BR", Codigo = "637", Nome = "BCO SOFISA S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "61024352", Pais = "BR", Codigo = "653", Nome = "BANCO VOITER	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "61033106", Pais = "BR", Codigo = "069", Nome = "BCO CREFISA S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "61088183", Pais = "BR", Codigo = "370", Nome = "BCO MIZUHO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "61182408", Pais = "BR", Codigo = "249", Nome = "BANCO INVESTCRED UNIBANCO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "61186680", Pais = "BR", Codigo = "318", Nome = "BCO BMG S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "61348538", Pais = "BR", Codigo = "626", Nome = "BCO C6 CONSIG	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "61384004", Pais = "BR", Codigo = "508", Nome = "AVENUE SECURITIES DTVM LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "61533584", Pais = "BR", Codigo = "366", Nome = "BCO SOCIETE GENERALE BRASIL	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "61723847", Pais = "BR", Codigo = "113", Nome = "NEON CTVM S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "61747085", Pais = "BR", Codigo = "131", Nome = "TULLETT PREBON BRASIL CVC LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "61809182", Pais = "BR", Codigo = "011", Nome = "C.SUISSE HEDGING-GRIFFO CV S/A	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "61820817", Pais = "BR", Codigo = "611", Nome = "BCO PAULISTA S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "62073200", Pais = "BR", Codigo = "755", Nome = "BOFA MERRILL LYNCH BM S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "62109566", Pais = "BR", Codigo = "089", Nome = "CREDISAN CC	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "62144175", Pais = "BR", Codigo = "643", Nome = "BCO PINE S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "62169875", Pais = "BR", Codigo = "140", Nome = "NU INVEST CORRETORA DE VALORES S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "62232889", Pais = "BR", Codigo = "707", Nome = "BCO DAYCOVAL S.A	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "62237649", Pais = "BR", Codigo = "288", Nome = "CAROL DTVM LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "62285390", Pais = "BR", Codigo = "363", Nome = "SINGULARE CTVM S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "62287735", Pais = "BR", Codigo = "101", Nome = "RENASCENCA DTVM LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "62331228", Pais = "BR", Codigo = "487", Nome = "DEUTSCHE BANK S.A.BCO ALEMAO	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "62421979", Pais = "BR", Codigo = "233", Nome = "BANCO CIFRA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "65913436", Pais = "BR", Codigo = "177", Nome = "GUIDE	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "67030395", Pais = "BR", Codigo = "438", Nome = "TRUSTEE DTVM LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "68757681", Pais = "BR", Codigo = "365", Nome = "SIMPAUL	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "68900810", Pais = "BR", Codigo = "633", Nome = "BCO RENDIMENTO S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "70119680", Pais = "BR", Codigo = "581", Nome = "CENTRAL NORDESTE	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "71027866", Pais = "BR", Codigo = "218", Nome = "BCO BS2 S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "71590442", Pais = "BR", Codigo = "293", Nome = "LASTRO RDV DTVM LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "71677850", Pais = "BR", Codigo = "285", Nome = "FRENTE CC S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "73302408", Pais = "BR", Codigo = "514", Nome = "EXIM CC LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "73622748", Pais = "BR", Codigo = "080", Nome = "B&T CC LTDA.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "74014747", Pais = "BR", Codigo = "565", Nome = "ÁGORA CTVM S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "74828799", Pais = "BR", Codigo = "753", Nome = "NOVO BCO CONTINENTAL S.A. - BM	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "75647891", Pais = "BR", Codigo = "222", Nome = "BCO CRÉDIT AGRICOLE BR S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "76461557", Pais = "BR", Codigo = "281", Nome = "CCR COOPAVEL	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "76543115", Pais = "BR", Codigo = "754", Nome = "BANCO SISTEMA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "78157146", Pais = "BR", Codigo = "098", Nome = "CREDIALIANÇA CCR	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "78626983", Pais = "BR", Codigo = "610", Nome = "BCO VR S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "78632767", Pais = "BR", Codigo = "712", Nome = "OURIBANK S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "80230774", Pais = "BR", Codigo = "584", Nome = "CCC POUP E INV DOS ESTADOS DO PR, SP E RJ	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "80271455", Pais = "BR", Codigo = "720", Nome = "BCO RNX S.A.	" });
            // TrimStart('0') on "010" removes only the first zero, giving "10", which pads back to
            // "010". ObterPor("10") therefore matches here, while ObterPor("1") pads to "001" and
            // does not.
            toReturn.Add(new BancoIspb { CodigoIspb = "81723108", Pais = "BR", Codigo = "010", Nome = "CREDICOAMO	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "82096447", Pais = "BR", Codigo = "440", Nome = "CREDIBRF COOP	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "87437687", Pais = "BR", Codigo = "580", Nome = "CCCPOUPINV SUL E SUDESTE - CENTRAL SUL/SUDESTE	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "89960090", Pais = "BR", Codigo = "283", Nome = "RB INVESTIMENTOS DTVM LTDA.	" });
            // ObterPor("33") pads to "033". ObterPor("0033") strips to "33" and pads to the same
            // key, so both return this record.
            toReturn.Add(new BancoIspb { CodigoIspb = "90400888", Pais = "BR", Codigo = "033", Nome = "BCO SANTANDER (BRASIL) S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "91669747", Pais = "BR", Codigo = "646", Nome = "DM SA CFI	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "91884981", Pais = "BR", Codigo = "217", Nome = "BANCO JOHN DEERE S.A.	" });
            // ObterPor("41") pads to "041" and returns this record. The match uses the normalized
            // Codigo only, never Nome or Pais.
            toReturn.Add(new BancoIspb { CodigoIspb = "92702067", Pais = "BR", Codigo = "041", Nome = "BCO DO ESTADO DO RS S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "92825397", Pais = "BR", Codigo = "543", Nome = "COOPCRECE	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "92856905", Pais = "BR", Codigo = "117", Nome = "ADVANCED CC LTDA	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "92874270", Pais = "BR", Codigo = "654", Nome = "BCO DIGIMAIS S.A.	" });
            toReturn.Add(new BancoIspb { CodigoIspb = "92875780", Pais = "BR", Codigo = "371", Nome = "WARREN CVMC LTDA	" });
            // ObterPor("212") matches as given. Because the scan runs until the first match, the
            // cost of reaching a record grows with its position in the list.
            toReturn.Add(new BancoIspb { CodigoIspb = "92894922", Pais = "BR", Codigo = "212", Nome = "BANCO ORIGINAL	" });
            // The last record. Records appended after it are still searched, because both lookups
            // scan the whole list until the first match.
            toReturn.Add(new BancoIspb { CodigoIspb = "94968518", Pais = "BR", Codigo = "289", Nome = "EFX CC LTDA.	" });

            /* ============== FIM ========================= */

            return toReturn;
        }
    }
}
