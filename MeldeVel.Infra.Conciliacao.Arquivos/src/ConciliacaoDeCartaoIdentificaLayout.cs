/*
 * Works out which card-reconciliation layout a file or stream uses by finding a recognizable
 * header line and returning the matching layout from the layout service. A FileHelpers
 * MultiRecordEngine passes every line through CustomRecordSelector, which returns a header record
 * type for the first line that fits one of its text rules and null for every other line, so the
 * parsed result holds at most that one header. ObterOpcaoDeExtrato turns the header's type, and
 * for a few types one of its fields, into a layout code, and ObterLayoutDoHeader looks that code
 * up among all layouts. The Identificado property is the state shared by the entry points and the
 * selector: each entry point clears it before reading, and the selector sets it on the first
 * match.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao
{
    using System;
    using System.IO;
    using Accesstage;
    using Amex.V3;
    using Belluno;
    using Cielo.V12;
    using Cielo.V13;
    using Cielo.V14;
    using Cielo.V15;
    using EExtrato.V64;
    using Equals.V41;
    using Fiserv.V704;
    using GetNet.V10;
    using GetNet.V101;
    using GetNet.V103;
    using GetNet.V8;
    using LinxPay.V16e;
    using LinxPay.V17e;
    using LinxPay.V40;
    using LinxPay.V402;
    using Mooz.V40;
    using Pago.V107;
    using PagSeguro.V200C._01Venda;
    using PagSeguro.V200C._02Pagamento;
    using PagSeguro.V200C._03Antecipacao;
    using PagSeguro.V201._01Venda;
    using PagSeguro.V201._02Pagamento;
    using PagSeguro.V201._03Antecipacao;
    using PagSeguro.V300.Registros.Venda;
    using PagSeguro.V300.Registros.Pagamento;
    using RedeCard.EEFI;
    using RedeCard.EEVC;
    using RedeCard.EEVD;
    using Safrapay.V0017;
    using Safrapay.V0020;
    using SoftwareExpress;
    using SoftwareExpress.CredSystem.V16B;
    using SoftwareExpress.FitCard.V18A;
    using SoftwareExpress.Gold.V16B;
    using SoftwareExpress.SiTef.V43;
    using SoftwareExpress.ValeCard.V16B;
    using SoftwareExpress.ValeShop.V16B;
    using Sorocred.V2C;
    using Zoop.Registros;
    using WynkPay.V0020;
    using Conciliacao.ConciliacaoDeCartao;
    using FileHelpers;
    using System.Linq;
    using Tipos.Extensoes;
    using OpcoesDeLayoutSoftwareExpress = SoftwareExpress.TipoOpcaoExtratoSoftwareExpress;

    public class ConciliacaoDeCartaoIdentificaLayout: IConciliacaoDeCartaoIdentificaLayout
    {
        /// <summary>
        /// Source of the candidate layouts; ObterLayoutDoHeader compares the computed code with the
        /// CodigoDoLayout of each layout it returns.
        /// </summary>
        private readonly IServicoDeLayoutDeConciliacaoDeCartao _servicoDeLayoutDeConciliacaoDeCartao;

        public ConciliacaoDeCartaoIdentificaLayout(IServicoDeLayoutDeConciliacaoDeCartao servicoDeLayoutDeConciliacaoDeCartao)
        {
            _servicoDeLayoutDeConciliacaoDeCartao = servicoDeLayoutDeConciliacaoDeCartao;
        }

        /// <summary>
        /// Reads the file at the given path and returns the layout whose code matches its header;
        /// throws when no line is recognized and returns null when a code is found but no layout
        /// carries it.
        /// </summary>
        public ILayoutDeConciliacaoDeCartao IdentiLayoutDeConciliacaoDeCartao(string nomeELocalDoArquivo)
        {
        
            // A new engine per call, wired to this instance's selector, so both overloads
            // recognize the same set of header types.
            var engine = CriarEngineDosHeaders();            

            // Must be cleared before reading: if it stayed true from an earlier call, the selector
            // would skip every line, no record would be read and identification would fail.
            Identificado = false;
            // The engine reads the whole file, but only the first recognized line yields a record,
            // because the selector skips all lines after it.
            var result = engine.ReadFile(nomeELocalDoArquivo);

            return ObterLayoutDoHeader(result);
        }

        /// <summary>
        /// Same identification as the path overload, reading from the current position of a stream
        /// the caller owns; nomeDoArquivo is not used here.
        /// </summary>
        public ILayoutDeConciliacaoDeCartao IdentiLayoutDeConciliacaoDeCartao(string nomeDoArquivo, Stream conteudo)
        {
            var engine = CriarEngineDosHeaders();            
            Identificado = false;

            // Uses the engine's encoding unless a byte order mark says otherwise, and the final
            // true leaves the caller's stream open when the reader is disposed.
            using (var streamReader = new StreamReader(conteudo, engine.Encoding, true, 1024, true))
            {                
                var registros = engine.ReadStream(streamReader);

                // Leaving the block disposes the reader but, because of leaveOpen, not the
                // underlying stream.
                return ObterLayoutDoHeader(registros);
            }
        }

        /// <summary>
        /// Registers every header type the selector can return, one per provider version. Each type
        /// returned by CustomRecordSelector appears in this list and has a branch in
        /// ObterOpcaoDeExtrato, so a new header needs all three places kept in step.
        /// </summary>
        private MultiRecordEngine CriarEngineDosHeaders()
        {
            return new MultiRecordEngine(
                  this.CustomRecordSelector,
                   //Trata header ou pagamentos de cada versão de extrato eletronico
                   typeof(Registro0HeaderDoArquivo),
                   typeof(Registro0HeaderDoArquivoV13),
                   typeof(Registro0HeaderDoArquivoV14),
                   typeof(Registro0HeaderDoArquivoV15),

                   //Rede Card
                   typeof(Eefi030HeaderDoArquivo),
                   typeof(Eevc002HeaderDoArquivo),
                   typeof(Eevd00HeaderDoArquivo),
                   
                   //Accesstage
                   typeof(AccRegistro00HeaderDoArquivoVenda),
                   typeof(AccRegistro00HeaderDoArquivoPagamento),
                   
                   //Amex
                   typeof(Amex0HeaderDoArquivoV3),
                   
                   //GetNet
                   typeof(GetNet0HeaderArquivoV8),
                   typeof(GetNet0HeaderArquivoV10),
                   
                   //Pago
                   typeof(Pago0HeaderArquivoV107),
                   
                   //Safrapay
                   typeof(SafrapayA0HeaderArquivoV0017),
                   typeof(SafrapayA0HeaderArquivoV0020),
                   
                   //PagSeguro
                   typeof(PagSeguro0HeaderVendaV200C),
                   typeof(PagSeguro0HeaderPagamentoV200C),
                   typeof(PagSeguro0HeaderAntecipacaoV200C),
                   typeof(PagSeguro0HeaderVendaV201),
                   typeof(PagSeguroV30HeaderTransacional),
                   typeof(PagSeguroV30HeaderFinanceiro),
                   typeof(PagSeguro0HeaderPagamentoV201),
                   typeof(PagSeguro0HeaderAntecipacaoV201),                   
                   
                   //Software Express
                   typeof(SoftwareExpressValeCardA0HeaderV16B),
                   typeof(SoftwareExpressValeShopA0HeaderV16B),
                   typeof(SoftwareExpressCredSystemA0HeaderV16B),
                   typeof(SoftwareExpressGoldCardA0HeaderV16B),
                   typeof(SoftwareExpressFitCardA0HeaderV18A),

                   //Equals 4.1
                   typeof(Equals00HeaderV41),
                   
                   //Linx Pay V16e
                   typeof(LinxPayA0HeaderArquivoV16E),
                   
                   //Linx Pay V17e
                   typeof(LinxPayA0HeaderArquivoV17E),
                   
                   //Linx Pay V40
                   typeof(LinxPayA0HeaderArquivoV40),
                   
                   //Linx Pay V402
                   typeof(LinxPayA0HeaderArquivoV402),

                   //Sorocred V2C
                   typeof(SorocredHdHeaderV2C),

                   //EEXTRATO V64
                   typeof(EExtrato0HeaderV64),
                   
                   //Wynk Pay V000020
                   typeof(WynkPayA0HeaderArquivoV0020),
                   
                   //BELLUNO
                   typeof(BellunoA0HeaderArquivoV1),
                   
                   //ZOOP V1.4.5
                   typeof(ZoopHeaderArquivoV1),
                   
                   //SiTef V4.3
                   typeof(SoftwareExpressSiTefHeaderV43),
                   
                   //Fiserv V7.0.4
                   typeof(FiservHeaderArquivoV704),
                   
                   //Get Net V10.1
                   typeof(GetNet0HeaderArquivoV101),
                   
                   //Get Net V10.3
                   typeof(GetNet0HeaderArquivoV103),      
                   
                   //Mooz v4.0
                   typeof(MoozHeaderArquivoV40)
                   
                );
        }

        /// <summary>
        /// Only the first record is used; with the selector matching a single line, that record is
        /// the header.
        /// </summary>
        private ILayoutDeConciliacaoDeCartao ObterLayoutDoHeader(object[] registros)
        {
            // Null when the file had no recognized line, which ObterOpcaoDeExtrato turns into an
            // empty code.
            var objTipo = registros.FirstOrDefault();

            var opcaoDeExtrato = ObterOpcaoDeExtrato(objTipo);

            // An empty code covers both an unrecognized file and a recognized header whose option
            // field holds an unlisted value, such as a legacy Cielo header with option "05".
            if (opcaoDeExtrato == string.Empty)
                throw new Exception("Arquivo não identificado!");

            // Fetches the full layout list on every call and takes the first layout with an
            // exactly equal code; no match gives null rather than an exception.
            var layout =
                _servicoDeLayoutDeConciliacaoDeCartao.ObterTodosLayouts()
                  .FirstOrDefault(x => x.CodigoDoLayout == opcaoDeExtrato);

            return layout;
        }

        /// <summary>
        /// Set to true by the selector on its first match and read by it on every following line;
        /// both public methods reset it to false right before reading.
        /// </summary>
        public bool Identificado { get; set; }

        /// <summary>
        /// Maps a parsed header to a layout code by exact runtime type comparison, so a subclass of
        /// a listed header type would not match. Most types map to a fixed code; the Cielo, Fiserv
        /// and Mooz headers also read a field, and when that field holds an unlisted value the
        /// method falls through the remaining checks to the empty string.
        /// </summary>
        private static string ObterOpcaoDeExtrato(object objTipo)
        {
            // No record at all means nothing was recognized.
            if (objTipo == null)
                return string.Empty;

            if (objTipo.GetType() == typeof(Registro0HeaderDoArquivo))
            {
                // Legacy Cielo headers support only options "03" and "04", which map to
                // themselves.
                var opcao = ((Registro0HeaderDoArquivo)objTipo).OpcaoDeExtrato;

                switch (opcao)
                {
                    case "03":
                        return "03";
                    case "04":
                        return "04";
                }
            }

            // Version 013 headers append "V13" to the option, so option "05" becomes "05V13".
            if (objTipo.GetType() == typeof(Registro0HeaderDoArquivoV13))
            {
                var opcao = ((Registro0HeaderDoArquivoV13)objTipo).OpcaoDeExtrato;

                switch (opcao)
                {
                    case "03":
                        return "03V13";
                    case "04":
                        return "04V13";
                    case "05":
                        return "05V13";
                }
            }

            if (objTipo.GetType() == typeof(Registro0HeaderDoArquivoV14))
            {
                var opcao = ((Registro0HeaderDoArquivoV14)objTipo).OpcaoDeExtrato;

                switch (opcao)
                {
                    case "03":
                        return "03V14";
                    case "04":
                        return "04V14";
                    case "05":
                        return "05V14";
                }
            }

            // Fiserv files are told apart by the exact text of TipoArquivo, including case.
            if (objTipo.GetType() == typeof(FiservHeaderArquivoV704))
            {
                var opcao = ((FiservHeaderArquivoV704)objTipo).TipoArquivo;

                switch (opcao)
                {
                    case "Movimento de Vendas":
                        return "V7.0.4V";
                    case "Movimento Financeiro":
                        return "V7.0.4P";
                }
            }

            // Version 015 keeps options 15 and 16 without a suffix, while 03, 04 and 05 get "V15".
            if (objTipo.GetType() == typeof(Registro0HeaderDoArquivoV15))
            {
                var opcao = ((Registro0HeaderDoArquivoV15)objTipo).OpcaoDeExtrato;

                switch (opcao)
                {
                    case "03":
                        return "03V15";
                    case "04":
                        return "04V15";
                    case "05":
                        return "05V15";
                    case "15":
                        return "15";
                    case "16":
                        return "16";
                }
            }

            // The Rede Card, Accesstage and fixed-version headers below each map to one constant
            // code without inspecting any field.
            if (objTipo.GetType() == typeof(Eefi030HeaderDoArquivo))
            {
                return "EEFI";
            }

            if (objTipo.GetType() == typeof(Eevc002HeaderDoArquivo))
            {
                return "EEVC";
            }

            if (objTipo.GetType() == typeof(Eevd00HeaderDoArquivo))
            {
                return "EEVD";
            }

            if (objTipo.GetType() == typeof(AccRegistro00HeaderDoArquivoVenda))
            {
                return "ACC_003V";
            }

            if (objTipo.GetType() == typeof(AccRegistro00HeaderDoArquivoPagamento))
            {
                return "ACC_003P";
            }

            if (objTipo.GetType() == typeof(Amex0HeaderDoArquivoV3))
            {
                return "V3.0";
            }
            
            if (objTipo.GetType() == typeof(GetNet0HeaderArquivoV8))
            {
                return "V8.0";
            }
            
            if (objTipo.GetType() == typeof(GetNet0HeaderArquivoV10))
            {
                return "V.10";
            }
            
            if (objTipo.GetType() == typeof(GetNet0HeaderArquivoV101))
            {
                return "V.10.1";
            }

            if (objTipo.GetType() == typeof(GetNet0HeaderArquivoV103))
            {
                return "V.10.3";
            }

            if (objTipo.GetType() == typeof(Pago0HeaderArquivoV107))
            {
                return "V1.07";
            }
            
            if (objTipo.GetType() == typeof(SafrapayA0HeaderArquivoV0017))
            {
                return "V001.7";
            }
            
            if (objTipo.GetType() == typeof(SafrapayA0HeaderArquivoV0020))
            {
                return "V002.0";
            }

            // PagSeguro 2.00c codes are the bare file numbers, 2.01 codes add "V01", and the 3.0
            // transactional and financial headers get "30V01" and "30V02".
            if (objTipo.GetType() == typeof(PagSeguro0HeaderVendaV200C))
            {
                return "01";
            }

            if (objTipo.GetType() == typeof(PagSeguro0HeaderPagamentoV200C))
            {
                return "02";
            }

            if (objTipo.GetType() == typeof(PagSeguro0HeaderAntecipacaoV200C))
            {
                return "03";
            }

            if (objTipo.GetType() == typeof(PagSeguro0HeaderVendaV201))
            {
                return "01V01";
            }
            
            if (objTipo.GetType() == typeof(PagSeguro0HeaderPagamentoV201))
            {
                return "02V01";
            }
            
            if (objTipo.GetType() == typeof(PagSeguro0HeaderAntecipacaoV201))
            {
                return "03V01";
            }
            
            if (objTipo.GetType() == typeof(PagSeguroV30HeaderTransacional))
            {
                return "30V01";
            }
            
            if (objTipo.GetType() == typeof(PagSeguroV30HeaderFinanceiro))
            {
                return "30V02";
            }
            
            if (objTipo.GetType() == typeof(SoftwareExpressValeCardA0HeaderV16B))
            {
                return "VC1.6b";
            }

            // These Software Express codes come from constants on the option type rather than
            // literals.
            if (objTipo.GetType() == typeof(SoftwareExpressSiTefHeaderV43))
            {
                return OpcoesDeLayoutSoftwareExpress.ExtratoEletronicoSoftwareExpress43SiTef;
            }

            if (objTipo.GetType() == typeof(SoftwareExpressValeShopA0HeaderV16B))
            {
                return "VS1.6b";
            }

            if (objTipo.GetType() == typeof(SoftwareExpressCredSystemA0HeaderV16B))
            {
                return "CS1.6b";
            }
            
            if (objTipo.GetType() == typeof(SoftwareExpressGoldCardA0HeaderV16B))
            {
                return OpcoesDeLayoutSoftwareExpress.ExtratoEletronicoSoftwareExpress16BGoldCard;
            }

            if (objTipo.GetType() == typeof(SoftwareExpressFitCardA0HeaderV18A))
            {
                return OpcoesDeLayoutSoftwareExpress.ExtratoEletronicoSoftwareExpress18AFitCard;
            }

            if (objTipo.GetType() == typeof(LinxPayA0HeaderArquivoV16E))
            {
                return "001.6e";
            }
            
            if (objTipo.GetType() == typeof(LinxPayA0HeaderArquivoV17E))
            {
                return "001.7e";
            }
            
            if (objTipo.GetType() == typeof(LinxPayA0HeaderArquivoV40))
            {
                return "004.00";
            }
            
            if (objTipo.GetType() == typeof(LinxPayA0HeaderArquivoV402))
            {
                return "004.02";
            }

            if (objTipo.GetType() == typeof(Equals00HeaderV41))
            {
                return "V4.1";
            }

            if (objTipo.GetType() == typeof(SorocredHdHeaderV2C))
            {
                return "SC2C";
            }

            if (objTipo.GetType() == typeof(EExtrato0HeaderV64))
            {
                return "EEX64";
            }

            if (objTipo.GetType() == typeof(WynkPayA0HeaderArquivoV0020))
            {
                return "VW002.0";
            }

            if (objTipo.GetType() == typeof(BellunoA0HeaderArquivoV1))
            {
                return "VB000001";
            }

            if (objTipo.GetType() == typeof(ZoopHeaderArquivoV1))
            {
                return "V1.4.5";
            }

            // Mooz headers are split into sale and payment statements by the exact text of
            // IdentificaoExtrato.
            if (objTipo.GetType() == typeof(MoozHeaderArquivoV40))
            {
                var opcao = ((MoozHeaderArquivoV40) objTipo).IdentificaoExtrato;

                switch (opcao)
                {
                    case "EXTRATO DE VENDAS":
                        return "V4.0.0V";
                    case "EXTRATO DE PAGAMENTOS":
                        return "V4.0.0P";
                }
            }

            // Reached for any header type not listed above, or a listed one whose field value
            // matched no case.
            return string.Empty;
        }

        /// <summary>
        /// Called by FileHelpers for each line to choose the record type used to parse it;
        /// returning null makes the engine skip the line. Rules are tested in order and the first
        /// hit wins, so a specific rule must stay ahead of a broader one that would also accept the
        /// same line.
        /// </summary>
        private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
        {
            // After the first match every later line is skipped, so the result holds at most one
            // record.
            if (Identificado)
                return null;
            
            // Rede Card files are recognized by a leading record code plus the file-type name
            // anywhere in the line.
            if (recordString.StartsWith("00,") && recordString.Contains("EEVD"))
            {                
                Identificado = true;
                return typeof(Eevd00HeaderDoArquivo);
            }

            if (recordString.StartsWith("002") && recordString.Contains("EEVC"))
            {                
                Identificado = true;
                return typeof(Eevc002HeaderDoArquivo);
            }

            if (recordString.StartsWith("030") && recordString.Contains("EEFI"))
            {
                Identificado = true;
                return typeof(Eefi030HeaderDoArquivo);
            }

            // Cielo headers start with "0", carry "CIELO" plus an option number, and hold a
            // three-character version at offsets 70 to 72, so a line passing the prefix and name
            // tests must be at least 73 characters long or Substring throws. A version other than
            // 013, 014 or 015 selects the legacy type, accepted here only for options 03 and 04.
            if (recordString.StartsWith("0") && recordString.Contains("CIELO03") &&
                !recordString.Substring(70, 3).Equals("013") &&
                !recordString.Substring(70, 3).Equals("014") &&
                !recordString.Substring(70, 3).Equals("015"))
            {
                Identificado = true;
                return typeof(Registro0HeaderDoArquivo);
            }

            // Version 013 headers for options 03, 04 and 05 all parse with the V13 type; the
            // option is read back from the parsed field later.
            if (recordString.StartsWith("0") && recordString.Contains("CIELO03") &&
                recordString.Substring(70, 3).Equals("013"))
            {
                Identificado = true;
                return typeof(Registro0HeaderDoArquivoV13);
            }

            if (recordString.StartsWith("0") && recordString.Contains("CIELO04") &&
                !recordString.Substring(70, 3).Equals("013") &&
                !recordString.Substring(70, 3).Equals("014") &&
                !recordString.Substring(70, 3).Equals("015"))
            {
                Identificado = true;
                return typeof(Registro0HeaderDoArquivo);
            }
            
            if (recordString.StartsWith("0") && recordString.Contains("CIELO04") &&
                recordString.Substring(70, 3).Equals("013"))
            {
                Identificado = true;
                return typeof(Registro0HeaderDoArquivoV13);
            }
            
            // Option 05 has no legacy rule, so a CIELO05 line with a version other than 013, 014
            // or 015 matches no Cielo rule and continues to the later checks.
            if (recordString.StartsWith("0") && recordString.Contains("CIELO05") &&
                recordString.Substring(70, 3).Equals("013"))
            {
                Identificado = true;
                return typeof(Registro0HeaderDoArquivoV13);
            }
            
            if (recordString.StartsWith("0") && recordString.Contains("CIELO03") &&
                recordString.Substring(70, 3).Equals("014"))
            {
                Identificado = true;
                return typeof(Registro0HeaderDoArquivoV14);
            }
            
            // Example: a line starting "0", containing "CIELO04" and with "014" at offset 70 is
            // refused by the legacy rule's exclusion and by the 013 rule, and lands here; if its
            // parsed OpcaoDeExtrato is "04", the layout code becomes "04V14".
            if (recordString.StartsWith("0") && recordString.Contains("CIELO04") &&
                recordString.Substring(70, 3).Equals("014"))
            {
                Identificado = true;
                return typeof(Registro0HeaderDoArquivoV14);
            }
            
            if (recordString.StartsWith("0") && recordString.Contains("CIELO05") &&
                recordString.Substring(70, 3).Equals("014"))
            {
                Identificado = true;
                return typeof(Registro0HeaderDoArquivoV14);
            }

            if (recordString.StartsWith("0") && recordString.Contains("CIELO03") &&
                recordString.Substring(70, 3).Equals("015"))
            {
                Identificado = true;
                return typeof(Registro0HeaderDoArquivoV15);
            }
            
            if (recordString.StartsWith("0") && recordString.Contains("CIELO04") &&
                recordString.Substring(70, 3).Equals("015"))
            {
                Identificado = true;
                return typeof(Registro0HeaderDoArquivoV15);
            }
            
            if (recordString.StartsWith("0") && recordString.Contains("CIELO05") &&
                recordString.Substring(70, 3).Equals("015"))
            {
                Identificado = true;
                return typeof(Registro0HeaderDoArquivoV15);
            }
            
            // Options 15 and 16 are accepted only with version 015.
            if (recordString.StartsWith("0") && recordString.Contains("CIELO15") &&
                recordString.Substring(70, 3).Equals("015"))
            {
                Identificado = true;
                return typeof(Registro0HeaderDoArquivoV15);
            }

            if (recordString.StartsWith("0") && recordString.Contains("CIELO16") &&
                recordString.Substring(70, 3).Equals("015"))
            {
                Identificado = true;
                return typeof(Registro0HeaderDoArquivoV15);
            }

            // GetNet headers share the "CEADM100" marker and differ by version text: V8 is matched
            // case-sensitively, V10.3 and V10.1 after EmMaiusculo is applied to the line.
            if (recordString.StartsWith("0") && recordString.Contains("CEADM100") &&
                recordString.Contains("SANT. V.8.0 400 BYTES"))
            {
                Identificado = true;
                return typeof(GetNet0HeaderArquivoV8);
            }

            if (recordString.StartsWith("0") && recordString.Contains("CEADM100") &&
                recordString.EmMaiusculo().Contains("V.10.3 400 BYTES"))
            {
                Identificado = true;
                return typeof(GetNet0HeaderArquivoV103);
            }
            
            if (recordString.StartsWith("0") && recordString.Contains("CEADM100") &&
                recordString.EmMaiusculo().Contains("V.10.1 400 BYTES"))
            {
                Identificado = true;
                return typeof(GetNet0HeaderArquivoV101);
            }

            // The broadest GetNet rule goes last: besides the V.10 and V.9.0 texts it accepts any
            // CEADM100 header of exactly 200 characters (Count() counts the string's characters),
            // so a 200-character V10.1 or V10.3 header is still caught by its own rule first.
            if (recordString.StartsWith("0") && recordString.Contains("CEADM100") &&
                (recordString.Contains("V.10 400 BYTES") || recordString.Contains("V.9.0 400 BYTES") || recordString.Count() == 200))
            {
                Identificado = true;
                return typeof(GetNet0HeaderArquivoV10);
            }

            // Pago is recognized only by the "0" prefix and the "PAGO SA" text anywhere in the
            // line.
            if (recordString.StartsWith("0") && recordString.Contains("PAGO SA"))
            {
                Identificado = true;
                return typeof(Pago0HeaderArquivoV107);
            }
            
            // A0 headers carry their version right after the prefix, so "A0001.7 ..." gives
            // "001.7" from Substring(2, 5) trimmed; for version 002.0 the provider name anywhere
            // in the line separates Safrapay from Wynk Pay.
            if (recordString.StartsWith("A0") && recordString.Substring(2, 5).Trim().Equals("001.7") && recordString.Contains("SAFRA CREDENCIADORA"))
            {
                Identificado = true;
                return typeof(SafrapayA0HeaderArquivoV0017);
            }
            
            if (recordString.StartsWith("A0") && recordString.Substring(2, 5).Trim().Equals("002.0") && recordString.Contains("SAFRA CREDENCIADORA"))
            {
                Identificado = true;
                return typeof(SafrapayA0HeaderArquivoV0020);
            }
            
            if (recordString.StartsWith("A0") && recordString.Substring(2, 5).Trim().Equals("002.0") && recordString.Contains("WYNK PAY"))
            {
                Identificado = true;
                return typeof(WynkPayA0HeaderArquivoV0020);
            }

            // LinxPay versions take six characters from offset 2, for example "A0004.02" yields
            // "004.02"; a Software Express "A0001.6b" line yields "001.6b", matches none of these
            // and reaches the card-name checks below.
            if (recordString.StartsWith("A0") && recordString.Substring(2, 6).Trim().Equals("001.6e"))
            {
                Identificado = true;
                return typeof(LinxPayA0HeaderArquivoV16E);
            }

            // The Software Express rules look for the card name in the 30 characters from offset
            // 28, so such a line must be at least 58 characters long.
            if (recordString.StartsWith("A0001.8a") && recordString.Substring(28, 30).Contains("FITCARD"))
            {
                Identificado = true;
                return typeof(SoftwareExpressFitCardA0HeaderV18A);
            }

            if (recordString.StartsWith("A0") && recordString.Substring(2, 6).Trim().Equals("001.7e"))
            {
                Identificado = true;
                return typeof(LinxPayA0HeaderArquivoV17E);
            }
            
            if (recordString.StartsWith("A0") && recordString.Substring(2, 6).Trim().Equals("004.00"))
            {
                Identificado = true;
                return typeof(LinxPayA0HeaderArquivoV40);
            }
            
            if (recordString.StartsWith("A0") && recordString.Substring(2, 6).Trim().Equals("004.02"))
            {
                Identificado = true;
                return typeof(LinxPayA0HeaderArquivoV402);
            }         
            
            // PAGSG01, 02 and 03 select the Venda, Pagamento and Antecipacao types, and the
            // version text picks 2.00c, 2.01 or 3.0; version 003.00 has no rule for PAGSG03.
            if (recordString.StartsWith("0") && recordString.Contains("PAGSG01") && recordString.Contains("002.002c"))
            {
                Identificado = true;
                return typeof(PagSeguro0HeaderVendaV200C);
            }

            if (recordString.StartsWith("0") && recordString.Contains("PAGSG02") && recordString.Contains("002.002c"))
            {
                Identificado = true;
                return typeof(PagSeguro0HeaderPagamentoV200C);
            }

            if (recordString.StartsWith("0") && recordString.Contains("PAGSG03") && recordString.Contains("002.002c"))
            {
                Identificado = true;
                return typeof(PagSeguro0HeaderAntecipacaoV200C);
            }
            
            if (recordString.StartsWith("0") && recordString.Contains("PAGSG01") && recordString.Contains("002.01"))
            {
                Identificado = true;
                return typeof(PagSeguro0HeaderVendaV201);
            }

            if (recordString.StartsWith("0") && recordString.Contains("PAGSG02") && recordString.Contains("002.01"))
            {
                Identificado = true;
                return typeof(PagSeguro0HeaderPagamentoV201);
            }

            if (recordString.StartsWith("0") && recordString.Contains("PAGSG03") && recordString.Contains("002.01"))
            {
                Identificado = true;
                return typeof(PagSeguro0HeaderAntecipacaoV201);
            }

            if (recordString.StartsWith("0") && recordString.Contains("PAGSG01") && recordString.Contains("003.00"))
            {
                Identificado = true;
                return typeof(PagSeguroV30HeaderTransacional);
            }
            
            if (recordString.StartsWith("0") && recordString.Contains("PAGSG02") && recordString.Contains("003.00"))
            {
                Identificado = true;
                return typeof(PagSeguroV30HeaderFinanceiro);
            }

            // Equals is tested before Accesstage because both start with "00" and the Accesstage
            // test only looks at offsets 61 to 63.
            if (recordString.StartsWith("00") && recordString.Contains("CRC-FIN-4.1"))
            {
                Identificado = true;
                return typeof(Equals00HeaderV41);
            }

            // Accesstage headers hold "003" at offsets 61 to 63, so the line must be at least 64
            // characters long here.
            if (recordString.StartsWith("00") && recordString.Substring(61,3).Equals("003"))
            {
                Identificado = true;
                // Any Accesstage header without the text "Vendas Conciliadas" is treated as a
                // payment file.
                return recordString.Contains("Vendas Conciliadas") ? typeof(AccRegistro00HeaderDoArquivoVenda) : typeof(AccRegistro00HeaderDoArquivoPagamento);
            }
            
            
            // The four 1.6b cards share the prefix and are told apart only by the name in the
            // window from offset 28.
            if (recordString.StartsWith("A0001.6b") && recordString.Substring(28, 30).Contains("VALECARD"))
            {          
                Identificado = true;
                return typeof(SoftwareExpressValeCardA0HeaderV16B);
            }
            
            if (recordString.StartsWith("A0001.6b") && recordString.Substring(28, 30).Contains("TRIPAR"))
            {          
                Identificado = true;
                return typeof(SoftwareExpressValeShopA0HeaderV16B);
            }

            if (recordString.StartsWith("A0001.6b") && recordString.Substring(28, 30).Contains("CRED-SYSTEM"))
            {
                Identificado = true;
                return typeof(SoftwareExpressCredSystemA0HeaderV16B);
            }            
                                    
            if (recordString.StartsWith("A0001.6b") && recordString.Substring(28, 30).Contains("GOLDICARD"))
            {
                Identificado = true;
                return typeof(SoftwareExpressGoldCardA0HeaderV16B);
            }

            // Quotes are stripped only for the remaining checks; reassigning the parameter does
            // not change the line FileHelpers parses with the returned type, and the offsets below
            // count on the unquoted text.
            recordString = recordString.Replace("\"", "");

            // SiTef 4.3 headers are semicolon-separated and start with record 0.
            if (recordString.StartsWith("0;") && recordString.Contains("V4.3"))
            {
                Identificado = true;
                return typeof(SoftwareExpressSiTefHeaderV43);
            }
            // Sorocred is matched by its marker anywhere and "02" at offsets 14 and 15 of the
            // unquoted line.
            if (recordString.Contains("HDSOROCRED") && recordString.Substring(14, 2).Contains("02"))
            {
                Identificado = true;
                return typeof(SorocredHdHeaderV2C);
            }
            // EExtrato headers must hold "005" at offsets 1 to 3.
            if (recordString.Contains("EEXTRATO") && recordString.Substring(1, 3).Contains("005"))
            {
                Identificado = true;
                return typeof(EExtrato0HeaderV64);
            }            

            if (recordString.StartsWith("A0000001") && recordString.Substring(28, 30).Contains("BELLUNO"))
            {
                Identificado = true;
                return typeof(BellunoA0HeaderArquivoV1);
            }

            // Zoop headers are recognized by this prefix alone.
            if (recordString.StartsWith("01.4.5"))
            {
                Identificado = true;
                return typeof(ZoopHeaderArquivoV1);
            }

            if (recordString.StartsWith("000") && recordString.Contains("FISERV"))
            {
                Identificado = true;
                return typeof(FiservHeaderArquivoV704);
            }

            // Mooz headers are pipe-separated with record code 02.
            if (recordString.StartsWith("02|") && recordString.Contains("HAGANA"))
            {
                Identificado = true;
                return typeof(MoozHeaderArquivoV40);
            }
            
            // Amex has no leading marker, so it is checked by fixed positions, with the length
            // test first so the substrings never run past the end; a 107-character line with "0,0"
            // at 44, "EXTRATO ELETR AMEX" at 71 and "V 3.0" at 102 is accepted. Any other line
            // returns null and the next line is tried.
            if (recordString.Length < 107 || !recordString.Substring(44, 3).Equals("0,0") || !recordString.Substring(71, 18).Equals("EXTRATO ELETR AMEX") || !recordString.Substring(102, 5).Equals("V 3.0"))
                return null;

            // Only a full match sets the flag, so unrecognized lines before the header never stop
            // the search.
            Identificado = true;
            return typeof(Amex0HeaderDoArquivoV3);
        }
    }
}
