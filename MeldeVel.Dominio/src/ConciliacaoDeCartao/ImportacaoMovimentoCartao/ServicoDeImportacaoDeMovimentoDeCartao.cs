/*
 * Turns card acquirer statements into pending import headers with lines, and later approves those
 * imports into card movements, undoes that approval or deletes them. Data comes from a file path,
 * from a stream, or from a web service queried one day at a time per authorization key. Every path
 * goes through the shared _conciliacaoCartao object: its properties are set before
 * LeiaRetornoConciliacao and read back after it. Each transaction is routed by operation type to a
 * formatter that builds one or more lines, using operator-specific lookup lists held in fields
 * during the fill. Each import is saved in its own transaction, and approval, undo and removal
 * each run in one transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using MeldeVel.Dominio.ConciliacaoDeCartao.Bandeiras;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.MotivoDeAjuste;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Dominio.ConciliacaoDeCartao.StatusDeCredito;
using MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeAjuste;
using MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeCaptura;
using MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeTransacao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao
{
    /// <summary>
    /// Imports card statements from files, streams or day-by-day web-service calls into pending
    /// import lines, and approves, undoes or removes them. The instance keeps per-operator lookup
    /// lists in fields and drives a shared _conciliacaoCartao, so one instance must not run two
    /// imports at once.
    /// </summary>
    public class ServicoDeImportacaoDeMovimentoDeCartao : IServicoDeImportacaoDeMovimentoDeCartao
    {
        #region Campos

        /// <summary>
        /// Source of the scopes that wrap each import save, each approval, each approval undo and
        /// each removal. Every block that uses one finishes with Complete.
        /// </summary>
        private readonly IControleDeTransacao _controleDeTransacao;
        /// <summary>
        /// Reader shared by all import paths and by ObterCredenciamento. Its properties carry the
        /// input of a read (operator, layout, credentials, date) and also its output (transactions,
        /// file name, JSON returns, imported names). Calls that use it on one instance must
        /// therefore not overlap.
        /// </summary>
        private readonly IConciliacaoCartao _conciliacaoCartao;
        /// <summary>
        /// Supplies the user name stored on each new header when ChamadoPeloServico is false.
        /// </summary>
        private readonly IUsuarioConectado _usuarioConectado;
        /// <summary>
        /// Loads contract products by contract code. The result replaces _listaDeProdutosDoContrato
        /// once per branch contract during the fill.
        /// </summary>
        private readonly ITodosOsProdutosDoContrato _todosOsProdutosDoContrato;
        /// <summary>
        /// These six repositories are queried for each operator found in the data, keyed by
        /// consolidator and operator. Their results overwrite the matching _lista fields below.
        /// </summary>
        private readonly ITodasAsBandeiras _todasAsBandeiras;
        private readonly ITodosTiposDeTransacao _todosTiposDeTransacao;
        private readonly ITodosTiposDeAjuste _todosTiposDeAjuste;
        private readonly ITodosMotivosDeAjuste _todosMotivosDeAjuste;
        private readonly ITodosTiposDeCaptura _tiposDeCaptura;
        private readonly ITodosStatusDeCreditoDaOperadora _todosStatusDeCreditoDaOperadora;
        /// <summary>
        /// Header store. It inserts imports and returns their ids, answers the database duplicate
        /// check by file name, lists already imported names per layout, and loads, updates and
        /// removes headers.
        /// </summary>
        private readonly ITodasImportacaoDeMovimentoDeCartao _todasImportacaoDeMovimentoDeCartao;
        /// <summary>
        /// Line store. It inserts lines in batches, loads them by import id, updates status in
        /// bulk, saves notes and deletes lines by import id.
        /// </summary>
        private readonly ITodasImportacaoDeMovimentoDeCartaoLinha _todasImportacaoDeMovimentoDeCartaoLinha;
        /// <summary>
        /// Card movements created on approval. They are inserted in chunks there, and looked up by
        /// source line and deleted when an approval is undone.
        /// </summary>
        private readonly ITodosMovimentoDeCartao _todosMovimentoDeCartao;
        /// <summary>
        /// Positional layout identifier, used for any name whose extension is not .json. The JSON
        /// identifier below handles .json names, and both are called with either a path or a name
        /// and a stream.
        /// </summary>
        private readonly IConciliacaoDeCartaoIdentificaLayout _conciliacaoDeCartaoIdentificaLayout;
        private readonly IConciliacaoDeCartaoIdentificaLayoutJson _conciliacaoDeCartaoIdentificaLayoutJson;
        /// <summary>
        /// Contract service used in the fill to list all contracts, to load a template contract
        /// with its lines and to create clones for unknown branch numbers. Approval also uses it to
        /// load contracts by code.
        /// </summary>
        private readonly IServicoDeContratoDeCartaoDeCredito _servicoDeContratoDeCartaoDeCredito;
        /// <summary>
        /// Operator lookup within a consolidator. A code in the data with no operator aborts the
        /// whole fill for that import.
        /// </summary>
        private readonly ITodasAsOperadoras _todasAsOperadoras;
        /// <summary>
        /// Consolidators looked up by code, either from a layout's operator code or from a
        /// contract's consolidator code.
        /// </summary>
        private readonly ITodosConsolidadorDeCartao _todosConsolidadorDeCartao;
        /// <summary>
        /// Filter whose ImportacaoLinhaIds list is overwritten for each batch while an approval is
        /// undone. Being a field, it keeps the last batch's ids after the undo ends.
        /// </summary>
        private readonly IFiltraMovimentoDeCartaoPorImportacaoLinhaId _filtraMovimentoDeCartaoPorImportacaoLinhaId;
        /// <summary>
        /// File helper for automatic runs. It lists the consolidator's return directory and moves
        /// each file to the imported or the error folder.
        /// </summary>
        private readonly IServicoDeInfraArquivo _servicoDeInfraArquivo;
        /// <summary>
        /// Builds web-service origins in a keyed collection. Automatic runs compare the part of
        /// each key before the first '-' with the consolidator code.
        /// </summary>
        private readonly IFabricaDeOrigemDeImportacaoDeCartao _fabricaDeOrigemDeImportacaoDeCartao;
        /// <summary>
        /// Contract store used to find the consolidator's contracts before saving, and to persist
        /// refreshed web-service keys.
        /// </summary>
        private readonly ITodosOsContratosDeCartaoDeCredito _todosOsContratosDeCartaoDeCredito;
        /// <summary>
        /// Stores the raw JSON returns of each import, and deletes them by import id when the
        /// import is removed.
        /// </summary>
        private readonly ITodosOsMovimentoDeCartaoHistorico _todosMovimentoDeCartaoHistorico;
        /// <summary>
        /// These lists are reloaded for each operator while lines are being filled, and the Obter*
        /// helpers read them.
        /// </summary>
        private List<ProdutoDoContrato> _listaDeProdutosDoContrato;
        /// <summary>
        /// Brands of the operator being filled. For own-layout consolidators of the
        /// acquirer-and-operator kind they are keyed by the operator's consolidator code rather
        /// than its own code.
        /// </summary>
        private List<BandeiraDaOperadora> _listaDeBandeiras;
        private List<TipoDeTransacaoDaOperadora> _listaDeTipoDeTransacao;
        private List<TipoDeAjusteDaOperadora> _listaDeTipoDeAjuste;
        private List<MotivoDeAjusteDaOperadora> _listaDeMotivoDeAjuste;
        private List<StatusDeCreditoDaOperadora> _listaStatusDeCreditoDaOperadora;
        private List<TipoDeCapturaDaOperadora> _listaDeTipoDeCaptura;
        /// <summary>
        /// Holds every operator of the consolidator, not only the current one, so ObterOperadora
        /// can format the code of any transaction in the data.
        /// </summary>
        private List<OperadoraDeCartao> _listaDeOperadoras;

        private const int NumeroZero = 0;

        #endregion

        #region Propriedades

        /// <summary>
        /// When set, imports are recorded under the user "SERVIÇO".
        /// </summary>
        public bool ChamadoPeloServico { get; set; }
        /// <summary>
        /// Optional callback used by automatic file imports when a file fails. It receives a joined
        /// message text and the exception, and nothing is logged when it is null.
        /// </summary>
        public Action<string, object> LogDeErroServico { get; set; }

        #endregion

        /// <summary>
        /// Only stores the dependencies. Nothing is loaded here, so the lookup list fields stay
        /// null until a fill assigns them.
        /// </summary>
        public ServicoDeImportacaoDeMovimentoDeCartao(IControleDeTransacao controleDeTransacao,
            IConciliacaoCartao conciliacaoCartao,
            IUsuarioConectado usuarioConectado,
            ITodosOsProdutosDoContrato todosOsProdutosDoContrato,
            ITodasAsBandeiras todasAsBandeiras,
            ITodosTiposDeTransacao todosTiposDeTransacao,
            ITodosTiposDeAjuste todosTiposDeAjuste,
            ITodosMotivosDeAjuste todosMotivosDeAjuste,
            ITodosTiposDeCaptura tiposDeCaptura,
            ITodosStatusDeCreditoDaOperadora todosStatusDeCreditoDaOperadora,
            ITodasImportacaoDeMovimentoDeCartao todasImportacaoDeMovimentoDeCartao,
            ITodasImportacaoDeMovimentoDeCartaoLinha todasImportacaoDeMovimentoDeCartaoLinha,
            ITodosMovimentoDeCartao todosMovimentoDeCartao,
            IConciliacaoDeCartaoIdentificaLayout conciliacaoDeCartaoIdentificaLayout,
            IServicoDeContratoDeCartaoDeCredito servicoDeContratoDeCartaoDeCredito,
            ITodasAsOperadoras todasAsOperadoras, ITodosConsolidadorDeCartao todosConsolidadorDeCartao,
            IFiltraMovimentoDeCartaoPorImportacaoLinhaId filtraMovimentoDeCartaoPorImportacaoLinhaId,
            IServicoDeInfraArquivo servicoDeInfraArquivo,
            IFabricaDeOrigemDeImportacaoDeCartao fabricaDeOrigemDeImportacaoDeCartao,
            ITodosOsContratosDeCartaoDeCredito todosOsContratosDeCartaoDeCredito,
            ITodosOsMovimentoDeCartaoHistorico todosMovimentoDeCartaoHistorico,
            IConciliacaoDeCartaoIdentificaLayoutJson conciliacaoDeCartaoIdentificaLayoutJson)
        {
            _controleDeTransacao = controleDeTransacao;
            _conciliacaoCartao = conciliacaoCartao;
            _usuarioConectado = usuarioConectado;
            _todosOsProdutosDoContrato = todosOsProdutosDoContrato;
            _todasAsBandeiras = todasAsBandeiras;
            _todosTiposDeTransacao = todosTiposDeTransacao;
            _todosTiposDeAjuste = todosTiposDeAjuste;
            _todosMotivosDeAjuste = todosMotivosDeAjuste;
            _tiposDeCaptura = tiposDeCaptura;
            _todosStatusDeCreditoDaOperadora = todosStatusDeCreditoDaOperadora;
            _todasImportacaoDeMovimentoDeCartao = todasImportacaoDeMovimentoDeCartao;
            _todasImportacaoDeMovimentoDeCartaoLinha = todasImportacaoDeMovimentoDeCartaoLinha;
            _todosMovimentoDeCartao = todosMovimentoDeCartao;
            _conciliacaoDeCartaoIdentificaLayout = conciliacaoDeCartaoIdentificaLayout;
            _servicoDeContratoDeCartaoDeCredito = servicoDeContratoDeCartaoDeCredito;
            _todasAsOperadoras = todasAsOperadoras;
            _todosConsolidadorDeCartao = todosConsolidadorDeCartao;
            _filtraMovimentoDeCartaoPorImportacaoLinhaId = filtraMovimentoDeCartaoPorImportacaoLinhaId;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
            _fabricaDeOrigemDeImportacaoDeCartao = fabricaDeOrigemDeImportacaoDeCartao;
            _todosOsContratosDeCartaoDeCredito = todosOsContratosDeCartaoDeCredito;
            _todosMovimentoDeCartaoHistorico = todosMovimentoDeCartaoHistorico;
            _conciliacaoDeCartaoIdentificaLayoutJson = conciliacaoDeCartaoIdentificaLayoutJson;
        }

        /// <summary>
        /// Imports from a path, or from web-service origins when the list is given and the name is
        /// empty. Returns the id of the last import saved.
        /// </summary>
        public int Aberto(string fileName, TipoDeConciliacao tipoDeConciliacao = TipoDeConciliacao.Nenhuma,List<OrigemDeImportacaoDeCartao> origemDeImportacaoDeCartao = null, Action<int,int, string> barraProgresso = null)
        {
            // Both delegates run inside ImportarMovimentosDeCartao. As a result, layout
            // identification and reading failures are caught there and reported with the file name
            // or the web-service period.
            return ImportarMovimentosDeCartao(fileName, origemDeImportacaoDeCartao, barraProgresso,
                () => IdentificarArquivoPeloCaminho(fileName, tipoDeConciliacao),
                (consolidador, layoutDoArquivo) =>  ObterNovoImportacaoDeMovimentoDeCartao(fileName, consolidador, layoutDoArquivo, origemDeImportacaoDeCartao, barraProgresso));
        }

        /// <summary>
        /// Imports from a stream. The name is used only for layout detection, the duplicate check
        /// and the JSON choice.
        /// </summary>
        public int Aberto(string nomeDoArquivo, Stream conteudo, TipoDeConciliacao tipoDeConciliacao)
        {
            // No origins and no progress callback are passed, so this path produces exactly one
            // import, and its failures are reported under the given name.
            return ImportarMovimentosDeCartao(nomeDoArquivo, null, null,
                () => IdentificarArquivoPeloConteudo(nomeDoArquivo, conteudo, tipoDeConciliacao),
                (consolidador, layoutDoArquivo) => ObterNovoImportacaoPeloConteudo(nomeDoArquivo, conteudo, consolidador, layoutDoArquivo));
        }

        /// <summary>
        /// Resolves the layout and the consolidator for a path import, and runs the type and
        /// duplicate checks before any data is read.
        /// </summary>
        private (ConsolidadorDeCartao consolidador, ILayoutDeConciliacaoDeCartao layout) IdentificarArquivoPeloCaminho(string fileName, TipoDeConciliacao tipoDeConciliacao)
        {
            // An empty file name means the data will come from web-service origins. No layout is
            // identified and a blank consolidator is returned, to be resolved later from the
            // origins.
            if (string.IsNullOrEmpty(fileName))
                return (new ConsolidadorDeCartao(), null);
            
            // A .json extension (compared case-insensitively) chooses the JSON layout identifier.
            // Any other extension uses the positional layout identifier.
            var layoutDoArquivo = EhArquivoJson(fileName) ? _conciliacaoDeCartaoIdentificaLayoutJson.IdentiLayoutDeConciliacaoDeCartao(fileName) : _conciliacaoDeCartaoIdentificaLayout.IdentiLayoutDeConciliacaoDeCartao(fileName);
            // Validation runs before the tuple is returned, so an incompatible type or an
            // already-imported name stops the import before the file is read.
            return (ValidarArquivoIdentificado(fileName, layoutDoArquivo, tipoDeConciliacao), layoutDoArquivo);
        }

        /// <summary>
        /// Stream counterpart of the path identification, with no empty-name branch. The name
        /// chooses the JSON or the positional identifier and also feeds the duplicate check, while
        /// the layout is identified from the name and the stream together.
        /// </summary>
        private (ConsolidadorDeCartao consolidador, ILayoutDeConciliacaoDeCartao layout) IdentificarArquivoPeloConteudo(string nomeDoArquivo, Stream conteudo, TipoDeConciliacao tipoDeConciliacao)
        {
            var layoutDoArquivo = EhArquivoJson(nomeDoArquivo) ? _conciliacaoDeCartaoIdentificaLayoutJson.IdentiLayoutDeConciliacaoDeCartao(nomeDoArquivo, conteudo) : _conciliacaoDeCartaoIdentificaLayout.IdentiLayoutDeConciliacaoDeCartao(nomeDoArquivo, conteudo);
            return (ValidarArquivoIdentificado(nomeDoArquivo, layoutDoArquivo, tipoDeConciliacao), layoutDoArquivo);
        }

        /// <summary>
        /// Compares only the last extension. For example, "dados.JSON" matches, but
        /// "dados.json.txt" yields ".txt" and does not.
        /// </summary>
        private static bool EhArquivoJson(string nomeDoArquivo)
        {
            return Path.GetExtension(nomeDoArquivo).Equals(".json", StringComparison.OrdinalIgnoreCase);
        }
        
        /// <summary>
        /// Checks the layout type against the requested process, then loads the consolidator for
        /// the layout's operator code, rejects a name already imported for it, and returns that
        /// consolidator.
        /// </summary>
        private ConsolidadorDeCartao ValidarArquivoIdentificado(string nomeDoArquivo, ILayoutDeConciliacaoDeCartao layoutDoArquivo, TipoDeConciliacao tipoDeConciliacao)
        { 
            // A layout of type VendaEPagamento is accepted by any process. Other layouts must
            // match the requested type unless the request is Nenhuma.
            if (tipoDeConciliacao != TipoDeConciliacao.Nenhuma
                && layoutDoArquivo.TipoDeConciliacao != tipoDeConciliacao
                && layoutDoArquivo.TipoDeConciliacao != TipoDeConciliacao.VendaEPagamento)
            {
                // Both labels are used only for the message. For example, a Pagamento layout
                // opened from a Venda process reports Pagamento as the layout and Venda as the
                // process, and tells the user to open the Pagamento screen.
                var tipoDoLayout = ObterNomeDoTipoDeLayout(layoutDoArquivo.TipoDeConciliacao);
                var tipoProcesso = ObterNomeDoTipoDeLayout(tipoDeConciliacao);
                throw new Exception("Arquivo com layout do Tipo [ " + tipoDoLayout +
                                    " ] incompatível com o processo [ " + tipoProcesso + " ]!"
                                    + "\nAbra a tela de conciliação de " + tipoDoLayout + " para importar o arquivo!");
            }

            // The consolidator is reached through the operator code the layout carries, so the
            // layout decides whose import history the duplicate check consults.
            var consolidador = _todosConsolidadorDeCartao.ObterPor(layoutDoArquivo.OperadoraCodigo);
            // The check reads ArquivosImportados as the shared reader currently holds it, and
            // queries the database only when that list is empty.
            ValidaSeExisteImportacaoDeMovimentoDeCartaoParaArquivo(nomeDoArquivo, consolidador);
            return consolidador;
        }

        /// <summary>
        /// Identifies the layout, reads the data, requires a contract for the consolidator,
        /// refreshes stored keys, then saves each import. Errors from reading are thrown only after
        /// saving.
        /// </summary>
        private int ImportarMovimentosDeCartao(string fileName, List<OrigemDeImportacaoDeCartao> origemDeImportacaoDeCartao, Action<int, int, string> barraProgresso,
            Func<(ConsolidadorDeCartao, ILayoutDeConciliacaoDeCartao)> identificarArquivo,
            Func<ConsolidadorDeCartao, ILayoutDeConciliacaoDeCartao, Tuple<List<ImportacaoDeMovimentoDeCartao>,List<string>>> obterImportacoes)
        {
            try
            {
                var importacaoDeMovimentoCodigo = 0;
                // Identification runs first. For files it can already throw for a type mismatch or
                // a duplicate name, before anything is read.
                var identificacao = identificarArquivo();
                var consolidadorDeCartao = identificacao.Item1;
                var layoutDeConciliacao = identificacao.Item2;
                // Web-service imports pass an empty name, which yields a blank consolidator from
                // IdentificarArquivoPeloCaminho. The consolidator is then taken from the first
                // origin's layout operator. If both the name and the origin list are missing,
                // ObterPor receives null.
                consolidadorDeCartao = string.IsNullOrEmpty(consolidadorDeCartao?.Codigo)
                        ? _todosConsolidadorDeCartao.ObterPor(origemDeImportacaoDeCartao?[0]?.LayoutDeConciliacao.OperadoraCodigo) : consolidadorDeCartao;

                // Reading and line building happen here. Per-day and per-branch problems come back
                // in the error list rather than as exceptions, so the saving below still runs for
                // whatever was built.
                var tuple = obterImportacoes(consolidadorDeCartao, layoutDeConciliacao);

                var listaImportacao = tuple.Item1;
                var listaDeErros = tuple.Item2;
                
                // The consolidator must have at least one contract. The first one returned is used
                // only for the key refresh.
                var contratoDeCartao = _todosOsContratosDeCartaoDeCredito.ObterPorConsoliador(consolidadorDeCartao?.Codigo)?.FirstOrDefault() ??
                    throw new Exception("Não há um contrato vinculado à " + consolidadorDeCartao.Nome + 
                    " (" + consolidadorDeCartao.Codigo + ")" + ".\r\n Por favor, cadastre o contrato correspondente" +
                    " antes de tentar a importação novamente.");

                // The keys are set on a copy so the stored contract can serve as the baseline.
                // AtualizarChavesContratoCasoNecessario then persists only when the keys the
                // web-service client now holds differ from the stored ones.
                var contratoDeCartaoCopia = contratoDeCartao.Copy();

                // The raw key becomes an empty string rather than null. A null raw key together
                // with a null encrypted key leaves both empty, and nothing is written.
                contratoDeCartaoCopia.WsChaveAutorizacaoRawData = _conciliacaoCartao.WsChaveAutorizacaoRawData ?? string.Empty;
                // The encrypted key is copied as the reader holds it, so it can be null while the
                // raw key is an empty string.
                contratoDeCartaoCopia.WsChaveAutorizacaoEncryptedData = _conciliacaoCartao.WsChaveAutorizacaoEncryptedData;

                // This runs before any import is saved and is not inside the per-import
                // transaction blocks below, so those blocks do not cover the key update.
                AtualizarChavesContratoCasoNecessario(contratoDeCartaoCopia, contratoDeCartao);
                
                // Position counter for the progress callback. The callback receives the position,
                // the total number of imports and a message naming the file being saved.
                var contador = 0;
                foreach (var importacaoDeMovimento in listaImportacao)
                {
                    contador++;
                    barraProgresso?.Invoke(contador, listaImportacao.Count, "Aguarde...Gravando os dados do arquivo [" + importacaoDeMovimento.NomeDoArquivo + "] no banco de dados...");

                    // Each import, together with its lines and return history, is committed in its
                    // own transaction. An earlier import stays saved even if a later one in the
                    // same batch fails.
                    using (var controle = _controleDeTransacao.Crie())
                    {
                        // Incluir returns the new header id. The lines and the history both need
                        // this id before they can be stored.
                        importacaoDeMovimentoCodigo =
                            _todasImportacaoDeMovimentoDeCartao.Incluir(importacaoDeMovimento);

                        // The lines are created with ImportacaoId 0 and receive the new header id
                        // only after the header insert returns it.
                        importacaoDeMovimento.Linhas.ForEach(c => c.ImportacaoId = importacaoDeMovimentoCodigo);

                        int i = 0;
                        // Lines are inserted in batches of at most 5000. For example, 12000 lines
                        // go in as 5000, 5000 and 2000. The loop stops once i reaches the count,
                        // so an import with no lines inserts nothing.
                        var quantidadeMaximaDelinhas = 5000;
                        while (i < importacaoDeMovimento.Linhas.Count())
                        {
                            // Skip and Take copy the next slice into a new list, and the last
                            // slice can be shorter than 5000.
                            var linhasDeImportacaoDeMovimento = importacaoDeMovimento.Linhas
                                .Skip(i).Take(quantidadeMaximaDelinhas).ToList();
                            // Advancing by the slice's real size, not by a fixed 5000, keeps the
                            // position exact on the final, shorter slice.
                            i += linhasDeImportacaoDeMovimento.Count;

                            _todasImportacaoDeMovimentoDeCartaoLinha.Incluir(linhasDeImportacaoDeMovimento);
                        }

                        // History is stored inside the same transaction as its header and lines,
                        // tagged with the new header id.
                        SalvarRetornosDaImportacaoDeMovimentoDeCartao(importacaoDeMovimento.Historico, importacaoDeMovimentoCodigo);

                        // Completing here marks this import's work as done. An exception before
                        // this line leaves the block without Complete and goes to the outer catch.
                        controle.Complete();
                    }
                }

                // Errors collected while reading are raised only after every successful import has
                // been committed. The caller sees an exception even though some data was saved.
                if (listaDeErros.Any())
                {
                    // Each collected error becomes one line of the message, in the order the
                    // errors were added.
                    string mensagem = String.Join("\n", listaDeErros.Select(x => x));
                    // The joined error text is cut to 5000 characters before it is thrown.
                    throw new Exception(mensagem.MaxLength(5000));
                }

                // Only the id of the last import saved is returned. With several imports (one per
                // day of a web-service range) the earlier ids are not reported. The value stays 0
                // when nothing was saved.
                return importacaoDeMovimentoCodigo;
            }
            catch (Exception exception)
            {
                // Every failure is rethrown with context. File imports name the file. Web-service
                // imports name the first origin's URL and period. The original exception is kept
                // only as text in the message.
                var mensagem = origemDeImportacaoDeCartao == null ? "Não foi possivel importar o arquivo : " + Path.GetFileName(fileName) + "\nDetalhes: " +
                    exception.Message : "Não foi possivel importar os dados do WebService [" + origemDeImportacaoDeCartao[0]?.WsUrl + "] " +
                                        $"Para o periodo de {origemDeImportacaoDeCartao[0]?.DataDeOperacaoInicial:d} até {origemDeImportacaoDeCartao[0]?.DataDeOperacaoFinal:d}"
                                        + "\nDetalhes: " + exception.Message;
                throw new Exception(mensagem);
            }
        }
        
         /// <summary>
         /// Maps a conciliation type to the label used in the mismatch message. Any value outside
         /// the four listed cases throws ArgumentOutOfRangeException.
         /// </summary>
         private static string ObterNomeDoTipoDeLayout(TipoDeConciliacao layoutDoArquivo)
        {
            switch (layoutDoArquivo)
            {
                case TipoDeConciliacao.Venda:
                    return "Venda";
                case TipoDeConciliacao.Pagamento:
                    return "Pagamento";
                case TipoDeConciliacao.VendaEPagamento:
                    return "Venda e Pagamento";
                case TipoDeConciliacao.Nenhuma:
                    return "Nenhuma";
                default:
                    throw new ArgumentOutOfRangeException(nameof(layoutDoArquivo), layoutDoArquivo, null);
            }
        }

        /// <summary>
        /// Chooses between a single file read and the per-day web-service reads. It returns the
        /// imports together with the one error list that both paths fill.
        /// </summary>
        private Tuple<List<ImportacaoDeMovimentoDeCartao>,List<string>> ObterNovoImportacaoDeMovimentoDeCartao(string fileName, ConsolidadorDeCartao consolidadorDeCartao, ILayoutDeConciliacaoDeCartao layoutDoArquivo, List<OrigemDeImportacaoDeCartao> origensDeImportacao = null, Action<int, int, string> barraProgresso = null)
        {
            List<ImportacaoDeMovimentoDeCartao> listaImportacao = new List<ImportacaoDeMovimentoDeCartao>();
            List<string> listaDeErros = new List<string>();
            // Without origins, a single file import is produced. With origins, there is one import
            // per day that yielded lines.
            if (origensDeImportacao == null)
            {
                listaImportacao.Add(ObterMovimentoViaArquivo(fileName, consolidadorDeCartao, layoutDoArquivo, listaDeErros, barraProgresso));
                return new Tuple<List<ImportacaoDeMovimentoDeCartao>,List<string>>(listaImportacao, listaDeErros);
            }

            listaImportacao.AddRange(ObterMovimentoDeOrigem(consolidadorDeCartao, origensDeImportacao, listaDeErros, barraProgresso));
            return new Tuple<List<ImportacaoDeMovimentoDeCartao>,List<string>>(listaImportacao, listaDeErros);
        }

        /// <summary>
        /// Configures the shared reader from the layout and the consolidator, reads the file, and
        /// builds one import from the transactions read. A null name becomes an empty path.
        /// </summary>
        private ImportacaoDeMovimentoDeCartao ObterMovimentoViaArquivo(string fileName, ConsolidadorDeCartao consolidadorDeCartao, ILayoutDeConciliacaoDeCartao layoutDoArquivo, List<string> listaDeErros, Action<int, int, string> barraProgresso)
        {
            PrepararConciliacaoDoArquivo(consolidadorDeCartao, layoutDoArquivo, fileName??string.Empty);

            // Progress stays at 0 of 1 for both messages, because a single file read has no finer
            // steps to report.
            barraProgresso?.Invoke(0, 1, "Aguarde...Lendo os dados do arquivo [" + fileName + "].....");
            _conciliacaoCartao.LeiaRetornoConciliacao();

            barraProgresso?.Invoke(0, 1, "Formatando as linhas do arquivo [" + fileName + "].....");

            // This must follow the read, because both the header and the lines are built from what
            // the reader holds at that moment.
            return ObterImportacaoDaConciliacaoLida(consolidadorDeCartao, listaDeErros);
        }

        /// <summary>
        /// Stream counterpart of the file read. The reader is prepared with an empty path and given
        /// the name and the stream directly, and exactly one import is returned.
        /// </summary>
        private Tuple<List<ImportacaoDeMovimentoDeCartao>, List<string>> ObterNovoImportacaoPeloConteudo(
            string nomeDoArquivo,
            Stream conteudo,
            ConsolidadorDeCartao consolidadorDeCartao,
            ILayoutDeConciliacaoDeCartao layoutDoArquivo)
        {
            var listaDeErros = new List<string>();
            PrepararConciliacaoDoArquivo(consolidadorDeCartao, layoutDoArquivo, string.Empty);
            _conciliacaoCartao.LeiaRetornoConciliacao(nomeDoArquivo, conteudo);
            var importacaoMovimentoDeCartao = new List<ImportacaoDeMovimentoDeCartao>() { ObterImportacaoDaConciliacaoLida(consolidadorDeCartao, listaDeErros) };
            return new Tuple<List<ImportacaoDeMovimentoDeCartao>, List<string>>(importacaoMovimentoDeCartao, listaDeErros);
        }
        
        /// <summary>
        /// Copies the layout and consolidator settings onto the shared reader before a file or
        /// stream read. Web-service days use PreencherDadosParaConciliacaoDeCartao instead, which
        /// also sets the date and the credentials.
        /// </summary>
        private void PrepararConciliacaoDoArquivo(ConsolidadorDeCartao consolidadorDeCartao, ILayoutDeConciliacaoDeCartao layoutDoArquivo, string caminhoDoArquivo)
        {
            // TransacaoDeCartao is shared state on _conciliacaoCartao. It is cleared so
            // transactions from a previous read do not leak into this import.
            _conciliacaoCartao.TransacaoDeCartao?.Clear();

            // Operator and layout code come from the identified layout, while communication and
            // authentication come from the consolidator.
            _conciliacaoCartao.Operadora = layoutDoArquivo.OperadoraCodigo;
            _conciliacaoCartao.LayoutDeConciliacaoDeCartao = layoutDoArquivo.CodigoDoLayout;
            _conciliacaoCartao.TipoDeComunicacao = consolidadorDeCartao.TipoDeComunicacaoEnum;
            _conciliacaoCartao.TipoDeAutenticacao = consolidadorDeCartao.TipoDeAutenticacaoEnum;
            // Content imports pass an empty path because the content is supplied as a stream to
            // LeiaRetornoConciliacao instead.
            _conciliacaoCartao.PathArquivo = caminhoDoArquivo;
            // These two consolidator flags are handed to the reader unchanged.
            _conciliacaoCartao.NaoImportarDetalheDeVenda = consolidadorDeCartao.NaoImportarDetalheDeVenda;
            _conciliacaoCartao.AgruparParcelaLiquidada = consolidadorDeCartao.AgruparParcelaLiquidada;
        }
        
        /// <summary>
        /// Builds the header from the reader's state and fills its lines from the reader's
        /// transactions, sending line errors into the caller's list. Unlike the web-service path,
        /// no JSON history is attached here.
        /// </summary>
        private ImportacaoDeMovimentoDeCartao ObterImportacaoDaConciliacaoLida(ConsolidadorDeCartao consolidadorDeCartao, List<string> listaDeErros)
        {
            var importacaoDeMovimentoDeCartao = ObterNovaImportacaoDeMovimentoDeCartao();
            PreencherLinhasDaImportacaoDeMovimentoDeCartao(consolidadorDeCartao, importacaoDeMovimentoDeCartao, _conciliacaoCartao.TransacaoDeCartao, listaDeErros);
            return importacaoDeMovimentoDeCartao;
        }

        /// <summary>
        /// Runs the web-service reads for every origin of one consolidator, one group per
        /// authorization key. Each day that produced lines becomes its own import in the returned
        /// list.
        /// </summary>
        private List<ImportacaoDeMovimentoDeCartao> ObterMovimentoDeOrigem(ConsolidadorDeCartao consolidadorDeCartao,
            List<OrigemDeImportacaoDeCartao> origensDeImportacao, List<string> listaDeErros, Action<int, int, string> barraProgresso)
        {
            var listaImportacao = new List<ImportacaoDeMovimentoDeCartao>();
            // Passed by reference into each group's day loop. It counts the days that produced
            // lines, across all groups.
            var quantidadeDeArquivos = 0;
            var contadorDeOrigem = 0;
            // Loaded once for the whole run, keyed by layout code, using only the first origin's
            // period.
            var arquivosImportados =
                ObterArquivosImportadosDoConsolidador(consolidadorDeCartao,
                    origensDeImportacao.FirstOrDefault());
            // Origins are grouped by authorization key. Each key is queried once per day, and the
            // contracts of every origin in the group are sent together.
            var tiposLayout = origensDeImportacao.GroupBy(x => x.WsChaveDeAutorizacao).ToList();
            // The group position and the group count feed the progress callback, so progress
            // advances per group, not per day.
            foreach (var grupoOrigem in tiposLayout)
            {
                contadorDeOrigem++;
                // The list of already-imported names is swapped for the one belonging to this
                // group's layout. A layout with no history gets an empty list, so duplicate checks
                // fall back to the database.
                PreencherArquivosImportadosDoLayout(arquivosImportados, grupoOrigem);
                RealizarImportacaoPorDataDeOperacao(contadorDeOrigem,tiposLayout.Count, ref quantidadeDeArquivos, consolidadorDeCartao, listaDeErros,
                    listaImportacao, grupoOrigem,  barraProgresso);
            }

            // When no day of any group produced lines, one summary error is added. The caller then
            // throws after saving nothing.
            if (quantidadeDeArquivos <= 0)
            {
                // The summary uses the first origin's period and description, even when several
                // groups were queried.
                var origem = origensDeImportacao.FirstOrDefault();
                listaDeErros.Add($"Nenhum arquivo importado para o WebService no período [{origem?.DataDeOperacaoInicial:d}" + string.Format(" - {0:d}] / Parametros {1}!", origem?.DataDeOperacaoFinal, origem?.Descricao));
            }

            return listaImportacao;
        }

        /// <summary>
        /// Picks the imported-name list for the layout of the group's first origin; the other
        /// origins' layouts are not looked at.
        /// </summary>
        private void PreencherArquivosImportadosDoLayout(Dictionary<string, List<string>> arquivos,
            IGrouping<string, OrigemDeImportacaoDeCartao> grupoOrigem)
        {
            arquivos.TryGetValue(grupoOrigem.First().LayoutDeConciliacao.CodigoDoLayout,
                out List<string> arquivosImportados);
            _conciliacaoCartao.ArquivosImportados = arquivosImportados ?? new List<string>();
        }

        /// <summary>
        /// Returns a dictionary that maps each layout code to the file names already imported for
        /// the consolidator.
        /// </summary>
        private Dictionary<string, List<string>> ObterArquivosImportadosDoConsolidador(ConsolidadorDeCartao consolidadorDeCartao, OrigemDeImportacaoDeCartao origem)
        {
            // The shared list is cleared first so names kept from an earlier run are not used as
            // this consolidator's history. Only the first origin's date range is used for the
            // query.
            _conciliacaoCartao.ArquivosImportados.Clear();
            return _todasImportacaoDeMovimentoDeCartao.ObterArquivosImportados(consolidadorDeCartao.Codigo
                    , origem.DataDeOperacaoInicial, origem.DataDeOperacaoFinal);
            
        }

        /// <summary>
        /// Walks one authorization-key group day by day. It asks the web service about each date
        /// and turns each day's answer into a separate import, and a failure becomes an error entry
        /// for that day instead of stopping the group.
        /// </summary>
        private void RealizarImportacaoPorDataDeOperacao(int progressoAtual, int quantidadeGrupos, ref int quantidadeDeArquivos, ConsolidadorDeCartao consolidadorDeCartao, List<string> listaDeErros, List<ImportacaoDeMovimentoDeCartao> listaImportacao, IGrouping<string, OrigemDeImportacaoDeCartao> grupoOrigem, Action<int, int, string> barraProgresso)
        {
            // Counts requests made in this group since the last pause, and starts at zero for
            // every group.
            var tentativas = 0;
            int tentativasMaximas = 20;
            int msDeTentativa = 15000;
            // The group's first origin supplies the period, URL, credentials, store code and
            // file-name template for every day. The other origins contribute only their contract
            // numbers.
            var origem = grupoOrigem.FirstOrDefault();
            var contratosAdquirente = grupoOrigem.Select(c => c.ContratoAdquirente).ToList();
            var dataOperacao = origem.DataDeOperacaoInicial;
            // Both the start and end dates are included, one request per day. Each path through
            // the loop, including errors, advances the date, so the loop always ends.
            while (dataOperacao <= origem.DataDeOperacaoFinal)
            {
                try
                {
                    tentativas++;

                    // Every 20th request pauses for 15 seconds before continuing, which spaces out
                    // the calls to the web service. For example, a 40-day range pauses twice.
                    if (tentativas >= tentativasMaximas)
                    {
                        Thread.Sleep(msDeTentativa);
                        tentativas = 0;
                    }

                    // When the file name built from the template was already imported, the error
                    // is recorded and the day is skipped without calling the service.
                    if (!ValidarTemplateNomeArquivo(dataOperacao, origem, consolidadorDeCartao, listaDeErros))
                    {
                        // A skipped day still counts toward the pause, because tentativas was
                        // already incremented for it.
                        dataOperacao = dataOperacao.AddDays(1);
                        continue;
                    }

                    // Resets the reader and loads it with this day's date, the first origin's
                    // settings and the contract numbers of the whole group, before each request.
                    PreencherDadosParaConciliacaoDeCartao(dataOperacao, consolidadorDeCartao, origem, contratosAdquirente);
                
                    // The progress message names only the first origin's contract, even though the
                    // request carries all the contracts of the group.
                    barraProgresso?.Invoke(progressoAtual, quantidadeGrupos, "Aguarde...Fazendo a requisição no WebService para o Contrato " +
                                                                                     $"[{origem.ContratoAdquirente}] na data [{dataOperacao:dd/MM/yyyy}]...");

                    _conciliacaoCartao.LeiaRetornoConciliacao();

                    // A day with no transactions and no known imported names is skipped silently.
                    // This is not counted as an error.
                    if (_conciliacaoCartao.TransacaoDeCartao.Count <= 0 && !_conciliacaoCartao.ArquivosImportados.Any())
                    {
                        // When no transactions came back but imported names are loaded, the day
                        // goes on to the duplicate check below. There an empty or already-known
                        // name throws and becomes that day's error, while a new name with no
                        // transactions yields no lines and is dropped.
                        dataOperacao = dataOperacao.AddDays(1);
                        continue;
                    }

                    // The name returned by the service is checked again because it may differ from
                    // the template. A duplicate throws, and the catch below records it for this
                    // day.
                    ValidaSeExisteImportacaoDeMovimentoDeCartaoParaArquivo(_conciliacaoCartao.NomeDoArquivo, consolidadorDeCartao);

                    // The header is built after the duplicate check, so it takes the file name and
                    // date the reader has just filled for this day.
                    var importacaoMovimento = ObterNovaImportacaoDeMovimentoDeCartao();

                    barraProgresso?.Invoke(progressoAtual, quantidadeGrupos,
                        "Formatando as linhas do arquivo [" + _conciliacaoCartao.NomeDoArquivo + "].....");

                    // Builds the lines and the history. Line errors are rewritten with this day's
                    // contract and date before they join the run's list.
                    var importacaoDeMovimentoDeCartao = ObterLinhasDeImportacao(dataOperacao, listaDeErros, consolidadorDeCartao, origem, importacaoMovimento);

                    // Days whose transactions produced no lines are left out and do not count
                    // toward quantidadeDeArquivos.
                    if (importacaoDeMovimentoDeCartao != null)
                    {
                        listaImportacao.Add(importacaoDeMovimentoDeCartao);
                        quantidadeDeArquivos++;
                    }

                    dataOperacao = dataOperacao.AddDays(1);
                }
                catch (Exception exception)
                {
                    // The message names the group's first origin contract and the day being
                    // processed.
                    listaDeErros.Add($"Erro [{exception.Message}] no processamento do Contrato" +
                        $" [{origem.ContratoAdquirente}] Data [{dataOperacao:dd/MM/yyyy}]");
                    
                    dataOperacao = dataOperacao.AddDays(1);
                }
            }
        }

        /// <summary>
        /// Builds the expected file name for the day from the layout's template, and rejects the
        /// day before any request when that name was already imported. It records the error and
        /// returns false in that case.
        /// </summary>
        private bool ValidarTemplateNomeArquivo(DateTime dataDaOperacao,
            OrigemDeImportacaoDeCartao origemImportacao, ConsolidadorDeCartao consolidadorDeCartao, List<string> listaDeErros)
        {
            // Layouts without a file-name template skip the pre-request duplicate check.
            if (string.IsNullOrEmpty(origemImportacao.LayoutDeConciliacao?.TemplateNomeArquivo))
                return true;

            try
            {
                var nomeArquivo = ObterTemPlateNomeArquivo(origemImportacao.LayoutDeConciliacao.TemplateNomeArquivo,
                    dataDaOperacao, origemImportacao.ContratoAdquirente);

                // Any exception here, not only a duplicate, is caught below and turns the day into
                // a skipped one.
                ValidaSeExisteImportacaoDeMovimentoDeCartaoParaArquivo(nomeArquivo,
                    consolidadorDeCartao);

                return true;
            }
            catch (Exception exception)
            {
                listaDeErros.Add($"Erro [{exception.Message}] no processamento do Contrato " +
                    $"[{origemImportacao.ContratoAdquirente}] Data [{dataDaOperacao:dd/MM/yyyy}]");

                return false;
            }
        }

        /// <summary>
        /// Fills the lines and JSON history for one web-service day into the given header. Line
        /// errors are copied into the shared list with the day's context.
        /// </summary>
        private ImportacaoDeMovimentoDeCartao ObterLinhasDeImportacao(
            DateTime dataDaOperacao, List<string> listaDeErros, ConsolidadorDeCartao consolidadorDeCartao,
            OrigemDeImportacaoDeCartao origemImportacao, ImportacaoDeMovimentoDeCartao importacaoMovimento)
        {
            // A separate list collects this day's line errors, so each one can be prefixed with
            // the contract and the date before it joins the run's list.
            var listaErroLinhas = new List<string>();
            PreencherLinhasDaImportacaoDeMovimentoDeCartao(consolidadorDeCartao, importacaoMovimento, _conciliacaoCartao.TransacaoDeCartao, listaErroLinhas);
            // History is added before the check for lines, but it is discarded together with the
            // header when no lines result.
            PreencherHistoricoDeRetornos(importacaoMovimento);

            if (listaErroLinhas.Any())
            {
                listaErroLinhas.ForEach(x =>
                {
                    listaDeErros.Add($"Erro [{x}] no processamento do Contrato" +
                        $" [{origemImportacao.ContratoAdquirente}] Data [{dataDaOperacao:dd/MM/yyyy}]");
                });
            }

            // Returns null when no lines were produced, even if errors were recorded.
            return importacaoMovimento.Linhas.Any()
                ? importacaoMovimento : null;
        }

        /// <summary>
        /// Loads one day's request onto the shared reader: layout and operator from the origin's
        /// layout, credentials and store code from the origin, the contract list from the whole
        /// group, and flags from the consolidator.
        /// </summary>
        private void PreencherDadosParaConciliacaoDeCartao(DateTime dataDaOperacao, ConsolidadorDeCartao consolidadorDeCartao,
            OrigemDeImportacaoDeCartao origemImportacao, List<string> contratosAdquirente)
        {
            // Both the transaction list and the JSON return list are shared state and must be
            // emptied before each day's request. Otherwise a day would inherit the previous day's
            // data and history.
            _conciliacaoCartao.TransacaoDeCartao?.Clear();
            _conciliacaoCartao.JsonRetornoApi?.Clear();

            _conciliacaoCartao.Operadora = origemImportacao.LayoutDeConciliacao.OperadoraCodigo;
            _conciliacaoCartao.LayoutDeConciliacaoDeCartao = origemImportacao.LayoutDeConciliacao.CodigoDoLayout;
            // Communication type comes from the origin here, whereas file imports take it from the
            // consolidator.
            _conciliacaoCartao.TipoDeComunicacao = origemImportacao.TipoDeComunicacao;
            _conciliacaoCartao.TipoDeAutenticacao = consolidadorDeCartao.TipoDeAutenticacaoEnum;
            _conciliacaoCartao.PathArquivo = string.Empty;
            _conciliacaoCartao.DataDeOperacao = dataDaOperacao;
            _conciliacaoCartao.WsUrl = origemImportacao.WsUrl;
            _conciliacaoCartao.WsChaveDeAutorizacao = origemImportacao.WsChaveDeAutorizacao;
            _conciliacaoCartao.WsUsuario = origemImportacao.WsUsuario;
            _conciliacaoCartao.WsSenha = origemImportacao.WsSenha;
            _conciliacaoCartao.WsAdquirenteId = origemImportacao.AdquirenteId;
            // These keys are read back from the reader after the run, to decide whether the stored
            // contract keys must be refreshed.
            _conciliacaoCartao.WsChaveAutorizacaoRawData = origemImportacao.WsChaveAutorizacaoRawData;
            _conciliacaoCartao.WsChaveAutorizacaoEncryptedData = origemImportacao.WsChaveAutorizacaoEncryptedData;
            _conciliacaoCartao.CodigoLoja = origemImportacao.CodigoLoja;
            _conciliacaoCartao.ContratosAdquirente = contratosAdquirente;
            _conciliacaoCartao.NaoImportarDetalheDeVenda = consolidadorDeCartao.NaoImportarDetalheDeVenda;
            _conciliacaoCartao.AgruparParcelaLiquidada = consolidadorDeCartao.AgruparParcelaLiquidada;
            // The file name is reset so a stale name is never stored on the next import header;
            // the read is expected to fill it.
            _conciliacaoCartao.NomeDoArquivo = string.Empty;
        }

        /// <summary>
        /// Expands a layout's file-name template for one contract and one day. The placeholders are
        /// matched case-sensitively, and any other text is kept as written.
        /// </summary>
        private string ObterTemPlateNomeArquivo(string templateNomeArquivo, DateTime dataDaOperadao, string contratoAdquirente)
        {
            // The placeholders {ContratoAdquirente} and {DataOperacao} are replaced, the date as
            // yyyyMMdd. For example, "R_{ContratoAdquirente}_{DataOperacao}" with contract 123 on
            // 2 March 2024 becomes "R_123_20240302".
            var nomeArquivo = templateNomeArquivo.Replace("{ContratoAdquirente}", contratoAdquirente);
            nomeArquivo = nomeArquivo.Replace("{DataOperacao}", dataDaOperadao.ToString("yyyyMMdd"));
            return nomeArquivo;
        }
        
        /// <summary>
        /// Creates an Aberto header whose operator, layout, type, date and name come from the
        /// shared reader. The user is "SERVIÇO" or the connected user.
        /// </summary>
        private ImportacaoDeMovimentoDeCartao ObterNovaImportacaoDeMovimentoDeCartao()
        {
            // The header is built from the state _conciliacaoCartao holds after the read, so this
            // must run after LeiaRetornoConciliacao.
            var importacaoMovimento = new ImportacaoDeMovimentoDeCartao
            {
                ConsolidadorCodigo = _conciliacaoCartao.Operadora,
                TipoDeProcessamentoEnum = _conciliacaoCartao.TipoDeProcessamentoEnum,
                LayoutDoArquivo = _conciliacaoCartao.LayoutDeConciliacaoDeCartao,
                DataDoArquivo = _conciliacaoCartao.DataEHoraDoArquivo,
                NomeDoArquivo = _conciliacaoCartao.NomeDoArquivo,
                DataDeCriacao = DateTime.Now,
                TipoDeConciliacaoEnum = _conciliacaoCartao.TipoDeConciliacao,
                UsuarioDoProcesso = ChamadoPeloServico ? "SERVIÇO" : _usuarioConectado.UserName,
                StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto,
                TipoDeConciliacao = Convert.ToInt32(_conciliacaoCartao.TipoDeConciliacao)
            };
            return importacaoMovimento;
        }
        
        /// <summary>
        /// Appends to the header's Historico, so it must run after the header exists and after the
        /// read that filled JsonRetornoApi. A null JSON list adds nothing.
        /// </summary>
        private void PreencherHistoricoDeRetornos(ImportacaoDeMovimentoDeCartao movimentoDeCartao)
        {
            // Each raw JSON return from the service becomes one history entry stamped with the
            // current time and the import's user.
            _conciliacaoCartao.JsonRetornoApi?.ForEach(json =>
            {
                var historico = new MovimentoDeCartaoHistorico
                {
                    DataHora = DateTime.Now,
                    JsonRetorno = json,
                    UsuarioProcesso = movimentoDeCartao.UsuarioDoProcesso
                };
                movimentoDeCartao.Historico.Add(historico);
            });
        }

        /// <summary>
        /// Links every history entry to the saved header id, then stores the whole list in one call
        /// within the caller's transaction.
        /// </summary>
        private void SalvarRetornosDaImportacaoDeMovimentoDeCartao(List<MovimentoDeCartaoHistorico> movimentoDeCartaoHistorico, int movimentoId)
        {
            // The id is set on the entries in place, so the header's own Historico list carries it
            // as well.
            movimentoDeCartaoHistorico.ForEach(movimento => movimento.MovimentoId = movimentoId);
            // History is stored in timestamp order once it has been linked to the new import id.
            _todosMovimentoDeCartaoHistorico.Incluir(movimentoDeCartaoHistorico.OrderBy(e => e.DataHora).ToList());
        }

        /// <summary>
        /// Turns the reader's transactions into import lines, operator by operator and branch by
        /// branch. It creates contracts for unknown branch numbers when a template exists, and
        /// routes each transaction to a formatter by its operation type.
        /// </summary>
        private void PreencherLinhasDaImportacaoDeMovimentoDeCartao(ConsolidadorDeCartao consolidadorDeCartao,
            ImportacaoDeMovimentoDeCartao importacaoDeMovimento,
            IEnumerable<TransacaoDeCartao> transacaoDeVenda, List<string> listaDeErrosLinhas)
        {
            // The allowed operation types are rebuilt on every call. A transaction whose type is
            // outside this list never reaches the switch.
            var listaDeTiposDeVenda = ObterListaDeTiposDeVenda();
            // The transactions are materialized once because they are enumerated many times below.
            var tipsDeVenda = transacaoDeVenda as TransacaoDeCartao[] ?? transacaoDeVenda.ToArray();
            // All contracts are loaded once here. The list is reloaded only after clones have been
            // created for missing branch numbers.
            var contratosDeCartao = _servicoDeContratoDeCartaoDeCredito.ObterTodos();
            // Each operator in the data must exist for the consolidator, or the whole fill throws.
            // That exception is not caught per branch.
            foreach (var operadora in tipsDeVenda.GroupBy(x => new { Operadora = x.Operadora }))
            {
                // The operator is resolved within the consolidator, so the same operator code
                // registered under another consolidator does not satisfy this check.
                var operadoraAtual = _todasAsOperadoras.ObterPor(
                    consolidadorDeCartao.Codigo, operadora.Key.Operadora);
                if (operadoraAtual == null)
                    throw new Exception(
                        $"Operadora de Código [ {operadora.Key.Operadora} ] não encontrada para o consolidados [" +
                        $"{consolidadorDeCartao.Codigo} - {consolidadorDeCartao.Nome}]!");

                // The lookup lists are fields overwritten per operator. The Obter* helpers read
                // whichever operator was loaded last, so they are only valid inside this loop.
                _listaDeOperadoras = _todasAsOperadoras.ObterTodasPor(consolidadorDeCartao.Codigo);
                // For own-layout consolidators of type AdquirenteEOperadora, brands are looked up
                // by the operator's consolidator code instead of the operator code.
                _listaDeBandeiras = consolidadorDeCartao.EhLayoutProprio && consolidadorDeCartao.Tipo == (int)TipoDeConsolidadorEnum.AdquirenteEOperadora ? _todasAsBandeiras.ObterPorOperadora(importacaoDeMovimento.ConsolidadorCodigo, operadoraAtual.ConsolidadorCodigo) : _todasAsBandeiras.ObterPorOperadora(importacaoDeMovimento.ConsolidadorCodigo, operadoraAtual.Codigo);
                // Every lookup list other than the brands is keyed by the operator's own code.
                _listaDeTipoDeTransacao = _todosTiposDeTransacao.ObterPorOperadora(importacaoDeMovimento.ConsolidadorCodigo, operadoraAtual.Codigo);
                _listaDeTipoDeAjuste = _todosTiposDeAjuste.ObterPorOperadora(importacaoDeMovimento.ConsolidadorCodigo, operadoraAtual.Codigo);
                _listaDeMotivoDeAjuste = _todosMotivosDeAjuste.ObterPorOperadora(importacaoDeMovimento.ConsolidadorCodigo, operadoraAtual.Codigo);
                _listaStatusDeCreditoDaOperadora = _todosStatusDeCreditoDaOperadora.ObterPorOperadora(importacaoDeMovimento.ConsolidadorCodigo, operadoraAtual.Codigo);
                _listaDeTipoDeCaptura = _tiposDeCaptura.ObterPorOperadora(importacaoDeMovimento.ConsolidadorCodigo, operadoraAtual.Codigo);
                
                // Collects the distinct branch numbers for this operator, in the order they first
                // appear.
                var numerosFiliaisDistintos = tipsDeVenda
                    .Where(x => x.Operadora == operadora.Key.Operadora)
                    .GroupBy(c => c.NumeroFilial)
                    .Select(f => f.Key)
                    .ToList();

                var contratosNaoEncontrados = new List<String>();
                // Branch or PV numbers with no contract for this consolidator and operator are
                // gathered so contracts can be created for them.
                numerosFiliaisDistintos.ForEach(contratoNumero =>
                {
                    // A contract matches only when consolidator, operator and contract number are
                    // all equal. The number is compared as exact text, so "0123" and "123" are
                    // different.
                    var contratoExistente = contratosDeCartao.FirstOrDefault(ct =>
                       ct.ConsolidadorCodigo == consolidadorDeCartao.Codigo
                       && ct.OperadoraCodigo == operadora.Key.Operadora
                       && ct.NumeroDoContrato == contratoNumero);

                    if (contratoExistente == null)
                        contratosNaoEncontrados.Add(contratoNumero);
                });

                if (contratosNaoEncontrados.Any())
                {
                    // Missing contracts are cloned from the first existing contract for the same
                    // consolidator and operator, taken with its lines. Each clone gets the missing
                    // number and a description of the form "operator name-number". If no template
                    // contract exists, nothing is created and those branches fail below.
                    var contratoAtual = contratosDeCartao
                            .FirstOrDefault(x => x.ConsolidadorCodigo == importacaoDeMovimento.ConsolidadorCodigo
                            && x.OperadoraCodigo == operadoraAtual.Codigo);

                    if (contratoAtual != null)
                    {
                        // The template is fetched again by code together with its lines before it
                        // is copied for each missing number.
                        contratoAtual = _servicoDeContratoDeCartaoDeCredito.ObterPorComLinhas(contratoAtual.Codigo);
                        contratosNaoEncontrados.ForEach(c =>
                        {
                            var contratoClone = contratoAtual.Copy();
                            contratoClone.NumeroDoContrato = c;
                            contratoClone.Descricao = operadoraAtual.Nome + "-" + c;
                            // Each clone is saved as soon as it is built, during the fill and
                            // before any import is saved. For example, an operator named "ABC"
                            // with missing numbers 111 and 222 gets clones described "ABC-111" and
                            // "ABC-222".
                            _servicoDeContratoDeCartaoDeCredito.Incluir(contratoClone);
                        });
                        // The list is reloaded so the new contracts are found in the loop that
                        // follows.
                        contratosDeCartao = _servicoDeContratoDeCartaoDeCredito.ObterTodos();
                    }
                }

                foreach (var filialPv in tipsDeVenda
                    .Where(x => x.Operadora == operadora.Key.Operadora)
                    .GroupBy(x => new
                    {
                        NumeroFilial = x.NumeroFilial
                    }))
                {
                    // Failures are isolated per branch. An unknown contract or a bad mapping
                    // records a message, and the other branches still produce lines.
                    try
                    {
                        var contratoDeCartao =
                            contratosDeCartao.FirstOrDefault(
                                x =>
                                    x.ConsolidadorCodigo == importacaoDeMovimento.ConsolidadorCodigo &&
                                    x.OperadoraCodigo == operadoraAtual.Codigo &&
                                    x.NumeroDoContrato == filialPv.Key.NumeroFilial);

                        // Without a contract the branch throws before any of its transactions is
                        // formatted, and the catch below records the message.
                        if (contratoDeCartao == null)
                            throw new Exception("Não encontrado contrato configurado para a operadora [" +
                                                operadoraAtual.Codigo + " - " + operadoraAtual.Nome +
                                                "] e Filial / PV  da adquirente [" + filialPv.Key.NumeroFilial + "]");

                        // Products are loaded per contract, so ObterProduto only matches products
                        // of the branch's own contract.
                        _listaDeProdutosDoContrato =
                            _todosOsProdutosDoContrato.ObterTodosPorContrato(new List<Int32> { contratoDeCartao.Codigo });

                        // Only operation types in the sale list are processed. Types in that list
                        // with no case in the switch produce no line.
                        var transacoesDeCartao = tipsDeVenda.Where(x => listaDeTiposDeVenda.Contains(x.TipoDeOperacao) && x.Operadora == operadoraAtual.Codigo && x.NumeroFilial == filialPv.Key.NumeroFilial);

                        // Transactions keep their input order within the branch, and their lines
                        // are appended to the header in that order.
                        foreach (var transacao in transacoesDeCartao)
                        {
                            switch (transacao.TipoDeOperacao)
                            {
                                case TipoDeOperacao.VendaCredito:
                                case TipoDeOperacao.Negociacao:
                                case TipoDeOperacao.CancelamentoNegociacao:
                                case TipoDeOperacao.VendaCreditoEquipamento:
                                case TipoDeOperacao.VendaParceladaDetalhadaDebitoParceladas:
                                case TipoDeOperacao.NegociacaoCredito:
                                    // Sale-like operations, negotiations and their cancellation
                                    // all use the sale formatter, which builds one line per
                                    // installment.
                                    FormataTransacaoVenda(importacaoDeMovimento, transacao, contratoDeCartao);
                                    break;
                                case TipoDeOperacao.CancelamentoCredito:
                                case TipoDeOperacao.CancelamentoDebito:
                                case TipoDeOperacao.CancelamentoVendaDebito:
                                case TipoDeOperacao.CancelamentoEquipamento:
                                    // Credit, debit and equipment cancellations use the
                                    // cancellation formatter.
                                    FormataTransacaoDeCancelamento(importacaoDeMovimento, transacao, contratoDeCartao);
                                    break;
                                case TipoDeOperacao.VendaAjuste:
                                    // A positive sale adjustment becomes a credit adjustment line.
                                    FormataTransacaoDeAjuste(importacaoDeMovimento, transacao, TipoDeMovimentoCartaoEnum.AjusteCredito, contratoDeCartao);
                                    break;
                                case TipoDeOperacao.VendaAjusteNegativoDebito:
                                case TipoDeOperacao.VendaAjusteNegativoCredito:
                                    // Both negative adjustments become debit adjustment lines.
                                    FormataTransacaoDeAjuste(importacaoDeMovimento, transacao, TipoDeMovimentoCartaoEnum.AjusteDebito, contratoDeCartao);
                                    break;
                                case TipoDeOperacao.AluguelEquipamento:
                                case TipoDeOperacao.AjusteNegativoAluguelEquipamento:
                                    // Rent and its negative adjustment share one formatter, which
                                    // chooses the movement type and the nature from the operation.
                                    FormataTrasacaoDeAjustePorAluguelEquipamento(importacaoDeMovimento, transacao, contratoDeCartao);
                                    break;
                                case TipoDeOperacao.LiquidacaoCredito:
                                case TipoDeOperacao.CancelamentoLiquidacaoCredito:
                                case TipoDeOperacao.LiquidacaoDebito:
                                case TipoDeOperacao.LiquidacaoNegociacaoCredito:
                                    // Settlements, including the cancellation of a credit
                                    // settlement, become settlement lines.
                                    FormataTransacaoLiquidacao(importacaoDeMovimento, transacao, contratoDeCartao);
                                    break;
                                case TipoDeOperacao.Antecipacao:
                                    FormataTransacaoDeAntecipacao(importacaoDeMovimento, transacao, contratoDeCartao);
                                    break;
                                case TipoDeOperacao.VendaCreditoChargeBack:
                                case TipoDeOperacao.VendaParceladaChargeBack:
                                    FormataTransacaoDeChargeBack(importacaoDeMovimento, transacao, contratoDeCartao);
                                    break;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // Lines this branch added before the exception stay on the header, because
                        // each transaction's lines are appended as soon as it is formatted.
                        listaDeErrosLinhas.Add(exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one charge-back line per transaction, with no installment split. The installment
        /// value is taken from the cancelled amount.
        /// </summary>
        private void FormataTransacaoDeChargeBack(ImportacaoDeMovimentoDeCartao importacaoDeMovimentoDeCartao,
            TransacaoDeCartao transacao, ContratoDeCartaoDeCredito contratoDeCartao)
        {
            // A credit charge-back maps to VendaCreditoCarbBack. Any other charge-back maps to the
            // parcelled debit charge-back type.
            var tipoDeMovimento = (TipoDeMovimentoCartaoEnum)(transacao.TipoDeOperacao == TipoDeOperacao.VendaCreditoChargeBack ? TipoDeMovimentoCartaoEnum.VendaCreditoCarbBack : TipoDeMovimentoCartaoEnum.VendaParceladaDebitoCarbBack);

            // For example, ValorCancelamento 0 with ValorLiquido 50.00 gives ValorCancelado 50.00
            // and ValorDaParcela 0. Missing summary or transaction dates fall back to the
            // processing date, and an empty receipt number falls back to the authorization number.
            var linha = new ImportacaoDeMovimentoDeCartaoLinha
            {
                Id = 1,
                ImportacaoId = 0,
                StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto,
                Operadora = ObterOperadora(transacao),
                ContratoCodigo = contratoDeCartao.Codigo,
                FilialId = contratoDeCartao.FilialId,
                TipoDeMovimentoEnum = tipoDeMovimento,
                OrigemEnum = transacao.TipoDeConciliacao,
                NumeroDoPvFilial = transacao.NumeroFilial,
                NumeroDoResumo = transacao.NumeroRvRo,
                DataDoResumo = transacao.DataRvRo.Equals(DateTime.MinValue) ? transacao.DataProcessamento : transacao.DataRvRo,
                DataDoProcessamento = transacao.DataProcessamento,
                DataDaTransacao = transacao.DataTransacaoCv.Equals(DateTime.MinValue) ? transacao.DataProcessamento : transacao.DataTransacaoCv,
                NumeroDoComprovante = !string.IsNullOrEmpty(transacao.NumeroCv) ? transacao.NumeroCv : transacao.NumeroAutorizacao,
                NumeroDaAutorizacao = transacao.NumeroAutorizacao,
                NumeroDoCartao = transacao.NumeroDoCartao,
                NumeroDeParcelas = transacao.NumeroDeParcelas,
                NumeroDaParcela = ObterNumeroDaParcela(transacao),
                ValorDaParcela = transacao.ValorCancelamento,
                Natureza = !string.IsNullOrEmpty(transacao.NaturezaDoMovimento) ? transacao.NaturezaDoMovimento : TipoDeNaturezaDeMovimento.NATUREZA_DEBITO,
                NumeroDoPedido = transacao.NumeroPedido,
                NumeroTid = transacao.Tid,
                ValorDaVenda = transacao.ValorVenda,
                TaxaDeAdministracao = transacao.ValorTaxaDeDesconto,
                PercentualTaxaAdministracao = transacao.PercentualTaxaDeDesconto,
                ValorLiquidoVenda = transacao.ValorLiquido,
                ValorDoAjuste = decimal.Zero,
                ValorCancelado = transacao.ValorCancelamento != 0.00M ? transacao.ValorCancelamento : transacao.ValorLiquido,
                NumeroDoProcesso = transacao.NumeroDoProcesso,
                NumeroDaCarta = transacao.NumeroCarta,
                DataDaCarta = transacao.DataCarta,
                TipoDeCaptura = ObterTipoDeCaptura(transacao),
                StatusDoCredito = ObterStatusDeCredito(transacao),
                TipoDeTransacao = ObterTipoDeTransacao(transacao),
                MotivoAjuste = ObterMotivoDoCancelamento(transacao),
                TipoDeAjuste = ObterTipoDeAjuste(transacao),
                Bandeira = ObterBandeira(transacao),
                Produto = ObterProduto(transacao),
                AgrupadorNaBaixa = transacao.IdentificadoNaBaixaPor,
                NumeroSerieTerminal = transacao.NumeroDoTerminalCv,
                TransacaoId = transacao.TransacaoId,
                Projeto = transacao.Projeto
            };

            // The due date and the debit/credit date are set only when present, so the line keeps
            // its default otherwise.
            if (!transacao.DataVencimento.Equals(DateTime.MinValue))
                linha.DataDeVencimento = transacao.DataVencimento;

            if (!transacao.DataDebitoCredito.Equals(DateTime.MinValue))
                linha.DataDebitoCredito = transacao.DataDebitoCredito;

            importacaoDeMovimentoDeCartao.Linhas.Add(linha);
        }

        /// <summary>
        /// Builds one anticipation line per transaction, defaulting to credit unless the file
        /// states a nature. It carries bank details and the anticipation fee, and uses the net
        /// value as the installment value. The summary date is copied with no processing-date
        /// fallback.
        /// </summary>
        private void FormataTransacaoDeAntecipacao(ImportacaoDeMovimentoDeCartao importacaoDeMovimentoDeCartao, TransacaoDeCartao transacao, ContratoDeCartaoDeCredito contratoDeCartao)
        {
            var linha = new ImportacaoDeMovimentoDeCartaoLinha
            {
                Id = 1,
                ImportacaoId = 0,
                StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto,
                Operadora = ObterOperadora(transacao),
                ContratoCodigo = contratoDeCartao.Codigo,
                FilialId = contratoDeCartao.FilialId,
                TipoDeMovimentoEnum = TipoDeMovimentoCartaoEnum.Antecipacao,
                OrigemEnum = transacao.TipoDeConciliacao,
                NumeroDoPvFilial = transacao.NumeroFilial,
                NumeroDoResumo = transacao.NumeroRvRo,
                DataDoResumo = transacao.DataRvRo,
                DataDoProcessamento = transacao.DataProcessamento,
                DataDaTransacao = transacao.DataTransacaoCv.Equals(DateTime.MinValue) ? transacao.DataProcessamento : transacao.DataTransacaoCv,
                NumeroDoComprovante = !string.IsNullOrEmpty(transacao.NumeroCv) ? transacao.NumeroCv : transacao.NumeroAutorizacao,
                NumeroDaAutorizacao = transacao.NumeroAutorizacao,
                NumeroDoCartao = transacao.NumeroDoCartao,
                NumeroDeParcelas = transacao.NumeroDeParcelas,
                NumeroDaParcela = ObterNumeroDaParcela(transacao),
                Banco = transacao.BancoCredito,
                Agencia = transacao.AgenciaCredito,
                ContaCorrente = transacao.ContaCredito,
                Natureza = !string.IsNullOrEmpty(transacao.NaturezaDoMovimento) ? transacao.NaturezaDoMovimento : TipoDeNaturezaDeMovimento.NATUREZA_CREDITO,
                NumeroDoPedido = transacao.NumeroPedido,
                NumeroTid = transacao.Tid,
                ValorDaVenda = transacao.ValorVenda,
                TaxaDeAdministracao = transacao.ValorTaxaDeDesconto,
                PercentualTaxaAdministracao = transacao.PercentualTaxaDeDesconto,
                ValorLiquidoVenda = transacao.ValorLiquido,
                ValorDoAjuste = decimal.Zero,
                ValorCancelado = decimal.Zero,
                ValorDaParcela = transacao.ValorLiquido,
                TaxaDeAntecipacao = transacao.ValorTaxaDeAntecipacao,
                TipoDeCaptura = ObterTipoDeCaptura(transacao),
                StatusDoCredito = ObterStatusDeCredito(transacao),
                TipoDeTransacao = ObterTipoDeTransacao(transacao),
                MotivoAjuste = ObterMotivoDeAjuste(transacao),
                TipoDeAjuste = ObterTipoDeAjuste(transacao),
                Bandeira = ObterBandeira(transacao),
                Produto = ObterProduto(transacao),
                AgrupadorNaBaixa = transacao.IdentificadoNaBaixaPor,
                NumeroSerieTerminal = transacao.NumeroDoTerminalCv,
                TransacaoId = transacao.TransacaoId,
                Projeto = transacao.Projeto
            };

            if (!transacao.DataVencimento.Equals(DateTime.MinValue))
                linha.DataDeVencimento = transacao.DataVencimento;

            if (!transacao.DataDebitoCredito.Equals(DateTime.MinValue))
                linha.DataDebitoCredito = transacao.DataDebitoCredito;

            importacaoDeMovimentoDeCartao.Linhas.Add(linha);
        }

        /// <summary>
        /// Formats the transaction's operator as "code - name", using the consolidator's operator
        /// list loaded for the current fill.
        /// </summary>
        private string ObterOperadora(TransacaoDeCartao transacao)
        {
            var operadora = _listaDeOperadoras.FirstOrDefault(x => x.Codigo == transacao.Operadora);
            // An operator that is not in the list still yields text, " - ", rather than null.
            return $"{operadora?.Codigo} - {operadora?.Nome}";
        }

        /// <summary>
        /// Builds one line for equipment rent or for its negative adjustment. For example,
        /// ValorAjuste 0 with ValorLiquido 35.90 gives ValorDoAjuste 35.90.
        /// </summary>
        private void FormataTrasacaoDeAjustePorAluguelEquipamento(ImportacaoDeMovimentoDeCartao importacaoDeMovimentoDeCartao, TransacaoDeCartao transacao, ContratoDeCartaoDeCredito contratoDeCartao)
        {
            var tipoDeMovimento =
                (TipoDeMovimentoCartaoEnum)(transacao.TipoDeOperacao == TipoDeOperacao.AluguelEquipamento
                    ? TipoDeMovimentoCartaoEnum.AluguelEquipamento
                    : TipoDeMovimentoCartaoEnum.AjusteAluguelEquipamento);

            // Equipment rent is a debit, and its adjustment is a credit.
            var natureza = transacao.TipoDeOperacao == TipoDeOperacao.AluguelEquipamento
                ? TipoDeNaturezaDeMovimento.NATUREZA_DEBITO
                : TipoDeNaturezaDeMovimento.NATUREZA_CREDITO;

            var linha = new ImportacaoDeMovimentoDeCartaoLinha
            {
                Id = 1,
                ImportacaoId = 0,
                StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto,
                OrigemEnum = transacao.TipoDeConciliacao,
                Operadora = ObterOperadora(transacao),
                ContratoCodigo = contratoDeCartao.Codigo,
                FilialId = contratoDeCartao.FilialId,
                TipoDeMovimentoEnum = tipoDeMovimento,
                NumeroDoPvFilial = transacao.NumeroFilial,
                NumeroDoResumo = transacao.NumeroRvRo,
                NumeroDoPvAjustado = transacao.NumeroDoPvAjustado,
                NumeroResumoAjustado = transacao.NumeroRvAjustado,
                DataDoResumo = transacao.DataRvRo,
                DataDoProcessamento = transacao.DataProcessamento,
                DataDaTransacao = transacao.DataTransacaoCv.Equals(DateTime.MinValue) ? transacao.DataProcessamento : transacao.DataTransacaoCv,
                NumeroDoComprovante = !string.IsNullOrEmpty(transacao.NumeroCv) ? transacao.NumeroCv : transacao.NumeroAutorizacao,
                NumeroDaAutorizacao = transacao.NumeroAutorizacao,
                NumeroDoCartao = transacao.NumeroDoCartao,
                NumeroDeParcelas = transacao.NumeroDeParcelas,
                NumeroDaParcela = ObterNumeroDaParcela(transacao),
                Natureza = natureza,
                ValorDaVenda = transacao.ValorVenda,
                TaxaDeAdministracao = transacao.ValorTaxaDeDesconto,
                PercentualTaxaAdministracao = transacao.PercentualTaxaDeDesconto,
                ValorLiquidoVenda = transacao.ValorLiquido,
                ValorDaParcela = transacao.ValorLiquido,
                ValorDoAjuste = transacao.ValorAjuste != decimal.Zero ? transacao.ValorAjuste: transacao.ValorLiquido,
                ValorCancelado = transacao.ValorCancelamento,
                TipoDeCaptura = ObterTipoDeCaptura(transacao),
                StatusDoCredito = ObterStatusDeCredito(transacao),
                TipoDeTransacao = ObterTipoDeTransacao(transacao),
                MotivoAjuste = ObterMotivoDeAjuste(transacao),
                TipoDeAjuste = ObterTipoDeAjuste(transacao),
                Bandeira = ObterBandeira(transacao),
                Produto = ObterProduto(transacao),
                AgrupadorNaBaixa = transacao.IdentificadoNaBaixaPor,
                NumeroSerieTerminal = transacao.NumeroDoTerminalCv,
                TransacaoId = transacao.TransacaoId,
                Projeto = transacao.Projeto,
                TaxaDeAntecipacao = transacao.ValorTaxaDeAntecipacao
            };

            if (!transacao.DataVencimento.Equals(DateTime.MinValue))
                linha.DataDeVencimento = transacao.DataVencimento;

            if (!transacao.DataDebitoCredito.Equals(DateTime.MinValue))
                linha.DataDebitoCredito = transacao.DataDebitoCredito;

            importacaoDeMovimentoDeCartao.Linhas.Add(linha);
        }

        /// <summary>
        /// Looks the transaction status up by exact code in the current operator's list.
        /// </summary>
        private string ObterStatusDeCredito(TransacaoDeCartao transacao)
        {
            var statusDeCreditoDaOperadora = _listaStatusDeCreditoDaOperadora.FirstOrDefault(x => x.Codigo == transacao.StatusTransacao);
            // The status and the lookups below return "code - description" when the code is known.
            // Otherwise they return the raw value from the file, so unmapped codes are kept as
            // they came.
            return statusDeCreditoDaOperadora == null ? transacao.StatusTransacao:$"{statusDeCreditoDaOperadora.Codigo} - {statusDeCreditoDaOperadora.Descricao}";
        }
        
        /// <summary>
        /// Same lookup pattern, against the capture types of the current operator. For example,
        /// code "1" stored with description "POS" gives "1 - POS", while an unknown "9" stays "9".
        /// </summary>
        private  string ObterTipoDeCaptura(TransacaoDeCartao transacao)
        {
            var tipoDeCapturaDaOperadora =_listaDeTipoDeCaptura.FirstOrDefault(x=> x.Codigo == transacao.TipoDeCaptura);
            return tipoDeCapturaDaOperadora == null ? transacao.TipoDeCaptura : $"{tipoDeCapturaDaOperadora.Codigo} - {tipoDeCapturaDaOperadora.Descricao}";
        }

        /// <summary>
        /// Brand lookup against _listaDeBandeiras, whose key depends on the consolidator kind
        /// chosen during the fill.
        /// </summary>
        private  string ObterBandeira(TransacaoDeCartao transacao)
        {
            var bandeiraDaOperadora = _listaDeBandeiras.FirstOrDefault(x => x.Codigo == transacao.Bandeira);
            return bandeiraDaOperadora == null ? transacao.Bandeira : $"{bandeiraDaOperadora.Codigo} - {bandeiraDaOperadora.Descricao}";
        }

        /// <summary>
        /// Product lookup against the products of the current branch's contract. That list is
        /// replaced for each branch.
        /// </summary>
        private string ObterProduto(TransacaoDeCartao transacao)
        {
            var produtoDoContrato = _listaDeProdutosDoContrato.FirstOrDefault(x => x.Codigo == transacao.Produto);
            return produtoDoContrato == null ? transacao.Produto : $"{produtoDoContrato.Codigo} - {produtoDoContrato.Descricao}";
        }

        /// <summary>
        /// Resolves the reason on cancellation and charge-back lines. An unmapped cancellation code
        /// is not returned as it came: the result falls to the adjustment code's mapping, then to
        /// the raw adjustment code, or to empty when that is null. For example, with "05" unmapped
        /// and "07" mapped to "Estorno", the result is "07 - Estorno".
        /// </summary>
        private string ObterMotivoDoCancelamento(TransacaoDeCartao transacao)
        {
            // The cancellation reason wins over the adjustment reason. The result is empty only
            // when both are empty.
            if (string.IsNullOrEmpty(transacao.MotivoCancelamento) && string.IsNullOrEmpty(transacao.MotivoAjuste))
                return string.Empty;

            var motivoDeAjuste = _listaDeMotivoDeAjuste.FirstOrDefault(x => x.Codigo == transacao.MotivoCancelamento);
            if (motivoDeAjuste != null)
                return $"{motivoDeAjuste.Codigo} - {motivoDeAjuste.Descricao}";
            
            var motivoDeAjustea = _listaDeMotivoDeAjuste.FirstOrDefault(x => x.Codigo == transacao.MotivoAjuste);
            return motivoDeAjustea == null ?  (transacao.MotivoAjuste??"") : $"{motivoDeAjustea.Codigo} - {motivoDeAjustea.Descricao}";
        }

        /// <summary>
        /// Resolves the adjustment type to "code - description", to the raw code, or to an empty
        /// string.
        /// </summary>
        private string ObterTipoDeAjuste(TransacaoDeCartao transacao)
        {
            var tipoDeAjusteDaOperadora = _listaDeTipoDeAjuste.FirstOrDefault(x => x.Codigo == transacao.TipoDeAjuste);
            // A raw adjustment type that is not mapped is kept as it came. Empty input gives an
            // empty string.
            if (tipoDeAjusteDaOperadora == null && !string.IsNullOrEmpty(transacao.TipoDeAjuste))
                return transacao.TipoDeAjuste;
            return tipoDeAjusteDaOperadora == null ? string.Empty : $"{tipoDeAjusteDaOperadora.Codigo} - {tipoDeAjusteDaOperadora.Descricao}";
        }

        /// <summary>
        /// Resolves the adjustment reason for sale, rent, adjustment, settlement and anticipation
        /// lines. For example, type "A" with reason "12", both unmapped and without a description,
        /// gives "A - 12".
        /// </summary>
        private string ObterMotivoDeAjuste(TransacaoDeCartao transacao)
        {
            var motivoDeAjuste = _listaDeMotivoDeAjuste.FirstOrDefault(x => x.Codigo == transacao.MotivoAjuste);
            if (motivoDeAjuste != null)
            {
                return $"{motivoDeAjuste.Codigo} - {motivoDeAjuste.Descricao}";
            }

            // Without a mapped reason, the file's description is used. Otherwise the result is
            // "type - reason", which is " - " when both are empty.
            return !string.IsNullOrEmpty(transacao.DescricaoMotivoAjuste)
                ? transacao.DescricaoMotivoAjuste
                : $"{transacao.TipoDeAjuste} - {transacao.MotivoAjuste}";
        }

        /// <summary>
        /// Looks the transaction type up in the current operator's list. An unknown code is
        /// returned exactly as it came.
        /// </summary>
        private string ObterTipoDeTransacao(TransacaoDeCartao transacao)
        {
            var tipoDeTransacaoDaOperadora = _listaDeTipoDeTransacao.FirstOrDefault(x => x.Codigo == transacao.TipoDeTransacao);
            // Unlike the other lookups, this one formats the text as "code-description" with no
            // spaces.
            return tipoDeTransacaoDaOperadora == null ? transacao.TipoDeTransacao : $"{tipoDeTransacaoDaOperadora.Codigo}-{tipoDeTransacaoDaOperadora.Descricao}";
        }

        /// <summary>
        /// Builds one adjustment line of the given movement type. Its nature comes from the file
        /// or, failing that, from the type: credit for AjusteCredito and debit otherwise.
        /// </summary>
        private void FormataTransacaoDeAjuste(ImportacaoDeMovimentoDeCartao importacaoDeMovimentoDeCartao,
                                              TransacaoDeCartao transacao, TipoDeMovimentoCartaoEnum tipoDeMovimento, ContratoDeCartaoDeCredito contratoDeCartao)
        {
            // For example, a negative credit adjustment with no stated nature and ValorAjuste
            // 12.50 becomes a debit line with ValorDoAjuste 12.50. A zero ValorAjuste falls back
            // to the net value.
            var linha = new ImportacaoDeMovimentoDeCartaoLinha
            {
                Id = 0,
                ImportacaoId = 0,
                StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto,
                OrigemEnum = transacao.TipoDeConciliacao,
                Operadora = ObterOperadora(transacao),
                ContratoCodigo = contratoDeCartao.Codigo,
                FilialId = contratoDeCartao.FilialId,
                TipoDeMovimentoEnum = tipoDeMovimento,
                NumeroDoPvFilial = transacao.NumeroFilial,
                NumeroDoResumo = transacao.NumeroRvRo,
                NumeroDoPvAjustado = transacao.NumeroDoPvAjustado,
                NumeroResumoAjustado = transacao.NumeroRvAjustado,
                DataDoResumo = transacao.DataRvRo.Equals(DateTime.MinValue) ? transacao.DataProcessamento : transacao.DataRvRo,
                DataDoProcessamento = transacao.DataProcessamento,
                DataDaTransacao = transacao.DataTransacaoCv.Equals(DateTime.MinValue) ? transacao.DataProcessamento : transacao.DataTransacaoCv,
                NumeroDoComprovante = !string.IsNullOrEmpty(transacao.NumeroCv) ? transacao.NumeroCv : transacao.NumeroAutorizacao,
                NumeroDaAutorizacao = transacao.NumeroAutorizacao,
                NumeroDoCartao = transacao.NumeroDoCartao,
                NumeroDeParcelas = transacao.NumeroDeParcelas,
                NumeroDaParcela = ObterNumeroDaParcela(transacao),
                Natureza = !string.IsNullOrEmpty(transacao.NaturezaDoMovimento) ? transacao.NaturezaDoMovimento : tipoDeMovimento == TipoDeMovimentoCartaoEnum.AjusteCredito ? TipoDeNaturezaDeMovimento.NATUREZA_CREDITO : TipoDeNaturezaDeMovimento.NATUREZA_DEBITO,
                NumeroDoPedido = transacao.NumeroPedido,
                NumeroTid = transacao.Tid,
                ValorDaVenda = transacao.ValorVenda,
                TaxaDeAdministracao = transacao.ValorTaxaDeDesconto,
                PercentualTaxaAdministracao = transacao.PercentualTaxaDeDesconto,
                ValorLiquidoVenda = transacao.ValorLiquido,
                ValorDoAjuste = transacao.ValorAjuste != decimal.Zero ? transacao.ValorAjuste : transacao.ValorLiquido,
                ValorCancelado = decimal.Zero,
                NumeroDoProcesso = transacao.NumeroDoProcesso,
                NumeroDaCarta = transacao.NumeroCarta,
                DataDaCarta = transacao.DataCarta,
                TipoDeCaptura = ObterTipoDeCaptura(transacao),
                StatusDoCredito = ObterStatusDeCredito(transacao),
                TipoDeTransacao = ObterTipoDeTransacao(transacao),
                MotivoAjuste = ObterMotivoDeAjuste(transacao),
                TipoDeAjuste = ObterTipoDeAjuste(transacao),
                Bandeira = ObterBandeira(transacao),
                Produto = ObterProduto(transacao),
                AgrupadorNaBaixa = transacao.IdentificadoNaBaixaPor,
                NumeroSerieTerminal = transacao.NumeroDoTerminalCv,
                TransacaoId = transacao.TransacaoId,
                Projeto = transacao.Projeto,
                TaxaDeAntecipacao = transacao.ValorTaxaDeAntecipacao
            };

            if (!transacao.DataVencimento.Equals(DateTime.MinValue))
                linha.DataDeVencimento = transacao.DataVencimento;

            if (!transacao.DataDebitoCredito.Equals(DateTime.MinValue))
                linha.DataDebitoCredito = transacao.DataDebitoCredito;

            importacaoDeMovimentoDeCartao.Linhas.Add(linha);
        }

        /// <summary>
        /// Builds cancellation lines. It chooses CancelamentoEquipamento for equipment
        /// cancellations and CancelamentoCredito for every other cancellation, debit ones included.
        /// </summary>
        private void FormataTransacaoDeCancelamento(ImportacaoDeMovimentoDeCartao importacaoDeMovimentoDeCartao, TransacaoDeCartao transacao, ContratoDeCartaoDeCredito contratoDeCartao)
        {
            // With no installments, a cancellation produces a single line. Otherwise it produces
            // one line per installment, each with that installment's number, value and due date.
            if (transacao.Parcelas.Count == 0.00M)
            {
                var tipoDeMovimento =
                    (TipoDeMovimentoCartaoEnum) (transacao.TipoDeOperacao == TipoDeOperacao.CancelamentoEquipamento
                        ? TipoDeMovimentoCartaoEnum.CancelamentoEquipamento
                        : TipoDeMovimentoCartaoEnum.CancelamentoCredito);

                // In the single-line form the installment value is the net value, and the
                // cancelled amount falls back to the sale value. For example, ValorCancelamento 0
                // with ValorVenda 80.00 gives ValorCancelado 80.00.
                var linha = new ImportacaoDeMovimentoDeCartaoLinha
                {
                    Id = 0,
                    ImportacaoId = 0,
                    StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto,
                    Operadora = ObterOperadora(transacao),
                    ContratoCodigo = contratoDeCartao.Codigo,
                    FilialId = contratoDeCartao.FilialId,
                    TipoDeMovimentoEnum = tipoDeMovimento,
                    OrigemEnum = transacao.TipoDeConciliacao,
                    NumeroDoPvFilial = transacao.NumeroFilial,
                    NumeroDoResumo = transacao.NumeroRvRo,
                    DataDoResumo = transacao.DataRvRo,
                    DataDoProcessamento = transacao.DataProcessamento,
                    DataDaTransacao = transacao.DataTransacaoCv.Equals(DateTime.MinValue) ? transacao.DataProcessamento : transacao.DataTransacaoCv,
                    NumeroDoComprovante = !string.IsNullOrEmpty(transacao.NumeroCv) ? transacao.NumeroCv : transacao.NumeroAutorizacao,
                    NumeroDaAutorizacao = transacao.NumeroAutorizacao,
                    NumeroDoCartao = transacao.NumeroDoCartao,
                    NumeroDeParcelas = transacao.NumeroDeParcelas,
                    NumeroDaParcela = ObterNumeroDaParcela(transacao),
                    ValorDaParcela = transacao.ValorLiquido,
                    Natureza = !string.IsNullOrEmpty(transacao.NaturezaDoMovimento) ? transacao.NaturezaDoMovimento : TipoDeNaturezaDeMovimento.NATUREZA_DEBITO,
                    NumeroDoPedido = transacao.NumeroPedido,
                    NumeroTid = transacao.Tid,
                    ValorDaVenda = transacao.ValorVenda,
                    TaxaDeAdministracao = transacao.ValorTaxaDeDesconto,
                    PercentualTaxaAdministracao = transacao.PercentualTaxaDeDesconto,
                    ValorLiquidoVenda = transacao.ValorLiquido,
                    ValorDoAjuste = decimal.Zero,
                    ValorCancelado = transacao.ValorCancelamento != 0.00M ? transacao.ValorCancelamento : transacao.ValorVenda,
                    NumeroDoProcesso = transacao.NumeroDoProcesso,
                    NumeroDaCarta = transacao.NumeroCarta,
                    DataDaCarta = transacao.DataCarta,
                    TipoDeCaptura = ObterTipoDeCaptura(transacao),
                    StatusDoCredito = ObterStatusDeCredito(transacao),
                    TipoDeTransacao = ObterTipoDeTransacao(transacao),
                    MotivoAjuste = ObterMotivoDoCancelamento(transacao),
                    TipoDeAjuste = ObterTipoDeAjuste(transacao),
                    Bandeira = ObterBandeira(transacao),
                    Produto = ObterProduto(transacao),
                    AgrupadorNaBaixa = transacao.IdentificadoNaBaixaPor,
                    NumeroSerieTerminal = transacao.NumeroDoTerminalCv,
                    TransacaoId = transacao.TransacaoId,
                    Projeto = transacao.Projeto,
                    TaxaDeAntecipacao = transacao.ValorTaxaDeAntecipacao
                };

                if (!transacao.DataVencimento.Equals(DateTime.MinValue))
                    linha.DataDeVencimento = transacao.DataVencimento;

                if (!transacao.DataDebitoCredito.Equals(DateTime.MinValue))
                    linha.DataDebitoCredito = transacao.DataDebitoCredito;

                // These repeat the date fallback, so a line never keeps MinValue for the
                // transaction or summary date.
                if (linha.DataDaTransacao.Equals(DateTime.MinValue))
                    linha.DataDaTransacao = linha.DataDoProcessamento;

                if (linha.DataDoResumo.Equals(DateTime.MinValue))
                    linha.DataDoResumo = linha.DataDoProcessamento;

                importacaoDeMovimentoDeCartao.Linhas.Add(linha);
            }
            else
            {
                // In the per-installment form the cancelled amount falls back to each
                // installment's value. For example, three installments of 30.00 with
                // ValorCancelamento 0 give three lines of 30.00 each, while ValorCancelamento
                // 90.00 puts 90.00 on every line.
                foreach (var parcela in transacao.Parcelas)
                {
                    var tipoDeMovimento = (TipoDeMovimentoCartaoEnum)(transacao.TipoDeOperacao == TipoDeOperacao.CancelamentoEquipamento ? TipoDeMovimentoCartaoEnum.CancelamentoEquipamento : TipoDeMovimentoCartaoEnum.CancelamentoCredito);
                    var linha = new ImportacaoDeMovimentoDeCartaoLinha
                    {
                        Id = 0,
                        ImportacaoId = 0,
                        StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto,
                        Operadora = ObterOperadora(transacao),
                        ContratoCodigo = contratoDeCartao.Codigo,
                        FilialId = contratoDeCartao.FilialId,
                        TipoDeMovimentoEnum = tipoDeMovimento,
                        OrigemEnum = transacao.TipoDeConciliacao,
                        NumeroDoPvFilial = transacao.NumeroFilial,
                        NumeroDoResumo = transacao.NumeroRvRo,
                        DataDoResumo = transacao.DataRvRo,
                        DataDoProcessamento = transacao.DataProcessamento,
                        DataDaTransacao = transacao.DataTransacaoCv.Equals(DateTime.MinValue) ? transacao.DataProcessamento : transacao.DataTransacaoCv,
                        NumeroDoComprovante = !string.IsNullOrEmpty(transacao.NumeroCv) ? transacao.NumeroCv : transacao.NumeroAutorizacao,
                        NumeroDaAutorizacao = transacao.NumeroAutorizacao,
                        NumeroDoCartao = transacao.NumeroDoCartao,
                        NumeroDeParcelas = transacao.NumeroDeParcelas,
                        NumeroDaParcela = parcela.NumeroParcela,
                        ValorDaParcela = parcela.ValorParcela,
                        Natureza = !string.IsNullOrEmpty(transacao.NaturezaDoMovimento) ? transacao.NaturezaDoMovimento : TipoDeNaturezaDeMovimento.NATUREZA_DEBITO,
                        NumeroDoPedido = transacao.NumeroPedido,
                        NumeroTid = transacao.Tid,
                        ValorDaVenda = transacao.ValorVenda,
                        TaxaDeAdministracao = transacao.ValorTaxaDeDesconto,
                        PercentualTaxaAdministracao = transacao.PercentualTaxaDeDesconto,
                        ValorLiquidoVenda = transacao.ValorLiquido,
                        ValorDoAjuste = decimal.Zero,
                        ValorCancelado = transacao.ValorCancelamento != 0.00M ? transacao.ValorCancelamento : parcela.ValorParcela,
                        NumeroDoProcesso = transacao.NumeroDoProcesso,
                        NumeroDaCarta = transacao.NumeroCarta,
                        DataDaCarta = transacao.DataCarta,
                        TipoDeCaptura = ObterTipoDeCaptura(transacao),
                        StatusDoCredito = ObterStatusDeCredito(transacao),
                        TipoDeTransacao = ObterTipoDeTransacao(transacao),
                        MotivoAjuste = ObterMotivoDoCancelamento(transacao),
                        TipoDeAjuste = ObterTipoDeAjuste(transacao),
                        Bandeira = ObterBandeira(transacao),
                        Produto = ObterProduto(transacao),
                        AgrupadorNaBaixa = transacao.IdentificadoNaBaixaPor,
                        NumeroSerieTerminal = transacao.NumeroDoTerminalCv,
                        TransacaoId = transacao.TransacaoId,
                        Projeto = transacao.Projeto,

                    };

                    // The due date comes from the installment, while the debit/credit date still
                    // comes from the transaction.
                    if (!parcela.DataVencimento.Equals(DateTime.MinValue))
                        linha.DataDeVencimento = parcela.DataVencimento;

                    if (!transacao.DataDebitoCredito.Equals(DateTime.MinValue))
                        linha.DataDebitoCredito = transacao.DataDebitoCredito;

                    if (linha.DataDaTransacao.Equals(DateTime.MinValue))
                        linha.DataDaTransacao = linha.DataDoProcessamento;

                    if (linha.DataDoResumo.Equals(DateTime.MinValue))
                        linha.DataDoResumo = linha.DataDoProcessamento;

                    importacaoDeMovimentoDeCartao.Linhas.Add(linha);
                }
            }
        }

        /// <summary>
        /// Builds sale, debit-installment and negotiation lines: one per installment, or a single
        /// line when the transaction has none.
        /// </summary>
        private void FormataTransacaoVenda(ImportacaoDeMovimentoDeCartao importacaoDeMovimento, TransacaoDeCartao transacao, ContratoDeCartaoDeCredito contratoDeCartao)
        {
            // The lookups are resolved once per transaction and reused on every installment line.
            var tipoDeCaptura = ObterTipoDeCaptura(transacao);
            var statusDeCredito = ObterStatusDeCredito(transacao);
            var tipoDeTransacao = ObterTipoDeTransacao(transacao);
            var motivoDeAjuste = ObterMotivoDeAjuste(transacao);
            var tipoDeAjuste = ObterTipoDeAjuste(transacao);
            var bandeira = ObterBandeira(transacao);
            var produto = ObterProduto(transacao);
            var taxaDesconto = transacao.ValorTaxaDeDesconto;
            // resto stays zero unless the fee is split below.
            var resto = decimal.Zero;

            // Transactions from operator code "009", and transactions without installments, keep
            // the whole discount fee on every line. For everything else the fee is split evenly
            // across the installments.
            if (transacao.Operadora != "009" && transacao.Parcelas.Count > 0)
            {
                taxaDesconto = transacao.ValorTaxaDeDesconto / transacao.Parcelas.Count;
                // The division above can leave a remainder below a cent's precision, so whatever
                // is lost is collected here and added back to installment 1. For example, a fee of
                // 10.00 over 3 installments gives 3.3333333333333333333333333333 each, and the
                // remainder makes the installment fees add back to exactly 10.00.
                resto = transacao.ValorTaxaDeDesconto - (taxaDesconto * transacao.Parcelas.Count);
            }
            
            // VendaParceladaDetalhadaDebitoParceladas becomes VendaDebito and NegociacaoCredito
            // keeps its own type. Every other operation sent here, Negociacao and
            // CancelamentoNegociacao included, becomes VendaCredito.
            var tipoDeMovimento = transacao.TipoDeOperacao == TipoDeOperacao.VendaParceladaDetalhadaDebitoParceladas ? TipoDeMovimentoCartaoEnum.VendaDebito : transacao.TipoDeOperacao == TipoDeOperacao.NegociacaoCredito ? TipoDeMovimentoCartaoEnum.NegociacaoCredito : TipoDeMovimentoCartaoEnum.VendaCredito;

            if (transacao.Parcelas.Any())
            {
                foreach (var parcela in transacao.Parcelas)
                {
                    // The installment number is converted to an integer to find installment 1, so
                    // "01" and "1" both receive the remainder. A null number converts to 0 and
                    // gets no remainder, and a non-numeric one throws, which the branch's catch
                    // records.
                    var linha = new ImportacaoDeMovimentoDeCartaoLinha
                    {
                        Id = 0,
                        ImportacaoId = 0,
                        StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto,
                        TipoDeMovimentoEnum = tipoDeMovimento,
                        OrigemEnum = transacao.TipoDeConciliacao,
                        Operadora = ObterOperadora(transacao),
                        ContratoCodigo = contratoDeCartao.Codigo,
                        FilialId = contratoDeCartao.FilialId,
                        NumeroDoPvFilial = transacao.NumeroFilial,
                        NumeroDoResumo = transacao.NumeroRvRo,
                        DataDoResumo = transacao.DataRvRo,
                        DataDebitoCredito = transacao.DataDebitoCredito == DateTime.MinValue
                        ? (DateTime?)transacao.DataProcessamento : transacao.DataDebitoCredito,
                        DataDoProcessamento = transacao.DataProcessamento,
                        DataDaTransacao = transacao.DataTransacaoCv.Equals(DateTime.MinValue) ? transacao.DataProcessamento : transacao.DataTransacaoCv,
                        NumeroDoComprovante = !string.IsNullOrEmpty(transacao.NumeroCv) ? transacao.NumeroCv : transacao.NumeroAutorizacao,
                        NumeroDaAutorizacao = transacao.NumeroAutorizacao,
                        NumeroDoCartao = transacao.NumeroDoCartao,
                        NumeroDeParcelas = transacao.NumeroDeParcelas,
                        Banco = transacao.BancoCredito,
                        Agencia = transacao.AgenciaCredito,
                        ContaCorrente = transacao.ContaCredito,
                        Natureza = !string.IsNullOrEmpty(transacao.NaturezaDoMovimento) ? transacao.NaturezaDoMovimento : TipoDeNaturezaDeMovimento.NATUREZA_CREDITO,
                        NumeroDoPedido = transacao.NumeroPedido,
                        NumeroTid = transacao.Tid,
                        ValorDaVenda = transacao.ValorVenda,
                        TaxaDeAdministracao = Convert.ToInt32(parcela.NumeroParcela) == 1 ? taxaDesconto+resto : taxaDesconto,
                        PercentualTaxaAdministracao = transacao.PercentualTaxaDeDesconto,
                        ValorLiquidoVenda = transacao.ValorLiquido,
                        ValorDoAjuste = decimal.Zero,
                        ValorCancelado = decimal.Zero,
                        ValorDaParcela = parcela.ValorParcela,
                        NumeroDaParcela = parcela.NumeroParcela,
                        TipoDeCaptura = tipoDeCaptura,
                        StatusDoCredito = statusDeCredito,
                        TipoDeTransacao = tipoDeTransacao,
                        MotivoAjuste = motivoDeAjuste,
                        TipoDeAjuste = tipoDeAjuste,
                        Bandeira = bandeira,
                        Produto = produto,
                        AgrupadorNaBaixa = transacao.IdentificadoNaBaixaPor,
                        NumeroSerieTerminal = transacao.NumeroDoTerminalCv,
                        TransacaoId = transacao.TransacaoId,
                        Projeto = transacao.Projeto,
                        TaxaDeAntecipacao = transacao.ValorTaxaDeAntecipacao
                    };

                    // For an installment line, the net sale value is replaced by the installment
                    // value whenever they differ and the installment is positive. This makes each
                    // line carry its own net amount rather than the whole sale's.
                    if (linha.ValorLiquidoVenda != linha.ValorDaParcela && linha.ValorDaParcela > decimal.Zero)
                    {
                        linha.ValorLiquidoVenda = linha.ValorDaParcela;
                    }

                    if (!parcela.DataVencimento.Equals(DateTime.MinValue))
                        linha.DataDeVencimento = parcela.DataVencimento;

                    // This runs after the initializer. It overwrites the processing-date fallback
                    // only when the file actually supplied a debit/credit date.
                    if (!transacao.DataDebitoCredito.Equals(DateTime.MinValue))
                        linha.DataDebitoCredito = transacao.DataDebitoCredito;

                    importacaoDeMovimento.Linhas.Add(linha);
                }
            }
            else
            {
                // Without installments the fee is not split, so resto is zero and the whole fee
                // goes on this one line. An empty or "00" installment number reads as installment
                // 1 here.
                var linha = new ImportacaoDeMovimentoDeCartaoLinha
                {
                    Id = 0,
                    ImportacaoId = 0,
                    StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto,
                    TipoDeMovimentoEnum = tipoDeMovimento,
                    OrigemEnum = transacao.TipoDeConciliacao,
                    Operadora = ObterOperadora(transacao),
                    ContratoCodigo = contratoDeCartao.Codigo,
                    FilialId = contratoDeCartao.FilialId,
                    NumeroDoPvFilial = transacao.NumeroFilial,
                    NumeroDoResumo = transacao.NumeroRvRo,
                    DataDoResumo = transacao.DataRvRo,
                    DataDoProcessamento = transacao.DataProcessamento,
                    DataDaTransacao = transacao.DataTransacaoCv.Equals(DateTime.MinValue) ? transacao.DataProcessamento : transacao.DataTransacaoCv,
                    NumeroDoComprovante = !string.IsNullOrEmpty(transacao.NumeroCv) ? transacao.NumeroCv : transacao.NumeroAutorizacao,
                    NumeroDaAutorizacao = transacao.NumeroAutorizacao,
                    NumeroDoCartao = transacao.NumeroDoCartao,
                    NumeroDeParcelas = transacao.NumeroDeParcelas,
                    Banco = transacao.BancoCredito,
                    Agencia = transacao.AgenciaCredito,
                    ContaCorrente = transacao.ContaCredito,
                    Natureza = !string.IsNullOrEmpty(transacao.NaturezaDoMovimento) ? transacao.NaturezaDoMovimento : TipoDeNaturezaDeMovimento.NATUREZA_CREDITO,
                    NumeroDoPedido = transacao.NumeroPedido,
                    NumeroTid = transacao.Tid,
                    ValorDaVenda = transacao.ValorVenda,
                    TaxaDeAdministracao = Convert.ToInt32(ObterNumeroDaParcela(transacao)) == 1 ? taxaDesconto + resto : taxaDesconto,
                    PercentualTaxaAdministracao = transacao.PercentualTaxaDeDesconto,
                    ValorLiquidoVenda = transacao.ValorLiquido, 
                    ValorDoAjuste = decimal.Zero,
                    ValorCancelado = decimal.Zero,
                    ValorDaParcela = transacao.ValorLiquido,
                    NumeroDaParcela = ObterNumeroDaParcela(transacao),
                    TipoDeCaptura = tipoDeCaptura,
                    StatusDoCredito = statusDeCredito,
                    TipoDeTransacao = tipoDeTransacao,
                    MotivoAjuste = motivoDeAjuste,
                    TipoDeAjuste = tipoDeAjuste,
                    Bandeira = bandeira,
                    Produto = produto,
                    AgrupadorNaBaixa = transacao.IdentificadoNaBaixaPor,
                    NumeroSerieTerminal = transacao.NumeroDoTerminalCv,
                    TransacaoId = transacao.TransacaoId,
                    Projeto = transacao.Projeto,
                    TaxaDeAntecipacao = transacao.ValorTaxaDeAntecipacao
                };

                if (!transacao.DataVencimento.Equals(DateTime.MinValue))
                    linha.DataDeVencimento = transacao.DataVencimento;

                if (!transacao.DataDebitoCredito.Equals(DateTime.MinValue))
                    linha.DataDebitoCredito = transacao.DataDebitoCredito;

                importacaoDeMovimento.Linhas.Add(linha);
            }
        }

        /// <summary>
        /// Builds settlement lines, one per installment or a single line. Every line carries the
        /// whole discount fee, with no split.
        /// </summary>
        private void FormataTransacaoLiquidacao(ImportacaoDeMovimentoDeCartao importacaoDeMovimento, TransacaoDeCartao transacao, ContratoDeCartaoDeCredito contratoDeCartao)
        {
            // LiquidacaoNegociacaoCredito keeps its own type on the import line.
            // GeraMovimentoDeCartao later turns it into LiquidacaoCredito.
            var tipoDeMovimento = transacao.TipoDeOperacao == TipoDeOperacao.LiquidacaoDebito ? TipoDeMovimentoCartaoEnum.LiquidacaoDebito : transacao.TipoDeOperacao == TipoDeOperacao.LiquidacaoNegociacaoCredito ? TipoDeMovimentoCartaoEnum.LiquidacaoNegociacaoCredito : TipoDeMovimentoCartaoEnum.LiquidacaoCredito ;
            if (transacao.Parcelas.Any())
            {
                foreach (var parcela in transacao.Parcelas)
                {
                    // Each installment line keeps the transaction's full fee and net value, while
                    // the installment number and value come from the installment.
                    var linha = new ImportacaoDeMovimentoDeCartaoLinha
                    {
                        Id = 0,
                        ImportacaoId = 0,
                        StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto,
                        Operadora = ObterOperadora(transacao),
                        ContratoCodigo = contratoDeCartao.Codigo,
                        FilialId = contratoDeCartao.FilialId,
                        TipoDeMovimentoEnum = tipoDeMovimento,
                        OrigemEnum = transacao.TipoDeConciliacao,
                        NumeroDoPvFilial = transacao.NumeroFilial,
                        NumeroDoResumo = transacao.NumeroRvRo,
                        DataDoResumo = transacao.DataRvRo.Equals(DateTime.MinValue) ? transacao.DataProcessamento : transacao.DataRvRo,
                        DataDoProcessamento = transacao.DataProcessamento,
                        DataDaTransacao = transacao.DataTransacaoCv.Equals(DateTime.MinValue) ? transacao.DataProcessamento : transacao.DataTransacaoCv,
                        NumeroDoComprovante = !string.IsNullOrEmpty(transacao.NumeroCv) ? transacao.NumeroCv : transacao.NumeroAutorizacao,
                        NumeroDaAutorizacao = transacao.NumeroAutorizacao,
                        NumeroDoCartao = transacao.NumeroDoCartao,
                        NumeroDeParcelas = transacao.NumeroDeParcelas,
                        NumeroDaParcela = parcela.NumeroParcela,
                        Banco = transacao.BancoCredito,
                        Agencia = transacao.AgenciaCredito,
                        ContaCorrente = transacao.ContaCredito,
                        Natureza = !string.IsNullOrEmpty(transacao.NaturezaDoMovimento) ? transacao.NaturezaDoMovimento : TipoDeNaturezaDeMovimento.NATUREZA_CREDITO,
                        NumeroDoPedido = transacao.NumeroPedido,
                        NumeroTid = transacao.Tid,
                        ValorDaVenda = transacao.ValorVenda,
                        TaxaDeAdministracao = transacao.ValorTaxaDeDesconto,
                        PercentualTaxaAdministracao = transacao.PercentualTaxaDeDesconto,
                        ValorLiquidoVenda = transacao.ValorLiquido,
                        ValorDoAjuste = decimal.Zero,
                        ValorCancelado = decimal.Zero,
                        ValorDaParcela = parcela.ValorParcela,
                        TipoDeCaptura = ObterTipoDeCaptura(transacao),
                        StatusDoCredito = ObterStatusDeCredito(transacao),
                        TipoDeTransacao = ObterTipoDeTransacao(transacao),
                        MotivoAjuste = ObterMotivoDeAjuste(transacao),
                        TipoDeAjuste = ObterTipoDeAjuste(transacao),
                        Bandeira = ObterBandeira(transacao),
                        Produto = ObterProduto(transacao),
                        AgrupadorNaBaixa = transacao.IdentificadoNaBaixaPor,
                        NumeroSerieTerminal = transacao.NumeroDoTerminalCv,
                        TransacaoId = transacao.TransacaoId,
                        Projeto = transacao.Projeto,
                        TaxaDeAntecipacao = transacao.ValorTaxaDeAntecipacao
                    };

                    if (!parcela.DataVencimento.Equals(DateTime.MinValue))
                        linha.DataDeVencimento = parcela.DataVencimento;

                    if (!transacao.DataDebitoCredito.Equals(DateTime.MinValue))
                        linha.DataDebitoCredito = transacao.DataDebitoCredito;

                    importacaoDeMovimento.Linhas.Add(linha);
                }
            }
            else
            {
                // The single line uses the net value as its installment value, and falls back to
                // the processing date for a missing summary date.
                var linha = new ImportacaoDeMovimentoDeCartaoLinha
                {
                    Id = 0,
                    ImportacaoId = 0,
                    StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto,
                    Operadora = ObterOperadora(transacao),
                    ContratoCodigo = contratoDeCartao.Codigo,
                    FilialId = contratoDeCartao.FilialId,
                    TipoDeMovimentoEnum = tipoDeMovimento,
                    OrigemEnum = transacao.TipoDeConciliacao,
                    NumeroDoPvFilial = transacao.NumeroFilial,
                    NumeroDoResumo = transacao.NumeroRvRo,
                    DataDoResumo = transacao.DataRvRo.Equals(DateTime.MinValue) ? transacao.DataProcessamento : transacao.DataRvRo,
                    DataDoProcessamento = transacao.DataProcessamento,
                    DataDaTransacao = transacao.DataTransacaoCv.Equals(DateTime.MinValue) ? transacao.DataProcessamento : transacao.DataTransacaoCv,
                    NumeroDoComprovante = !string.IsNullOrEmpty(transacao.NumeroCv) ? transacao.NumeroCv : transacao.NumeroAutorizacao,
                    NumeroDaAutorizacao = transacao.NumeroAutorizacao,
                    NumeroDoCartao = transacao.NumeroDoCartao,
                    NumeroDeParcelas = transacao.NumeroDeParcelas,
                    NumeroDaParcela = ObterNumeroDaParcela(transacao),
                    Banco = transacao.BancoCredito,
                    Agencia = transacao.AgenciaCredito,
                    ContaCorrente = transacao.ContaCredito,
                    Natureza = !string.IsNullOrEmpty(transacao.NaturezaDoMovimento) ? transacao.NaturezaDoMovimento : TipoDeNaturezaDeMovimento.NATUREZA_CREDITO,
                    NumeroDoPedido = transacao.NumeroPedido,
                    NumeroTid = transacao.Tid,
                    ValorDaVenda = transacao.ValorVenda,
                    TaxaDeAdministracao = transacao.ValorTaxaDeDesconto,
                    PercentualTaxaAdministracao = transacao.PercentualTaxaDeDesconto,
                    ValorLiquidoVenda = transacao.ValorLiquido,
                    ValorDoAjuste = decimal.Zero,
                    ValorCancelado = decimal.Zero,
                    ValorDaParcela = transacao.ValorLiquido,
                    TipoDeCaptura = ObterTipoDeCaptura(transacao),
                    StatusDoCredito = ObterStatusDeCredito(transacao),
                    TipoDeTransacao = ObterTipoDeTransacao(transacao),
                    MotivoAjuste = ObterMotivoDeAjuste(transacao),
                    TipoDeAjuste = ObterTipoDeAjuste(transacao),
                    Bandeira = ObterBandeira(transacao),
                    Produto = ObterProduto(transacao),
                    AgrupadorNaBaixa = transacao.IdentificadoNaBaixaPor,
                    NumeroSerieTerminal = transacao.NumeroDoTerminalCv,
                    TransacaoId = transacao.TransacaoId,
                    Projeto = transacao.Projeto,
                    TaxaDeAntecipacao = transacao.ValorTaxaDeAntecipacao
                };

                if (!transacao.DataVencimento.Equals(DateTime.MinValue))
                    linha.DataDeVencimento = transacao.DataVencimento;

                if (!transacao.DataDebitoCredito.Equals(DateTime.MinValue))
                    linha.DataDebitoCredito = transacao.DataDebitoCredito;

                importacaoDeMovimento.Linhas.Add(linha);
            }
        }

        /// <summary>
        /// Normalizes the installment number text. Values such as "0" or a blank space are neither
        /// "00" nor empty, so they are kept.
        /// </summary>
        private static string ObterNumeroDaParcela(TransacaoDeCartao transacao)
        {
            // Both "00" and empty map to installment "01". Any other value is kept as given.
            return transacao.NumeroDaParacelaRv != "00" && !string.IsNullOrEmpty(transacao.NumeroDaParacelaRv) ?
                transacao.NumeroDaParacelaRv : 1.00M.ToString("00");
        }
        
        /// <summary>
        /// Lists the operation types the fill will examine. Transactions of any other type are
        /// ignored without an error.
        /// </summary>
        private static List<TipoDeOperacao> ObterListaDeTiposDeVenda()
        {
            var listaDeTiposDeVenda = new List<TipoDeOperacao>
            {
                TipoDeOperacao.VendaCredito,
                TipoDeOperacao.VendaCreditoEquipamento,
                TipoDeOperacao.NegociacaoCredito,
                TipoDeOperacao.Negociacao,
                TipoDeOperacao.VendaParceladaDetalhadaDebitoParceladas,
                TipoDeOperacao.CancelamentoCredito,
                TipoDeOperacao.CancelamentoDebito,
                TipoDeOperacao.VendaAjuste,
                TipoDeOperacao.AluguelEquipamento,
                TipoDeOperacao.LiquidacaoCredito,
                TipoDeOperacao.LiquidacaoNegociacaoCredito,
                TipoDeOperacao.LiquidacaoDebito,
                TipoDeOperacao.CancelamentoLiquidacaoCredito,
                TipoDeOperacao.VendaAjusteNegativoCredito,
                TipoDeOperacao.VendaAjusteNegativoDebito,
                TipoDeOperacao.AjusteNegativoAluguelEquipamento,
                TipoDeOperacao.Antecipacao,
                TipoDeOperacao.VendaCreditoChargeBack,
                TipoDeOperacao.CancelamentoVendaDebito,
                TipoDeOperacao.CancelamentoVendaParceladaDebito,
                TipoDeOperacao.VendaParceladaChargeBack,
                TipoDeOperacao.CancelamentoNegociacao,
                TipoDeOperacao.CancelamentoEquipamento
            };
            return listaDeTiposDeVenda;
        }
        
        /// <summary>
        /// Throws when the name counts as already imported for the consolidator, and returns
        /// normally otherwise. With neither a loaded list nor a name, it returns without checking
        /// anything.
        /// </summary>
        private void ValidaSeExisteImportacaoDeMovimentoDeCartaoParaArquivo(string fileName,ConsolidadorDeCartao consolidadorDeCartao)
        {
            // Only the bare file name is compared, so the same file imported from another folder
            // is still treated as a duplicate.
            var nomeDoArquivo = Path.GetFileName(fileName);
            var temImportados = _conciliacaoCartao.ArquivosImportados.Any();
            var temNomeDoArquivo = !string.IsNullOrEmpty(nomeDoArquivo);
            // A file counts as a duplicate in three cases. First, when names already imported for
            // this consolidator are loaded and no file name is given. Second, when the name is in
            // that loaded list. Third, when no list is loaded and the database already holds a
            // movement with this name for the consolidator.
            if ((temImportados && !temNomeDoArquivo) ||
                (temImportados && temNomeDoArquivo &&
                 _conciliacaoCartao.ArquivosImportados.Any(a => a == nomeDoArquivo)) ||
                (!temImportados && temNomeDoArquivo &&
                 _todasImportacaoDeMovimentoDeCartao.ExisteMovimentoComNomeDeArquivoEConsolidador(
                     consolidadorDeCartao.Codigo, nomeDoArquivo)))
            {
                // With no file name, the message shows the first name already imported, because
                // the duplicate was detected from the loaded list alone.
                var nomeParaExibicao = temNomeDoArquivo ? nomeDoArquivo : _conciliacaoCartao.ArquivosImportados.First();
                throw new Exception("Arquivo " + nomeParaExibicao + " ja foi cadastrado para o Consolidador " +
                                    consolidadorDeCartao.Codigo + " - " + consolidadorDeCartao.Nome);
            }
        }

        /// <summary>
        /// Returns the header as the store provides it, without loading its lines.
        /// </summary>
        public ImportacaoDeMovimentoDeCartao ObterPor(int importacaoDeMovimentoCodigo)
        {
            return _todasImportacaoDeMovimentoDeCartao.ObterPor(importacaoDeMovimentoCodigo);
        }

        /// <summary>
        /// Batch form of the header lookup, by a list of ids.
        /// </summary>
        public List<ImportacaoDeMovimentoDeCartao> ObterPor(List<int> importacaoDeMovimentoCodigos)
        {
            return _todasImportacaoDeMovimentoDeCartao.ObterPor(importacaoDeMovimentoCodigos);
        }

        /// <summary>
        /// Loads the header and then its lines, so a missing code fails when reading Codigo.
        /// </summary>
        public ImportacaoDeMovimentoDeCartao ObterPorComLinhas(int codigo)
        {
            var importacaoDeMovimentoDeCartao = _todasImportacaoDeMovimentoDeCartao.ObterPor(codigo);
            importacaoDeMovimentoDeCartao.Linhas = _todasImportacaoDeMovimentoDeCartaoLinha.ObterPorMovimento(importacaoDeMovimentoDeCartao.Codigo);
            return importacaoDeMovimentoDeCartao;
        }

        /// <summary>
        /// Deletes an import that is not approved, together with its lines and history, inside one
        /// transaction.
        /// </summary>
        public void Remover(ImportacaoDeMovimentoDeCartao importacaoDeMovimentoDeCartao)
        {
            using (var controle = _controleDeTransacao.Crie())
            {
                try
                {
                    // Approved imports cannot be removed. History and lines are deleted before the
                    // header, inside one transaction.
                    if (importacaoDeMovimentoDeCartao.StatusEnum == StatusDoMovimentoDeCartaoEnum.Aprovado)
                        throw new Exception("Remoção não permitida para Arquivo com status [Aprovado]!");

                    _todosMovimentoDeCartaoHistorico.Remover(importacaoDeMovimentoDeCartao.Codigo);
                    _todasImportacaoDeMovimentoDeCartaoLinha.Remover(importacaoDeMovimentoDeCartao.Codigo);
                    _todasImportacaoDeMovimentoDeCartao.Remover(importacaoDeMovimentoDeCartao);
                    controle.Complete();
                }
                catch
                {
                    controle.Dispose();
                    throw;
                }
            }
        }

        /// <summary>
        /// Turns an open import into card movements and marks the header and all its lines
        /// Aprovado, all inside one transaction.
        /// </summary>
        public void Aprovar(ImportacaoDeMovimentoDeCartao importacaoDeMovimento)
        {
            using (var controle = _controleDeTransacao.Crie())
            {
                // Only imports still Aberto can be approved. Any other status is reported as
                // already approved.
                if (importacaoDeMovimento.StatusEnum != StatusDoMovimentoDeCartaoEnum.Aberto)
                    throw new Exception("O Arquivo já está aprovado!");

                // Movements are generated before any status changes, so a failure here throws
                // while the header and lines still read Aberto.
                GeraMovimentoDeCartao(importacaoDeMovimento);

                importacaoDeMovimento.StatusEnum = StatusDoMovimentoDeCartaoEnum.Aprovado;
                // Line statuses are updated in bulk by import id, so this step does not depend on
                // the loaded line list.
                _todasImportacaoDeMovimentoDeCartaoLinha.AtualizarStatusPara(importacaoDeMovimento.Codigo, StatusDoMovimentoDeCartaoEnum.Aprovado);
                _todasImportacaoDeMovimentoDeCartao.Atualizar(importacaoDeMovimento);
                controle.Complete();
            }
        }

        /// <summary>
        /// Reloads the import's lines from the store, maps each eligible line to a new open card
        /// movement, and inserts the movements in chunks.
        /// </summary>
        private void GeraMovimentoDeCartao(ImportacaoDeMovimentoDeCartao movimento)
        {
            // Negotiation credit lines are stored on the import but never become card movements.
            movimento.Linhas = _todasImportacaoDeMovimentoDeCartaoLinha.ObterPorMovimento(movimento.Codigo)
                .Where(x => x.TipoDeMovimentoEnum != TipoDeMovimentoCartaoEnum.NegociacaoCredito).ToList();
            var novoMovimento = new List<MovimentosDeCartao.MovimentoDeCartao>();
            var contratosId = movimento.Linhas.Select(l => l.ContratoCodigo).ToArray();
            var contratosDeCartao = _servicoDeContratoDeCartaoDeCredito.ObterPor(contratosId, false);
            foreach (var linha in movimento.Linhas)
            {
                // A line whose contract is not found still becomes a movement, because the checks
                // below apply only when a contract is present.
                var contratoDeCartao = contratosDeCartao.FirstOrDefault( c => c.Codigo == linha.ContratoCodigo);

                // Lines of inactive contracts and, when the contract generates its own receipts,
                // debit sales are skipped.
                if (contratoDeCartao?.StatusEnum == StatusDoContratoEnum.Inativo) continue;
                    
                if (contratoDeCartao != null && contratoDeCartao.GerarComprovanteCartao && linha.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.VendaDebito)
                {
                    continue;
                }
                
                // The raw numbers are used unless the contract asks for trimmed ones.
                var numeroDaAutorizacao = linha.NumeroDaAutorizacao;
                var numeroDoComprovante = linha.NumeroDoComprovante;
                if (contratoDeCartao != null && contratoDeCartao.RemoverZeroEsquerdaComprovante)
                {
                    // Leading zeros are stripped when the contract asks for it. For example,
                    // "000123" becomes "123", and "000" becomes empty so the receipt falls back to
                    // the authorization.
                    numeroDaAutorizacao = linha.NumeroDaAutorizacao?.TrimStart('0');
                    numeroDoComprovante = linha.NumeroDoComprovante?.TrimStart('0');
                }

                var tipoDeMovimentoEnum = linha.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.LiquidacaoNegociacaoCredito 
                    ? TipoDeMovimentoCartaoEnum.LiquidacaoCredito : linha.TipoDeMovimentoEnum;
                // Each movement starts Aberto, unidentified and unrecognized, and points back to
                // its source line through ImportacaoLinhaId, which the approval undo filters on. A
                // line with origin Nenhuma takes the header's conciliation type.
                var movimentoDeCartao = new MovimentosDeCartao.MovimentoDeCartao
                {
                    StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto,
                    ImportacaoLinhaId = linha.Id,
                    Identificado = Convert.ToInt32(false),
                    Reconhecido = Convert.ToInt32(false),
                    OrigemEnum = linha.OrigemEnum == TipoDeConciliacao.Nenhuma ? movimento.TipoDeConciliacaoEnum : linha.OrigemEnum,
                    TipoDeMovimentoEnum = tipoDeMovimentoEnum,
                    ConsolidadorCodigo = movimento.ConsolidadorCodigo,
                    Operadora = linha.Operadora,
                    ContratoCodigo = linha.ContratoCodigo,
                    FilialId = linha.FilialId,
                    DataDoExtrato = movimento.DataDoArquivo,
                    NumeroDoPvFilial = linha.NumeroDoPvFilial,
                    NumeroDoPvAjustado = linha?.NumeroDoPvAjustado ?? String.Empty,
                    NumeroDoResumo = linha?.NumeroDoResumo?.ToString() ?? string.Empty,
                    NumeroResumoAjustado = linha?.NumeroResumoAjustado ?? String.Empty,
                    DataDoResumo = linha.DataDoResumo,
                    DataDoProcessamento = linha.DataDoProcessamento,
                    DataDaTransacao = linha.DataDaTransacao,
                    NumeroDoComprovante = !string.IsNullOrEmpty(numeroDoComprovante) ? numeroDoComprovante : numeroDaAutorizacao,
                    NumeroDaAutorizacao = numeroDaAutorizacao,
                    NumeroDoCartao = linha.NumeroDoCartao,
                    NumeroDeParcelas = linha.NumeroDeParcelas,
                    NumeroDaParcela = linha.NumeroDaParcela,
                    DataDeVencimento = linha.DataDeVencimento,
                    DataDebitoCredito = linha.DataDebitoCredito,
                    ValorDaParcela = linha.ValorDaParcela,
                    StatusDoCredito = linha.StatusDoCredito,
                    Banco = linha.Banco,
                    Agencia = linha.Agencia,
                    ContaCorrente = linha.ContaCorrente,
                    NumeroOrdemDebitoCredito = linha?.NumeroOrdemDebitoCredito ?? String.Empty,
                    MotivoAjuste = linha.MotivoAjuste,
                    Natureza = linha.Natureza,
                    TipoDeAjuste = linha.TipoDeAjuste,
                    TipoDeCaptura = linha.TipoDeCaptura,
                    Bandeira = linha.Bandeira,
                    Produto = linha?.Produto,
                    NumeroDoProcesso = linha?.NumeroDoProcesso ?? String.Empty,
                    NumeroDaCarta = linha?.NumeroDaCarta ?? String.Empty,
                    DataDaCarta = linha?.DataDaCarta ?? String.Empty,
                    TipoDeTransacao = linha.TipoDeTransacao,
                    NumeroTid = linha.NumeroTid,
                    NumeroDoPedido = linha.NumeroDoPedido,
                    ValorDaVenda = linha.ValorDaVenda,
                    TaxaDeAdministracao = linha.TaxaDeAdministracao,
                    PercentualTaxaAdministracao = linha.PercentualTaxaAdministracao,
                    TaxaDeAntecipacao = linha.TaxaDeAntecipacao,
                    ValorLiquidoVenda = linha.ValorLiquidoVenda,
                    ValorDoAjuste = linha.ValorDoAjuste,
                    ValorCancelado = linha.ValorCancelado,
                    AgrupadorNaBaixa = linha.AgrupadorNaBaixa,
                    NumeroSerieTerminal = linha.NumeroSerieTerminal,
                    ObservacaoMovimento = linha?.Obervacao ?? string.Empty,
                    TransacaoId = linha.TransacaoId,
                    Projeto = linha?.Projeto ?? string.Empty
                };

                novoMovimento.Add(movimentoDeCartao);
            }

            // Movements are inserted 1000 at a time. For example, 2500 go in as 1000, 1000 and
            // 500.
            var i = 0;
            while (i < novoMovimento.Count)
            {
                var movimentos = novoMovimento.Skip(i).Take(1000).ToList();
                _todosMovimentoDeCartao.Incluir(movimentos);
                // The position advances by a fixed 1000, and the last Take simply returns fewer
                // movements.
                i += 1000;
            }
        }

        /// <summary>
        /// Undoes an approval: it removes the generated movements and puts the header and all its
        /// lines back to Aberto, in one transaction.
        /// </summary>
        public void Cancelar(ImportacaoDeMovimentoDeCartao importacaoDeMovimento)
        {
            using (var controle = _controleDeTransacao.Crie())
            {
                // Undoing an approval deletes the generated movements. It fails if any of them is
                // already Processado, and the whole undo rolls back.
                ValidaCancelamentoDeAprovacao(importacaoDeMovimento);
                importacaoDeMovimento.StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto;
                _todasImportacaoDeMovimentoDeCartaoLinha.AtualizarStatusPara(importacaoDeMovimento.Codigo, StatusDoMovimentoDeCartaoEnum.Aberto);
                _todasImportacaoDeMovimentoDeCartao.Atualizar(importacaoDeMovimento);
                controle.Complete();
            }
        }

        /// <summary>
        /// Runs an unattended import for one consolidator and returns the ids saved. Consolidators
        /// whose communication type is not ArquivoTexto are read by web service; ArquivoTexto ones
        /// by directory scan.
        /// </summary>
        public List<int> ImportacaoAutomatica(ConsolidadorDeCartao consolidador, Action<int, int, string> barraProgresso = null)
        {
            var listaImportacaoCodigo = new List<int>();
            if (consolidador.TipoDeComunicacaoEnum != TipoDeComunicacaoGenerico.ArquivoTexto)
            {
                try
                {
                    // Automatic runs build payment origins whose key starts with the consolidator
                    // code followed by "-". Each origin covers only yesterday.
                    _fabricaDeOrigemDeImportacaoDeCartao.MontaLista(TipoDeConciliacao.Pagamento);

                    // The part of the key before the first '-' must equal the consolidator code.
                    // For example, key "C12-3" matches consolidator "C12".
                    List<OrigemDeImportacaoDeCartao> listaDeOrigem = _fabricaDeOrigemDeImportacaoDeCartao
                        .OrigensDeImportacaoDeCartao.Where(x => x.Key.Split('-')[0] == consolidador.Codigo).Select(x => x.Value).ToList();

                    listaDeOrigem.ForEach(o =>
                    {
                        // Both ends of the period are yesterday, so each key group makes a single
                        // day's request.
                        o.DataDeOperacaoInicial = DateTime.Today.AddDays(-1).Date;
                        o.DataDeOperacaoFinal = DateTime.Today.AddDays(-1).Date;
                    });
                    
                    // With no matching origin nothing is imported, and an empty list is returned.
                    if (!listaDeOrigem.Any()) return listaImportacaoCodigo;
                    // All matching origins go in one call, so the run returns a single id: that of
                    // the last import saved.
                    var importacaoCodigo = Aberto(string.Empty, TipoDeConciliacao.Pagamento, listaDeOrigem, barraProgresso);
                    listaImportacaoCodigo.Add(importacaoCodigo);
                }
                catch (Exception exception)
                {
                    // The message already composed by the import is wrapped once more, with an
                    // "Erro: " prefix.
                    throw new Exception("Erro: " + exception.Message);
                }
            }
            else
            {
                // Manual consolidators read every file in their return directory. Each file is
                // moved to imported or error after its own attempt, so one bad file does not stop
                // the rest.
                if (string.IsNullOrEmpty(consolidador.DiretorioParaRetorno))
                {
                    throw new Exception("Erro: Diretório não configurado para os arquivos de retorno do consolidador [" + consolidador.Codigo + " - " + consolidador.Nome + "]");
                }           

                barraProgresso?.Invoke(0, 1, "Buscando os arquivos do diretório [" + consolidador.DiretorioParaRetorno + "]");

                // The file list is taken once as an array, and the loop walks that array.
                string[] arquivosParaImportar = _servicoDeInfraArquivo.BuscarArquivos(consolidador.DiretorioParaRetorno ?? "", null);

                int progressoAtual = 0;

                var listaDeErrosArquivo = new List<string>();
                foreach (var arquivoImportar in arquivosParaImportar)
                {
                    try
                    {
                        barraProgresso?.Invoke(progressoAtual, arquivosParaImportar.Length, "Preparando a importação do arquivo [" + arquivoImportar + "]");

                        // A failure in Aberto moves that file to the error folder and logs it
                        // through LogDeErroServico.
                        var importacaoCodigo = Aberto(arquivoImportar, barraProgresso:barraProgresso);
                        // A file is moved to the imported folder only after its import returned,
                        // so a file whose import threw never goes there.
                        listaImportacaoCodigo.Add(importacaoCodigo);
                        _servicoDeInfraArquivo.MoverParaImportados(arquivoImportar);
                    }
                    catch (Exception exception)
                    {
                        // The text passed to the log joins the messages of files that failed
                        // earlier in the run. The current failure reaches the log as the exception
                        // and is added to the list afterwards.
                        string mensagem = String.Join(",", listaDeErrosArquivo.Select(x => x));
                        LogDeErroServico?.Invoke(mensagem, exception);
                        // The move to the error folder happens after logging. If the move itself
                        // throws, that exception leaves the loop.
                        _servicoDeInfraArquivo.MoverParaErros(arquivoImportar);
                        listaDeErrosArquivo.Add(exception.Message);
                    }
                }
            }
            return listaImportacaoCodigo;
        }

        /// <summary>
        /// Reloads the import's lines and finds the movements made from them in batches of line
        /// ids. It throws when any of them is Processado, and otherwise deletes them.
        /// </summary>
        private void ValidaCancelamentoDeAprovacao(ImportacaoDeMovimentoDeCartao importacaoDeMovimento)
        {
            importacaoDeMovimento.Linhas = _todasImportacaoDeMovimentoDeCartaoLinha.ObterPorMovimento(importacaoDeMovimento.Codigo);
            var filtros = new List<IFiltraMovimentoDeCartao> { _filtraMovimentoDeCartaoPorImportacaoLinhaId };
            // Movements are looked up 1000 line ids at a time through the shared filter instance.
            // Each batch is checked and removed before the next, and a later batch failing rolls
            // back earlier removals through the caller's transaction.
            var quantidadeMaximaDelinhas = 1000;
            var i = 0;
            // For example, 2300 lines are checked as batches of 1000, 1000 and 300 ids.
            while (i < importacaoDeMovimento.Linhas.Count)
            {

                var linhasDeImportacaoDeMovimento = importacaoDeMovimento.Linhas
                .Skip(i).Take(quantidadeMaximaDelinhas).Select(x => x.Id).ToList();
                _filtraMovimentoDeCartaoPorImportacaoLinhaId.ImportacaoLinhaIds = linhasDeImportacaoDeMovimento;
                i += linhasDeImportacaoDeMovimento.Count; 
                
                // The filter array holds only the shared line-id filter, which is now set to this
                // batch.
                var movimentosDeCartao = _todosMovimentoDeCartao.ObterPor(filtros.ToArray());
                var processados = movimentosDeCartao.Where(x => x.StatusEnum == StatusDoMovimentoDeCartaoEnum.Processado);
                // A single Processado movement in the batch is enough to throw.
                if (processados.Count() > 0.00m)
                {
                    throw new Exception("Cancelamento de aprovação não permitida para arquivo com lançamentos concilicados!");
                }
                
                _todosMovimentoDeCartao.Remover(movimentosDeCartao);
            }
        }

        /// <summary>
        /// Passes the filters straight to the header store; no lines are loaded.
        /// </summary>
        public List<ImportacaoDeMovimentoDeCartao> ObterPor(params IFiltraImportacaoDeMovimentoDeCartao[] filtros)
        {
            return _todasImportacaoDeMovimentoDeCartao.ObterPor(filtros);
        }

        /// <summary>
        /// The lines are changed in place, so the caller's objects carry the new note, and the
        /// whole list is saved in one call.
        /// </summary>
        public void SalvarObservacaoMovimentoDeCartao(List<ImportacaoDeMovimentoDeCartaoLinha> importacaoDeMovimentoDeCartaoLinhas, string observacao)
        {
           
            // Sets the same note on every line given and saves them all.
            importacaoDeMovimentoDeCartaoLinhas.ForEach(c => c.Obervacao = observacao);
            _todasImportacaoDeMovimentoDeCartaoLinha.Atualizar(importacaoDeMovimentoDeCartaoLinhas);
        }

        /// <summary>
        /// Requests an authorization token for one contract through the shared reader. When the
        /// keys differ from the stored ones it saves them on the contract, and it returns a message
        /// for the user.
        /// </summary>
        public string ObterCredenciamento(ContratoDeCartaoDeCredito contratoCartao)
        {
            // The consolidator is taken from the contract, and supplies the communication and
            // authentication types.
            var consolidadorDeCartao = _todosConsolidadorDeCartao.ObterPor(contratoCartao.ConsolidadorCodigo);
            // Shares _conciliacaoCartao with the import methods, so this resets its transaction
            // and JSON state before requesting a token.
            _conciliacaoCartao.TransacaoDeCartao.Clear();
            _conciliacaoCartao.JsonRetornoApi.Clear();
            _conciliacaoCartao.Operadora = contratoCartao.OperadoraCodigo;
            _conciliacaoCartao.LayoutDeConciliacaoDeCartao = contratoCartao.WsCodigoDoLayout;
            _conciliacaoCartao.TipoDeComunicacao = (TipoDeComunicacaoGenerico)consolidadorDeCartao.TipoDeComunicacao;
            _conciliacaoCartao.TipoDeAutenticacao = consolidadorDeCartao.TipoDeAutenticacaoEnum;
            _conciliacaoCartao.PathArquivo = string.Empty;
            _conciliacaoCartao.WsUrl = contratoCartao.WsUrl;
            _conciliacaoCartao.WsChaveDeAutorizacao = contratoCartao.WsChaveDeAutorizacao;
            _conciliacaoCartao.WsUsuario = contratoCartao.WsUsuario;
            _conciliacaoCartao.WsSenha = contratoCartao.WsSenha;
            // Here the acquirer id is the contract's operator code, whereas day imports take it
            // from the origin.
            _conciliacaoCartao.WsAdquirenteId = contratoCartao.OperadoraCodigo;
            _conciliacaoCartao.WsChaveAutorizacaoRawData = contratoCartao.WsChaveAutorizacaoRawData;
            _conciliacaoCartao.WsChaveAutorizacaoEncryptedData = contratoCartao.WsChaveAutorizacaoEncryptedData;
            _conciliacaoCartao.CodigoLoja = contratoCartao.CodigoLoja;
            // The request carries only this contract's number.
            _conciliacaoCartao.ContratosAdquirente = new List<string>() { contratoCartao.NumeroDoContrato };

            var resposta = _conciliacaoCartao.ObterToken();

            // Only a response of type AutorizacaoCredenciamentoApi updates the contract keys. Any
            // other response is returned as text and nothing is saved.
            if (resposta is AutorizacaoCredenciamentoApi chaveDeAutenticacao)
            {
                // The contract passed in is changed in place, even when its keys match the stored
                // ones and nothing is saved.
                contratoCartao.WsChaveAutorizacaoRawData = chaveDeAutenticacao.Token;
                contratoCartao.WsChaveAutorizacaoEncryptedData = chaveDeAutenticacao.TokenAtualizacao;

                // The new keys are compared against the stored contract so the database is written
                // only when they changed.
                var contratoCartaoNoBanco = _todosOsContratosDeCartaoDeCredito.ObterPor(contratoCartao.Codigo);
                AtualizarChavesContratoCasoNecessario(contratoCartao, contratoCartaoNoBanco);
                    
                return $"Autorização concedido token: {chaveDeAutenticacao.Token}";
            }

            return resposta.ToString();
        }

        /// <summary>
        /// Saves the keys of the first contract only when both contracts exist, at least one new
        /// key is present, and the pair differs from the stored one. For example, stored "A"/"B"
        /// against new "A"/"C" is written, but against "A"/"B" it is not.
        /// </summary>
        private void AtualizarChavesContratoCasoNecessario(ContratoDeCartaoDeCredito contratoCartao, ContratoDeCartaoDeCredito contratoCartaoBanco)
        {
            // Nothing is written when either contract is missing or both new keys are empty, so an
            // empty response never erases stored keys.
            if (contratoCartaoBanco == null || contratoCartao == null)
                return;
            
            if (string.IsNullOrEmpty(contratoCartao.WsChaveAutorizacaoRawData)
                && string.IsNullOrEmpty(contratoCartao.WsChaveAutorizacaoEncryptedData))
                return;
                    
            // Writing is skipped when both keys already match what is stored.
            if (contratoCartaoBanco.WsChaveAutorizacaoRawData == contratoCartao.WsChaveAutorizacaoRawData
                && contratoCartaoBanco.WsChaveAutorizacaoEncryptedData == contratoCartao.WsChaveAutorizacaoEncryptedData)
                return;
            
            _todosOsContratosDeCartaoDeCredito.AtualizarChavesContrato(contratoCartao);
        }
    }
}
