/*
 * Maps ParametroCobranca onto a table whose base name "Parameter" gets an environment-specific
 * prefix from ITipoDeAmbiente. It reads and writes those rows through the inherited Repositorio
 * helpers, always against the database exposed by IBancoDeDadosAddon. Lookups key on company id,
 * user name and computer name. The "preferring computer" variants load every row for the company
 * and user, then pick the row for the given computer in memory, falling back to the first row of
 * that company. Inserts return the generated identity converted to Int32.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ParametrosCobranca
{
    public class TodosOsParametroCobranca : Repositorio<ParametroCobranca>, ITodosOsParametroCobranca
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
        /// <summary>
        /// Holds only the base name until the constructor replaces it with the prefixed name that
        /// the mapping below uses.
        /// </summary>
        private readonly String _nomeDaTabela = "Parameter";

        public TodosOsParametroCobranca(IControleDeTransacao controleDeTransacao, 
                                        IBancoDeDadosAddon bancoDeDadosAddon,
                                        ITipoDeAmbiente tipoDeAmbiente,
                                        MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
            _nomeDaTabela = tipoDeAmbiente.ObterPrefixoDeTabelaCobranca(_nomeDaTabela);
        }

        /// <summary>
        /// ID is mapped as primary key and identity, so the database generates it; that generated
        /// value is what Incluir returns.
        /// </summary>
        protected override void DefinirExtrutura(LinqToDB.Mapping.FluentMappingBuilder fluentMappingBuilder)
        {
            fluentMappingBuilder.Entity<ParametroCobranca>()
                .HasTableName(_nomeDaTabela)
                .Property(p => p.Id).HasColumnName("ID").IsPrimaryKey().IsIdentity()
                .Property(p => p.Computador).HasColumnName("Computer")
                .Property(p => p.EmpresaId).HasColumnName("CompanyID")
                .Property(p => p.Usuario).HasColumnName("UserName")
                .Property(p => p.GerarBoletoAutomaticamente).HasColumnName("AutoCreateBOE")
                .Property(p => p.ImprimirBoletoComANota).HasColumnName("AutoPrintBOE")
                .Property(p => p.NaoExibirDocumentoImpresso).HasColumnName("ProceNoShowDocPrintedssError")
                .Property(p => p.NaoExibirJanelaDeImpressao).HasColumnName("NoShowPrinterBox")
                .Property(p => p.ImpressoraDeDocumento).HasColumnName("PrinterDocument")
                .Property(p => p.ImpressoraDeBoleto).HasColumnName("PrinterBOE")
                .Property(p => p.ModeloId).HasColumnName("ModelID")
                .Property(p => p.Serie).HasColumnName("SeriesStr")
                .Property(p => p.Projeto).HasColumnName("PrjCode")
                .Property(p => p.ImprimirDanfeJuntoComBoleto).HasColumnName("PrintDanfe")
                .Property(p => p.NumeroCopiaBoleto).HasColumnName("NrPrintBoe")
                .Property(p => p.NumeroCopiaDanfe).HasColumnName("NrPrintDanfe")
                .Property(p => p.NaoExibirParcelaNaoGeradaBoleto).HasColumnName("NaoExibirParcelaNaoGeradaBoleto")
                .Property(p => p.ExibirParcelas).HasColumnName("ExibirParcelas")
                .Property(p => p.VisualizarBoletosNoCentroDeImpressaoAposGerados).HasColumnName("VisualizarBoletosNoCentroDeImpressaoAposGerados");
        }

        /// <summary>
        /// Exact match on company, user and computer, all three as equality tests.
        /// </summary>
        public ParametroCobranca ObterPor(Int32 empresaId, String usuarioNome, String computador)
        {
            return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, p => p.EmpresaId == empresaId && p.Usuario == usuarioNome && p.Computador == computador);
        }

        /// <summary>
        /// empresasIds.Contains becomes an IN condition in the query; the computer must match
        /// exactly, so a company may contribute zero or several rows.
        /// </summary>
        public List<ParametroCobranca> ObterPor(List<int> empresasIds, string usuarioNome, string computador)
        {
            return Executar(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                var tabela = ObterTabela(db);
                return tabela.Where(x => empresasIds.Contains(x.EmpresaId) && x.Usuario == usuarioNome && x.Computador == computador).ToList();
            });
        }

        /// <summary>
        /// Computer is left out of the database query so that rows from other computers are still
        /// available as a fallback. Example: company 5, user "ana" has rows for "PC1" and "PC2";
        /// asking for "PC2" returns that row, asking for "PC3" returns whichever row the query
        /// returned first.
        /// </summary>
        public ParametroCobranca ObterPreferindoComputador(int empresaId, string usuarioNome, string computador)
        {
            var parametros = Executar(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                var tabela = ObterTabela(db);
                return tabela.Where(x => x.EmpresaId == empresaId && x.Usuario == usuarioNome).ToList();
            });

            return ObterDoComputadorOuOPrimeiro(parametros, computador);
        }


        /// <summary>
        /// Result has at most one entry per company, and only for companies that have any rows for
        /// the user; companies without rows are simply absent.
        /// </summary>
        public List<ParametroCobranca> ObterPreferindoComputador(List<int> empresasIds, string usuarioNome, string computador)
        {
            var parametros = Executar(_bancoDeDadosAddon.BancoDeDados, db =>
            {
                var tabela = ObterTabela(db);
                return tabela.Where(x => empresasIds.Contains(x.EmpresaId) && x.Usuario == usuarioNome).ToList();
            });

            return parametros.GroupBy(x => x.EmpresaId)
                             .Select(parametrosDaEmpresa => ObterDoComputadorOuOPrimeiro(parametrosDaEmpresa.ToList(), computador))
                             .ToList();
        }

        /// <summary>
        /// Returns null only when the list is empty; the fallback depends on the order in which
        /// rows arrived.
        /// </summary>
        private static ParametroCobranca ObterDoComputadorOuOPrimeiro(List<ParametroCobranca> parametros, String computador)
        {
            var parametro = parametros.FirstOrDefault(x => x.Computador == computador);
            return parametro ?? parametros.FirstOrDefault();
        }

        /// <summary>
        /// Convert.ToInt32 throws OverflowException if the identity value exceeds the Int32 range.
        /// </summary>
        public Int32 Incluir(ParametroCobranca parametro)
        {
            var id = IncluirComIdentity(_bancoDeDadosAddon.BancoDeDados, parametro);
            return Convert.ToInt32(id);
        }

        public void Atualizar(ParametroCobranca parametro)
        {
            Atualizar(_bancoDeDadosAddon.BancoDeDados, parametro);
        }

        public void Remover(ParametroCobranca parametro)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, parametro);
        }
    }
}
