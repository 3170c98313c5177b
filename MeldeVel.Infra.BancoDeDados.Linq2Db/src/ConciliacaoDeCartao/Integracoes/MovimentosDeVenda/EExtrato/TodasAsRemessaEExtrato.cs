/*
 * Persists e-Extrato remittances and turns a remittance's lines into a file made of one header
 * record followed by one data record per grouped sale. GerarArquivo writes the file to disk and
 * reads it back, while GerarArquivoEmMemoria builds the same records as a string. Both hand the
 * bytes to IncluirArquivoNaRemessa, which stores them as an ArquivoCobranca and stamps the
 * remittance with its id, status and name. SalvarArquivo later writes those stored bytes back to a
 * path. The remittance's own reads, inserts, updates and deletes all target
 * _empresaLogada.CompanyDb.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileHelpers;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Layouts;
using Path = System.IO.Path;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato
{
    public class TodasAsRemessaEExtrato(
        IControleDeTransacao controleDeTransacao,
        IEmpresaLogada empresaLogada,
        ITodosOsDeArquivosCobranca todosOsDeArquivosCobranca,
        MapeamentoCache mapeamentoCache
    ) : Repositorio<RemessaEExtrato>(controleDeTransacao, mapeamentoCache), ITodasAsRemessaEExtrato
    {
        private readonly IEmpresaLogada _empresaLogada = empresaLogada;
        private readonly ITodosOsDeArquivosCobranca _todosOsDeArquivosCobranca = todosOsDeArquivosCobranca;
        /// <summary>
        /// Table name is derived once from the entity name through PrefixoDeTabela and reused by
        /// the mapping.
        /// </summary>
        private readonly string _nomeDaTabela = nameof(RemessaEExtrato).PrefixoDeTabela();

        /// <summary>
        /// StatusEnum is ignored, so it has no column; Id is an identity primary key, so the
        /// database assigns it on insert.
        /// </summary>
        protected override void DefinirExtrutura(LinqToDB.Mapping.FluentMappingBuilder fluentMappingBuilder)
        {
            fluentMappingBuilder
                .Entity<RemessaEExtrato>()
                .HasTableName(_nomeDaTabela)
                .Ignore(p => p.StatusEnum)
                .Property(p => p.Id)
                .IsPrimaryKey()
                .IsIdentity();
        }

        /// <summary>
        /// Lets outside code apply this entity's mapping to a shared builder.
        /// </summary>
        public void MapearExtrutura(LinqToDB.Mapping.FluentMappingBuilder fluentMapping)
        {
            DefinirExtrutura(fluentMapping);
        }

        public RemessaEExtrato? ObterPor(int id)
        {
            return ObterSimplesPor(_empresaLogada.CompanyDb, s => s.Id == id);
        }

        /// <summary>
        /// Filters are combined with AND; with no filters, or when no filter yields an expression,
        /// every remittance of the company is returned.
        /// </summary>
        public List<RemessaEExtrato> ObterPor(params IFiltroRemessaEExtrato[] filtros)
        {
            var todosOsFiltros = ObterExpressaoDeFiltro(filtros);

            return Executar(_empresaLogada.CompanyDb, (db) =>
            {
                var res = ObterTabela<RemessaEExtrato>(db)
                    .Select(rem => rem);

                // The expression is applied to the query before ToList, so LinqToDB can translate
                // it to SQL instead of filtering in memory.
                return todosOsFiltros == null ? res.ToList() : res.Where(todosOsFiltros).ToList();
            });
        }
        
        /// <summary>
        /// Filters whose expression is null are skipped; for three filters where the middle one
        /// returns null, the result is the first AND the third.
        /// </summary>
        private static System.Linq.Expressions.Expression<Func<RemessaEExtrato, bool>>? ObterExpressaoDeFiltro(params IFiltroRemessaEExtrato[] filtros)
        {
            System.Linq.Expressions.Expression<Func<RemessaEExtrato, bool>>? todosOsFiltros = null;

            foreach (var filtro in filtros)
            {
                var expressaoDoFiltro = filtro.ObterExpressaoLambdaParaFiltro();

                if (expressaoDoFiltro != null)
                    todosOsFiltros = todosOsFiltros != null ? todosOsFiltros.CombinarComAClausulaAnd(expressaoDoFiltro) : expressaoDoFiltro;
            }

            return todosOsFiltros;
        }
        
        /// <summary>
        /// Returns the id the database generated, converting IncluirComIdentity's result to int.
        /// </summary>
        public int Incluir(RemessaEExtrato remessa)
        {
            var res = IncluirComIdentity(_empresaLogada.CompanyDb, remessa);
            return Convert.ToInt32(res);
        }
        
        public void Atualizar(RemessaEExtrato remessa)
        {
            Atualizar(_empresaLogada.CompanyDb, remessa);
        }

        public void Remover(int id)
        {
            // Deletes by id in one statement without loading the row; the lambda returns null
            // because no value is needed.
            ExecutarComBancoETabela<RemessaEExtrato>(_empresaLogada.CompanyDb, (db, table) =>
            {
                table.Where(x => x.Id == id).Delete();
                return null;
            });
        }
        
        /// <summary>
        /// The file is written to disk first and then read back, so the stored bytes are what was
        /// written; the given path is returned unchanged.
        /// </summary>
        public string GerarArquivo(RemessaEExtrato remessa, string caminhoDoArquivo)
        {
            CriarGeradorEGerarArquivo(caminhoDoArquivo, remessa);
            
            var nomeDoArquivo = Path.GetFileName(caminhoDoArquivo);
            // GetExtension keeps the leading dot and is empty when the name has no extension.
            var tipo = Path.GetExtension(caminhoDoArquivo);
            var conteudoDoArquivo = File.ReadAllBytes(caminhoDoArquivo);
            
            IncluirArquivoNaRemessa(remessa, nomeDoArquivo, tipo, conteudoDoArquivo);
            return caminhoDoArquivo;
        }
        
        /// <summary>
        /// Builds the same records as GerarArquivo without touching the disk.
        /// </summary>
        public ArquivoCobranca GerarArquivoEmMemoria(RemessaEExtrato remessa, string nomeDoArquivo)
        {
            var gerador = CriarGeradorDeArquivo();
            var CRLF = gerador.WriteString(ObterListaDeRegistroParaOArquivo(remessa));
            // The encoding preamble (the UTF-8 byte-order mark for Encoding.UTF8) goes in front of
            // the text bytes.
            var conteudoDoArquivo = gerador.Encoding.GetPreamble().Concat(gerador.Encoding.GetBytes(CRLF)).ToArray();
            
            return IncluirArquivoNaRemessa(remessa, nomeDoArquivo, Path.GetExtension(nomeDoArquivo), conteudoDoArquivo);
        }

        /// <summary>
        /// Saves the content through the file repository, then changes the remittance only in
        /// memory: ArquivoId, status Gerado and file name are not persisted here, so Atualizar is
        /// needed to store them. Data uses local time.
        /// </summary>
        private ArquivoCobranca IncluirArquivoNaRemessa(RemessaEExtrato remessa, string nomeDoArquivo, string tipo, byte[] conteudoDoArquivo)
        {
            var arquivo = new ArquivoCobranca
            {
                Data = DateTime.Now,
                Nome = nomeDoArquivo,
                Conteudo = conteudoDoArquivo,
                Tipo = tipo
            };
            
            var idDoArquivoCobranca = _todosOsDeArquivosCobranca.Incluir(arquivo);
            
            remessa.ArquivoId = idDoArquivoCobranca;
            remessa.StatusEnum = RemessaVendaCartaoStatusEnum.Gerado;
            remessa.NomeDoArquivo = nomeDoArquivo;
            
            return arquivo;
        }

        private void CriarGeradorEGerarArquivo(string caminhoArquivo, RemessaEExtrato remessa)
        {
            var engine = CriarGeradorDeArquivo();
            var br = ObterListaDeRegistroParaOArquivo(remessa);
            
            engine.WriteFile(caminhoArquivo, br);
        }

        private static MultiRecordEngine CriarGeradorDeArquivo()
        {
            // The engine handles two record types, header and data, and writes UTF-8.
            var engine = new MultiRecordEngine(typeof(EExtratoCabecalhoLay), typeof(EExtratoDadosLay));
            engine.Encoding = System.Text.Encoding.UTF8;

            return engine;
        }

        /// <summary>
        /// The first record is always the header with literal column titles; each group of lines
        /// then becomes one data record, so the output has one record more than there are groups.
        /// </summary>
        private List<object> ObterListaDeRegistroParaOArquivo(RemessaEExtrato remessa)
        {
             List<object> br = [];
             var cabecalho = new EExtratoCabecalhoLay
             {
                 Data = "Data",
                 Nsu = "Nsu",
                 Autorizacao = "Autorizacao",
                 NsuTef = "NSU_TEF",
                 Tid = "TID",
                 Valor = "Valor",
                 Plano = "Plano",
                 Parcela = "parcela",
                 Rede = "Rede",
                 Bandeira = "Bandeira",
                 Loja = "Loja",
                 Estabelacimento = "Estabelacimento",
                 Cliente = "Cliente",
                 Caixa = "Caixa",
                 Produto = "Produto"
             };
             
             br.Add(cabecalho);

             // Lines sharing these keys collapse into one record. A null Autorizacao or Bandeira
             // becomes "", and Bandeira loses its leading zeros, so "003" and "3" with the other
             // keys equal fall into the same group.
             var linhasAgrupadas = remessa.Linhas.GroupBy(
                 x => new
                 {
                     x.Nsu,
                     x.NsuTef,
                     Autorizacao = x.Autorizacao ?? "",
                     x.Estabelecimento,
                     Bandeira = x.Bandeira?.TrimStart('0') ?? "",
                     x.Plano,
                     x.Rede
                 });

             foreach (var group in linhasAgrupadas)
             {
                 // A group counts as debit when its greatest Produto is "D"; debit records get an
                 // empty Autorizacao and Plano "1".
                 var debitoOuCredito = group.Max(g=> g.Produto) == "D";
                 
                 // Fields outside the key take the group maximum; Valor is the group sum formatted
                 // with "N2" in the current culture, e.g. lines of 50 and 25.5 give "75.50" under
                 // en-US.
                 EExtratoDadosLay linha = new()
                 {
                     Data = group.Max(g => g.Data),
                     Nsu = group.Key.Nsu,
                     Autorizacao = debitoOuCredito ? "" : group.Key.Autorizacao ?? "",
                     NsuTef = group.Key.NsuTef,
                     Tid = group.Max(g => g.Tid),
                     Valor = group.Sum(g => g.Valor).ToString("N2"),
                     Plano = debitoOuCredito ? "1" : group.Key.Plano.ToString(),
                     Parcela = group.Max(g => g.Parcela),
                     Rede = group.Key.Rede,
                     Bandeira = group.Key.Bandeira?.TrimStart('0'),
                     Loja = group.Max(g => g.Loja),
                     Estabelacimento = group.Key.Estabelecimento,
                     Cliente = group.Max(g => g.Cliente),
                     Caixa = group.Max(g=>g.Caixa),
                     Produto = group.Max(g=>g.Produto)
                 };
                 
                 br.Add(linha);
             }

            return br;
        }

        /// <summary>
        /// Loads the ArquivoCobranca stored under the remittance's ArquivoId and writes its bytes
        /// only when there is content; the path is returned even if nothing was written.
        /// </summary>
        public string SalvarArquivo(RemessaEExtrato remessa, string caminhoDoArquivo)
        {
            var arquivo = _todosOsDeArquivosCobranca.ObterPor(remessa.ArquivoId);
            if (arquivo.Conteudo.Length > 0)
                File.WriteAllBytes(caminhoDoArquivo, arquivo.Conteudo);
            
            return caminhoDoArquivo;
        }
    }
}
