/*
 * Registers, in an SAP Business One company, the user-defined fields and formatted searches that
 * the payment features use, each group switched on by a flag on a Parametro. CriarCamposDeUsuario
 * runs three independent steps. Each step returns at once when its flag is off; otherwise it
 * builds CampoDeUsuarioDoSap descriptions for OPCH or PCH6 and passes them to the injected field
 * repository. Two of the steps then register three chained searches for bank, agency and account.
 * Their SQL comes from a SQL Server or a HANA builder, picked per call from the injected
 * connection type. The agency and account searches filter on values already picked in the earlier
 * fields, so the three lookups narrow the partner's OCRB bank accounts step by step.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Sbo.ConsultasFormatada;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parametros
{
    public class TodosOsParametrosCriacaoDeCampoDeUsuario : ITodosOsParametrosCriacaoDeCampoDeUsuario
    {
        /// <summary>
        /// Receives every batch of field descriptions; both the direct call and
        /// CriarCamposQueNaoExiste pass null as the first argument.
        /// </summary>
        private readonly ITodosOsCamposDeUsuariosDoSap _todosOsCamposDeUsuariosDoSap;
        /// <summary>
        /// Receives one ConsultaFormatadaSap per Incluir call.
        /// </summary>
        private readonly ITodasAsConsultaFormatadaDoSap _todasAsConsultaFormatadaDoSap;
        /// <summary>
        /// Asked again each time a search is built, to choose HANA or SQL Server syntax; the answer
        /// is not cached.
        /// </summary>
        private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;
        /// <summary>
        /// Line table that holds the automatic-payment and fine/interest fields; its field
        /// references are used in the line-level searches.
        /// </summary>
        private const string TabelaNomePch6 = "PCH6";
        /// <summary>
        /// Header table that holds the document-level bank fields; every query filters OCRB on the
        /// CardCode of OPCH.
        /// </summary>
        private const string TabelaNomeOPch = "OPCH";

        /// <summary>
        /// SQL Server bank lookup: lists every OCRB row of the business partner on the open
        /// document, with Banco as the first column. In SAP Business One, the chosen row's first
        /// column fills the field, so each query puts its own column first.
        /// </summary>
        private string QueryBancoSql()
        {
            // ISNULL maps a null check digit to '*' so the WHEN '*' branch keeps the bare value,
            // and CHARINDEX detects a dash that is already present. Example: Branch "1234" with
            // BranchChk "5" gives "1234-5", while Branch "1234-5" stays as is. A check digit that
            // is literally '*' is treated like null.
            return @"SELECT
                       T0.""BankCode"" As ""Banco"",
                       CASE ISNULL(T0.""BranchChk"", '*') 
                       WHEN '*' THEN  T0.""Branch"" 
                       ELSE CASE WHEN CHARINDEX('-',T0.""Branch"")> 0 THEN T0.""Branch""  ELSE CONCAT(T0.""Branch"",'-',T0.""BranchChk"") END END ""Agência"",

                       CASE ISNULL(T0.""ControlKey"", '*') 
                       WHEN '*' THEN  T0.""Account"" 
                       ELSE CASE WHEN CHARINDEX('-',T0.""Account"")> 0 THEN T0.""Account""  ELSE CONCAT(T0.""Account"",'-',T0.""ControlKey"") END END ""Conta"", 
                       
                       T0.""CardCode"" AS ""Nº PN""

                    FROM OCRB T0
                    WHERE T0.""CardCode"" = $[OPCH.CardCode]";
        }

        /// <summary>
        /// Agency lookup: the same projection with Agência first, limited to the bank picked in
        /// campoBanco. That argument is pasted inside $[...], so it must be a full TABLE.U_Field
        /// reference: "OPCH.U_IB_Banco" yields T2."Banco" = $[OPCH.U_IB_Banco].
        /// </summary>
        private string QueryAgenciaSql(string campoBanco)
        {
            // The Banco filter sits outside the derived table T2 so that the outer WHERE can use
            // the computed column aliases; every agency and account query uses the same wrapping.
            return $@"
                    SELECT * FROM (
                     SELECT
                       CASE ISNULL(T0.""BranchChk"", '*') 
                       WHEN '*' THEN  T0.""Branch"" 
                       ELSE CASE WHEN CHARINDEX('-',T0.""Branch"")> 0 THEN T0.""Branch""  ELSE CONCAT(T0.""Branch"",'-',T0.""BranchChk"") END END ""Agência"",
                      
                       CASE ISNULL(T0.""ControlKey"", '*') 
                       WHEN '*' THEN  T0.""Account"" 
                       ELSE CASE WHEN CHARINDEX('-',T0.""Account"")> 0 THEN T0.""Account""  ELSE CONCAT(T0.""Account"",'-',T0.""ControlKey"") END END ""Conta"", 
                       
                       T0.""BankCode"" As ""Banco"",
                      
                       T0.""CardCode"" AS ""Nº PN""

                    FROM OCRB T0
                    WHERE T0.""CardCode"" = $[{TabelaNomeOPch}.CardCode]) T2 WHERE T2.""Banco"" =  $[{campoBanco}]";
        }

        /// <summary>
        /// Account lookup: Conta comes first, and rows are limited to the picked bank and to an
        /// agency equal to the formatted value. campoAgencia must therefore hold the combined form,
        /// such as "1234-5", that the agency search returns.
        /// </summary>
        private string QueryContaSql(string campoBanco, string campoAgencia)
        {
            // This variant names the agency column Agencia without an accent, and the outer filter
            // uses that spelling. The inner WHERE uses an unqualified CardCode, which resolves to
            // OCRB T0, the only table in the query.
            return $@"
                      SELECT * FROM (
                       SELECT
                         CASE ISNULL(T0.""ControlKey"", '*') 
                         WHEN '*' THEN  T0.""Account"" 
                         ELSE CASE WHEN CHARINDEX('-',T0.""Account"")> 0 THEN T0.""Account""  ELSE CONCAT(T0.""Account"",'-',T0.""ControlKey"") END END ""Conta"", 
                                                              
                         CASE ISNULL(T0.""BranchChk"", '*') 
                         WHEN '*' THEN  T0.""Branch"" 
                         ELSE CASE WHEN CHARINDEX('-',T0.""Branch"")> 0 THEN T0.""Branch""  ELSE CONCAT(T0.""Branch"",'-',T0.""BranchChk"") END END ""Agencia"",
                                                         
                         T0.""BankCode"" As ""Banco"",
                         
                         T0.""CardCode"" AS ""Nº PN""

                        FROM OCRB T0  
                        WHERE ""CardCode"" = $[{TabelaNomeOPch}.CardCode]) T2 WHERE T2.""Banco"" = $[{campoBanco}] AND T2.""Agencia"" = $[{campoAgencia}]";
        }

        /// <summary>
        /// HANA bank lookup with the same rows and columns. IFNULL replaces ISNULL and LOCATE
        /// replaces CHARINDEX, and CONCAT is nested because HANA's CONCAT takes exactly two
        /// arguments.
        /// </summary>
        private string QueryBancoHana()
        {
            return @"SELECT
                       T0.""BankCode"" As ""Banco"",
                      
                       CASE IFNULL(T0.""BranchChk"", '*') 
                       WHEN '*' THEN  T0.""Branch"" 
                       ELSE CASE WHEN LOCATE(T0.""Branch"",'-') > 0 THEN T0.""Branch""  ELSE CONCAT(CONCAT(T0.""Branch"",'-'),T0.""BranchChk"") END END ""Agencia"",
                      
                       CASE IFNULL(T0.""ControlKey"", '*') 
                       WHEN '*' THEN  T0.""Account"" 
                       ELSE CASE WHEN LOCATE(T0.""Account"",'-')> 0 THEN T0.""Account""  ELSE CONCAT(CONCAT(T0.""Account"",'-'),T0.""ControlKey"") END END ""Conta"", 
                         
                       T0.""CardCode"" AS ""Nº PN""

                    FROM OCRB T0
                     WHERE T0.""CardCode"" = $[OPCH.CardCode]";
        }
        
        /// <summary>
        /// HANA agency lookup with the same filter shape as QueryAgenciaSql; campoBanco is pasted
        /// into the $[...] reference.
        /// </summary>
        private string QueryAgenciaHana(string campoBanco)
        {
            return $@"SELECT * FROM (SELECT
                       CASE IFNULL(T0.""BranchChk"", '*') 
                       WHEN '*' THEN  T0.""Branch"" 
                       ELSE CASE WHEN LOCATE(T0.""Branch"",'-') > 0 THEN T0.""Branch""  ELSE CONCAT(CONCAT(T0.""Branch"",'-'),T0.""BranchChk"") END END ""Agencia"",
                     
                       CASE IFNULL(T0.""ControlKey"", '*') 
                       WHEN '*' THEN  T0.""Account"" 
                       ELSE CASE WHEN LOCATE(T0.""Account"",'-')> 0 THEN T0.""Account""  ELSE CONCAT(CONCAT(T0.""Account"",'-'),T0.""ControlKey"") END END ""Conta"", 
                       
                       T0.""BankCode"" As ""Banco"",
                         
                       T0.""CardCode"" AS ""Nº PN""

                    FROM OCRB T0
                     WHERE T0.""CardCode"" = $[{TabelaNomeOPch}.CardCode]) T2 WHERE T2.""Banco"" = $[{campoBanco}]";
        }
        
        /// <summary>
        /// HANA account lookup; as in QueryContaSql, the outer filter compares both the bank and
        /// the combined agency value.
        /// </summary>
        private string QueryContaHana(string campoBanco, string campoAgencia)
        {
            return $@"SELECT * FROM (SELECT
                       CASE IFNULL(T0.""ControlKey"", '*') 
                       WHEN '*' THEN  T0.""Account"" 
                       ELSE CASE WHEN LOCATE(T0.""Account"",'-')> 0 THEN T0.""Account""  ELSE CONCAT(CONCAT(T0.""Account"",'-'),T0.""ControlKey"") END END ""Conta"", 
                       
                       CASE IFNULL(T0.""BranchChk"", '*') 
                       WHEN '*' THEN  T0.""Branch"" 
                       ELSE CASE WHEN LOCATE(T0.""Branch"",'-') > 0 THEN T0.""Branch""  ELSE CONCAT(CONCAT(T0.""Branch"",'-'),T0.""BranchChk"") END END ""Agencia"", 
                      
                       T0.""BankCode"" As ""Banco"",
                         
                       T0.""CardCode"" AS ""Nº PN""

                    FROM OCRB T0
                     WHERE T0.""CardCode"" = $[{TabelaNomeOPch}.CardCode]) T2 WHERE T2.""Banco"" = $[{campoBanco}] AND T2.""Agencia"" = $[{campoAgencia}] ";
        }
        
        /// <summary>
        /// Only stores the three services and calls none of them, so the database type is read
        /// later, when searches are built.
        /// </summary>
        public TodosOsParametrosCriacaoDeCampoDeUsuario(ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap, ITodasAsConsultaFormatadaDoSap todasAsConsultaFormatadaDoSap, ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados)
        {
            _todosOsCamposDeUsuariosDoSap = todosOsCamposDeUsuariosDoSap;
            _todasAsConsultaFormatadaDoSap = todasAsConsultaFormatadaDoSap;
            _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
        }
        
        /// <summary>
        /// Form ids that every search is attached to; all searches created by this object share
        /// this one list instance.
        /// </summary>
        private readonly List<string> _formsIds = new List<string> { "141" };

        /// <summary>
        /// Runs the three steps in a fixed order. Each step is gated by its own flag, so any mix of
        /// flags works, and with every flag off nothing is written.
        /// </summary>
        public void CriarCamposDeUsuario(Parametro parametro)
        {
            CriarCamposParaPagamentoImpostoSeNecessario(parametro);
            CriarCamposParaPagamentoAutomaticoSeNecessario(parametro);
            CriarCamposParaInformarContaPagamentoDocumentoSeNecessario(parametro);
        }

        /// <summary>
        /// Adds three header fields on OPCH and binds a search to each one. The fields are created
        /// before their searches, and the searches go bank, agency, account because each later
        /// query reads the field filled before it.
        /// </summary>
        private void CriarCamposParaInformarContaPagamentoDocumentoSeNecessario(Parametro parametro)
        {
            if (!parametro.PermitirInformarContaPagamentoDocumento) return;
            const string banco = "IB_Banco";
            const string agencia = "IB_Agencia";
            const string conta = "IB_Conta";
            // Sizes are 10 characters for bank and agency and 15 for account, the same as the PCH6
            // fields IV_Banco, IV_Agencia and IV_Conta.
            List<CampoDeUsuarioDoSap> campos = new()
            {
                new CampoDeUsuarioDoSap { TableID = TabelaNomeOPch, AliasID = banco, Descr = "Banco Pagamento", EditSize = 10,
                    Type = TiposDeCamposDoSap.db_Alpha, SubType = SubTiposDeCamposDoSap.st_None
                },
                new CampoDeUsuarioDoSap { TableID = TabelaNomeOPch, AliasID = agencia, Descr = "Agência Pagamento", EditSize = 10,
                    Type = TiposDeCamposDoSap.db_Alpha, SubType = SubTiposDeCamposDoSap.st_None
                },
                new CampoDeUsuarioDoSap { TableID = TabelaNomeOPch, AliasID = conta, Descr = "Conta Pagamento", EditSize = 15,
                    Type = TiposDeCamposDoSap.db_Alpha, SubType = SubTiposDeCamposDoSap.st_None
                }
            };
            _todosOsCamposDeUsuariosDoSap.Incluir(null, campos.ToArray());
            // The bound field name has no table prefix, but references inside a query need one:
            // banco "IB_Banco" gives NomeDoCampo "U_IB_Banco", while the later filters read
            // $[OPCH.U_IB_Banco].
            CriarConsultaFormatadaBanco("U_" + banco);
            CriarConsultaFormatadaAgencia($"{TabelaNomeOPch}.U_{banco}", $"U_{agencia}");
            CriarConsultaFormatadaConta($"{TabelaNomeOPch}.U_{banco}", $"{TabelaNomeOPch}.U_{agencia}", $"U_{conta}");
            
        }

        /// <summary>
        /// Creates the ten PCH6 line fields, then binds the same chained searches to the line bank,
        /// agency and account fields.
        /// </summary>
        private void CriarCamposParaPagamentoAutomaticoSeNecessario(Parametro parametro)
        {
            if (!parametro.GerarPagamentoAutomatico) return;
            var campos = ObterCamposPagamentoAutomatico();
            CriarCamposQueNaoExiste(campos);
            // These aliases match the IV_Banco, IV_Agencia and IV_Conta entries in
            // ObterCamposPagamentoAutomatico, so each search fills a field created just above.
            const string banco = "IV_Banco";
            const string agencia = "IV_Agencia";
            const string conta = "IV_Conta";
            // The same three lookup queries as for the header fields, here bound to the PCH6
            // aliases. The bank and agency references point at PCH6; CardCode still comes from $[OPCH...].
            CriarConsultaFormatadaBanco("U_" + banco);
            CriarConsultaFormatadaAgencia($"{TabelaNomePch6}.U_{banco}", $"U_{agencia}");
            CriarConsultaFormatadaConta($"{TabelaNomePch6}.U_{banco}", $"{TabelaNomePch6}.U_{agencia}", $"U_{conta}");
        }

        /// <summary>
        /// Adds the fine and interest amount fields to PCH6 when its flag is on; both are float
        /// fields with the sum subtype, and no search is attached to them.
        /// </summary>
        private void CriarCamposParaPagamentoImpostoSeNecessario(Parametro parametro)
        {
            if (!parametro.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto)
                return;

            List<CampoDeUsuarioDoSap> campos = new()
            {
                new CampoDeUsuarioDoSap { TableID = TabelaNomePch6, AliasID = "IV_Multa", Descr = "Valor Multa", EditSize = 18,
                    Type = TiposDeCamposDoSap.db_Float, SubType = SubTiposDeCamposDoSap.st_Sum
                },
                new CampoDeUsuarioDoSap { TableID = TabelaNomePch6, AliasID = "IV_Juros", Descr = "Valor Juros", EditSize = 18,
                    Type = TiposDeCamposDoSap.db_Float, SubType = SubTiposDeCamposDoSap.st_Sum
                }
            };

            CriarCamposQueNaoExiste(campos);
        }

        /// <summary>
        /// Static because it uses only constants and enum metadata. Three of the fields carry a
        /// list of valid values and a default.
        /// </summary>
        private static List<CampoDeUsuarioDoSap> ObterCamposPagamentoAutomatico()
        {
            // IV_DataPagamento sets no EditSize, so it keeps whatever default CampoDeUsuarioDoSap
            // gives.
            return                 new List<CampoDeUsuarioDoSap>
                {
                    new CampoDeUsuarioDoSap
                    { TableID = TabelaNomePch6, AliasID = "IV_AutoPay", Descr = "Gerar pagamento automatico",
                        EditSize = 2, Type = TiposDeCamposDoSap.db_Alpha, SubType = SubTiposDeCamposDoSap.st_None,
                        ValoresValidos = ObterValoresValidosGerarPagamento(),
                        ValorPadrao = 2.ToString() },
                    new CampoDeUsuarioDoSap
                    { TableID = TabelaNomePch6, AliasID = "IV_DataPagamento", Descr = "Data do Pagamento",
                        Type = TiposDeCamposDoSap.db_Date, SubType = SubTiposDeCamposDoSap.st_None},
                    new CampoDeUsuarioDoSap
                    { TableID = TabelaNomePch6, AliasID = "IV_MeioPagto", Descr = "Meio de Pagamento",
                        EditSize = 2, Type = TiposDeCamposDoSap.db_Alpha, SubType = SubTiposDeCamposDoSap.st_None,
                        ValoresValidos = ObterValoresValidosMeioPagamento(), ValorPadrao = ((int)TiposDeMeioPagamento.Transferencia).ToString()},
                    new CampoDeUsuarioDoSap
                    { TableID = TabelaNomePch6, AliasID = "IV_ContratoID", Descr = "Contrato",
                        EditSize = 11, Type = TiposDeCamposDoSap.db_Numeric, SubType = SubTiposDeCamposDoSap.st_None},
                    new CampoDeUsuarioDoSap
                    { TableID = TabelaNomePch6, AliasID = "IV_StatusProcesso", Descr = "Status processamento",
                        EditSize = 2, Type = TiposDeCamposDoSap.db_Alpha, SubType = SubTiposDeCamposDoSap.st_None,
                        ValoresValidos = ObterValoresValidosStatusProcessamento(), 
                        ValorPadrao = "0" },
                    new CampoDeUsuarioDoSap
                    { TableID = TabelaNomePch6, AliasID = "IV_LogErro", Descr = "Logs de erro",
                        Type = TiposDeCamposDoSap.db_Alpha, EditSize = 100, SubType = SubTiposDeCamposDoSap.st_None},
                    new CampoDeUsuarioDoSap
                    { TableID = TabelaNomePch6, AliasID = "IV_Banco", Descr = "Banco",
                        EditSize = 10, Type = TiposDeCamposDoSap.db_Alpha, SubType = SubTiposDeCamposDoSap.st_None},
                    new CampoDeUsuarioDoSap
                    { TableID = TabelaNomePch6, AliasID = "IV_Agencia", Descr = "Agencia",
                        EditSize = 10, Type = TiposDeCamposDoSap.db_Alpha, SubType = SubTiposDeCamposDoSap.st_None},
                    new CampoDeUsuarioDoSap
                    { TableID = TabelaNomePch6, AliasID = "IV_Conta", Descr = "Conta",
                        EditSize = 15, Type = TiposDeCamposDoSap.db_Alpha, SubType = SubTiposDeCamposDoSap.st_None},
                    new CampoDeUsuarioDoSap
                    {
                        TableID = TabelaNomePch6, AliasID = "IV_NrTentaGerarPagamento", Descr = "Tentativas gerar pagamento",
                        EditSize = 2, Type = TiposDeCamposDoSap.db_Numeric, SubType = SubTiposDeCamposDoSap.st_None
                    }
                };
        }

        /// <summary>
        /// Turns every member of StatusProcessamentoEnum into a valid value, keyed by its integer
        /// as a string and labelled with its description. ToDictionary throws if two members give
        /// the same key. IV_StatusProcesso defaults to "0", which is a key here only if some member
        /// has the value 0.
        /// </summary>
        private static Dictionary<string, string> ObterValoresValidosStatusProcessamento()
        {
            return System.Enum.GetValues(typeof(StatusProcessamentoEnum))
                .Cast<StatusProcessamentoEnum>()
                .ToDictionary(e => ((int)e).ToString(), e => e.GetDescription());
        }

        /// <summary>
        /// Only the six members listed here become valid values for IV_MeioPagto. Keys are integer
        /// strings from To&lt;int&gt;(). The field's default is Transferencia's integer, built
        /// there with a cast, so it matches the first key here.
        /// </summary>
        private static Dictionary<string, string> ObterValoresValidosMeioPagamento()
        {
            var valoresValidos = new Dictionary<string, string>
            {
                {
                    $"{TiposDeMeioPagamento.Transferencia.To<int>()}",
                    TiposDeMeioPagamento.Transferencia.GetDescription()
                },
                {
                    $"{TiposDeMeioPagamento.Ted.To<int>()}",
                    TiposDeMeioPagamento.Ted.GetDescription()
                },
                {
                    $"{TiposDeMeioPagamento.Boleto.To<int>()}",
                    TiposDeMeioPagamento.Boleto.GetDescription()
                },
                {
                    $"{TiposDeMeioPagamento.DARF.To<int>()}",
                    TiposDeMeioPagamento.DARF.GetDescription()
                },
                {
                    $"{TiposDeMeioPagamento.GPS.To<int>()}",
                    TiposDeMeioPagamento.GPS.GetDescription()
                },
                {
                    $"{TiposDeMeioPagamento.PixTransferencia.To<int>()}",
                    TiposDeMeioPagamento.PixTransferencia.GetDescription()
                },
            };
            return valoresValidos;
        }

        /// <summary>
        /// Two valid values, Sim and Nao, keyed by their integers. IV_AutoPay defaults to "2",
        /// which is a valid key only if one of these two converts to 2.
        /// </summary>
        private static Dictionary<string, string> ObterValoresValidosGerarPagamento()
        {
            var valoresValidos = new Dictionary<string, string>
            {
                {
                    $"{SimNaoEnum.Sim.To<int>()}",
                    SimNaoEnum.Sim.GetDescription()
                },
                {
                    $"{SimNaoEnum.Nao.To<int>()}",
                    SimNaoEnum.Nao.GetDescription()
            }
            };
            return valoresValidos;
        }
        
        /// <summary>
        /// Builds the bank search in the syntax the connection reports and binds it to campoBanco
        /// on the listed forms.
        /// </summary>
        private void CriarConsultaFormatadaBanco(string campoBanco)
        {
            string query = _tiposDeConexaoComBancoDeDados.IsHana() ? QueryBancoHana() : QueryBancoSql();
            ConsultaFormatadaSap consulta = new()
            {
                Categoria = "TortaRia",
                Nome = "Bancos do Parceiro",
                QuerySql = query,
                FormularioIds = _formsIds,
                NomeDoCampo = campoBanco
            };
            // All three searches share the category "TortaRia" and differ by name and by the field
            // they fill.
            _todasAsConsultaFormatadaDoSap.Incluir(consulta);
        }
        
        /// <summary>
        /// campoBanco is a TABLE.U_Field reference pasted into the query text, while campoAgencia
        /// is the bare field name that the search fills.
        /// </summary>
        private void CriarConsultaFormatadaAgencia(string campoBanco, string campoAgencia)
        {
            string query = _tiposDeConexaoComBancoDeDados.IsHana() ? QueryAgenciaHana(campoBanco) : QueryAgenciaSql(campoBanco);
            ConsultaFormatadaSap consulta = new()
            {
                Categoria = "TortaRia",
                Nome = "Agencias do Parceiro",
                QuerySql = query,
                FormularioIds = _formsIds,
                NomeDoCampo = campoAgencia
            };

            _todasAsConsultaFormatadaDoSap.Incluir(consulta);
        }

        /// <summary>
        /// Both reference arguments go into the query text; campoConta is the field the search
        /// fills.
        /// </summary>
        private void CriarConsultaFormatadaConta(string campoBanco, string campoAgencia, string campoConta)
        {
            string query = _tiposDeConexaoComBancoDeDados.IsHana() ? QueryContaHana(campoBanco, campoAgencia) : QueryContaSql(campoBanco, campoAgencia);
            ConsultaFormatadaSap consulta = new()
            {
                Categoria = "TortaRia",
                Nome = "Contas Bancárias do Parceiro",
                QuerySql = query,
                FormularioIds = _formsIds,
                NomeDoCampo = campoConta
            };

            _todasAsConsultaFormatadaDoSap.Incluir(consulta);
        }
        
        /// <summary>
        /// Sends every description in a single call, with null as the first argument, the same call
        /// the OPCH step makes; this method does no existence check of its own.
        /// </summary>
        private void CriarCamposQueNaoExiste(List<CampoDeUsuarioDoSap> camosDeUsuario)
        {
            _todosOsCamposDeUsuariosDoSap.Incluir(null, camosDeUsuario.ToArray());
        }
    }
}
